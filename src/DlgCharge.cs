/*
 * Loads the charge items from the charge XML config once at setup, lists each by name and price,
 * and shows the selected item's description. On buy it passes SDKMan.Purchase the host's ID and
 * server name, plus the item's ID, name, description, price, cash amount and price rate and the
 * host's cash text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Charging: the products of the charge table (name, price, cash given); buying one goes through
/// the store (SDKMan.Purchase); the cash comes from the server once the store is paid.
/// </summary>
public class DlgCharge : DlgPanel
{
    public DlgGridView ProductView;
    public UILabel InfoLabel;
    public DlgButton BuyBtn;

    private List<UEChargeConf.ItemConf> mItems = new List<UEChargeConf.ItemConf>();
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(OnBuyClick);
        }
        UEChargeConf conf = UEGlobal.GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
        if (conf != null)
        {
            // Loaded only in OnPostInit, so the list is not reloaded when the panel is shown
            // again.
            mItems.AddRange(conf.data);
        }
        if (ProductView != null)
        {
            ProductView.Init(mItems.Count, OnCreateItem, OnSelectItem);
            ProductView.UpdateView(-1);
        }
    }

    void OnCreateItem(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null && index < mItems.Count)
        {
            label.text = mItems[index].itemName + " " + mItems[index].itemPrice;
        }
    }

    void OnSelectItem(DlgGridCell cell, int index)
    {
        mSelected = index;
        if (InfoLabel != null && index < mItems.Count)
        {
            InfoLabel.text = mItems[index].itemDes;
        }
    }

    void OnBuyClick()
    {
        // With no selection (-1) the click does nothing.
        if (mSelected < 0 || mSelected >= mItems.Count)
        {
            return;
        }
        UEChargeConf.ItemConf item = mItems[mSelected];
        // The host's current cash goes in as a string, or as an empty string when there is no
        // treasure object.
        SDKMan.GetInstance().Purchase(UEGlobal.GetHostPlayerID().ToString(), UEGlobal.GetCurServerName(), item.itemID, item.itemName,
            item.itemDes, item.itemPrice, item.cashAdd, UEGlobal.GetString("CASH"), item.priceRate, UEGlobal.GetHostTreasure() != null ? UEGlobal.GetHostTreasure().GetCashStr() : string.Empty);
    }
}
