using System.Collections.Generic;
using UnityEngine;
using GNET;

/// <summary>
/// The host's sales at the auction house: its listings on sale, sold (money waits) and returned
/// (item waits), in as many slots as it has unlocked, beside the bag's items that may be sold. A
/// bag item opens the sell settings; a listing on sale can be taken off; a sold or returned one
/// taken to the bag, and a returned one put on sale again through the sell settings.
/// </summary>
public class DlgAuctionSell : DlgPanel
{
    public DlgGridView SellView;
    public UILabel SlotLabel;
    public DlgButton CloseSaleBtn;
    public DlgButton PutBagBtn;
    public DlgButton ReOpenBtn;
    public DlgGridView BagView;

    private List<UEAuctionMan.AuctionInfo> mInfos = new List<UEAuctionMan.AuctionInfo>();
    private List<int> mBagSlots = new List<int>();
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (CloseSaleBtn != null)
        {
            CloseSaleBtn.SetOnClickCallback(OnCloseSaleClick);
        }
        if (PutBagBtn != null)
        {
            PutBagBtn.SetOnClickCallback(OnPutBagClick);
        }
        if (ReOpenBtn != null)
        {
            ReOpenBtn.SetOnClickCallback(OnReOpenClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UEC2SDlv.AuctionOpenSelfShop();
    }

    // The host's whole shop: listings on sale first, then the mailed ones.
    public void SetAuctionInfo(List<UEAuctionMan.AuctionInfo> infos)
    {
        mInfos.Clear();
        if (infos != null)
        {
            mInfos.AddRange(infos);
        }
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            man.AuctionList.Clear();
            man.AuctionList.AddRange(mInfos);
            man.CheckHaveSoldAuciton();
        }
        Refresh();
    }

    public void AuctionOpen(UEAuctionMan.AuctionInfo info)
    {
        if (info != null && !mInfos.Contains(info))
        {
            mInfos.Insert(0, info);
        }
        Refresh();
    }

    // A returned item went on sale again: its mail entry gives way to the new listing.
    public void AuctionReOpen(UEAuctionMan.AuctionInfo info)
    {
        if (info == null)
        {
            return;
        }
        mInfos.RemoveAll(delegate(UEAuctionMan.AuctionInfo a) { return a.state != UEAuctionMan.AUCTIONCELL_STATE.SELL && a.MailId == info.MailId; });
        info.MailId = 0;
        mInfos.Insert(0, info);
        Refresh();
    }

    // A listing was taken off: it waits in the mail.
    public void AuctionClose(long auctionID, int mailID)
    {
        for (int i = 0; i < mInfos.Count; i++)
        {
            if (mInfos[i].state == UEAuctionMan.AUCTIONCELL_STATE.SELL && mInfos[i].AuctionId == auctionID)
            {
                mInfos[i].state = UEAuctionMan.AUCTIONCELL_STATE.OFF;
                mInfos[i].MailId = mailID;
            }
        }
        Refresh();
    }

    // A mailed item or its money went to the bag.
    public void AuctionPutBag(int mailID)
    {
        mInfos.RemoveAll(delegate(UEAuctionMan.AuctionInfo a) { return a.state != UEAuctionMan.AUCTIONCELL_STATE.SELL && a.MailId == mailID; });
        Refresh();
    }

    void Refresh()
    {
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (SlotLabel != null && man != null)
        {
            SlotLabel.text = mInfos.Count + "/" + man.HostBarlock;
        }
        if (SellView != null)
        {
            SellView.Init(mInfos.Count, OnCreateCell, OnSelectCell);
            SellView.UpdateView(-1);
        }
        mSelected = -1;
        ShowButtons();
        RefreshBag();
    }

    // The normal bag's items that have an auction price range.
    void RefreshBag()
    {
        mBagSlots.Clear();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; pack != null && i < pack.GetSize(); i++)
        {
            UEIvtrItem item = pack.GetItem(i);
            DATA_TYPE dt;
            DATA_ESSENCE essence = item != null ? UEGlobal.GetDataMan().GetData(item.Tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE : null;
            if (essence != null && essence.item_prop.auction_price_max > 0)
            {
                mBagSlots.Add(i);
            }
        }
        if (BagView != null)
        {
            BagView.Init(mBagSlots.Count, OnCreateBagCell, OnSelectBagCell);
            BagView.UpdateView(-1);
        }
    }

    UEIvtrItem BagItem(int index)
    {
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        return pack != null && index >= 0 && index < mBagSlots.Count ? pack.GetItem(mBagSlots[index]) : null;
    }

    void OnCreateBagCell(DlgGridCell cell, int index)
    {
        DlgAwardCell award = cell as DlgAwardCell;
        UEIvtrItem item = BagItem(index);
        if (award != null && item != null)
        {
            award.InitAward(AwardType.Item, item.Count, item.Tid);
        }
    }

    void OnSelectBagCell(DlgGridCell cell, int index)
    {
        UEIvtrItem item = BagItem(index);
        if (item != null)
        {
            DlgAuctionSellSetting dlg = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSellSetting>(false);
            if (dlg != null)
            {
                dlg.SetAuctionItem(item, (int)IVTR_TYPE.IVTR_NORMAL_PACK, mBagSlots[index]);
            }
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgAwardCell award = cell as DlgAwardCell;
        if (award != null && index < mInfos.Count)
        {
            award.InitAward(AwardType.Item, mInfos[index].Count, mInfos[index].ItemId);
        }
    }

    void OnSelectCell(DlgGridCell cell, int index)
    {
        mSelected = index;
        ShowButtons();
    }

    UEAuctionMan.AuctionInfo Selected()
    {
        return mSelected >= 0 && mSelected < mInfos.Count ? mInfos[mSelected] : null;
    }

    void ShowButtons()
    {
        UEAuctionMan.AuctionInfo info = Selected();
        if (CloseSaleBtn != null)
        {
            CloseSaleBtn.Show(info != null && info.state == UEAuctionMan.AUCTIONCELL_STATE.SELL);
        }
        if (PutBagBtn != null)
        {
            PutBagBtn.Show(info != null && info.state != UEAuctionMan.AUCTIONCELL_STATE.SELL);
        }
        if (ReOpenBtn != null)
        {
            ReOpenBtn.Show(info != null && info.state == UEAuctionMan.AUCTIONCELL_STATE.OFF);
        }
    }

    void OnCloseSaleClick()
    {
        UEAuctionMan.AuctionInfo info = Selected();
        UESession session = UEGlobal.GetSession();
        if (info == null || session == null)
        {
            return;
        }
        AuctionClose p = new AuctionClose();
        p.roleid = UEGlobal.GetHostPlayerID();
        p.auction_id = info.AuctionId;
        session.SendNetData(p);
    }

    void OnPutBagClick()
    {
        UEAuctionMan.AuctionInfo info = Selected();
        if (info != null)
        {
            UEC2SCmd.AuctionPutBag((ushort)info.MailId);
        }
    }

    // Back on sale, at a price the sell settings set.
    void OnReOpenClick()
    {
        UEAuctionMan.AuctionInfo info = Selected();
        if (info != null && info.Item != null)
        {
            DlgAuctionSellSetting dlg = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSellSetting>(false);
            if (dlg != null)
            {
                dlg.SetAuctionItem(info.Item, 0, 0, true, (ushort)info.MailId);
            }
        }
    }
}
