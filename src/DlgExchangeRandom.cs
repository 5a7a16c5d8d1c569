/*
 * Builds the random shop list from the exchange rows of type 1. For the chosen shop it asks the
 * random exchange manager for the entry ids the shop holds and shows them with
 * DlgExchange.InitEntryCell. Picking a shop always clears the chosen entry; an outside call to
 * Refresh(false) keeps the entry index. The refresh-state grid gets one cell per refresh interval
 * in a day. Exchange and paid refresh only send commands for the current shop and entry, through a
 * helper that sends nothing without a session.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The random shops: the shop list (the exchange rows of type 1), the goods the server rolled for
/// the chosen shop, today's refresh times (DlgExchangeRandomRefreshStateCell) and a paid refresh
/// (UEGSC2SRefreshRandomStore). Exchanging sends UEGSC2SPlayerExchange.
/// </summary>
public class DlgExchangeRandom : DlgPanel
{
    public DlgTabView ShopView;
    public DlgGridView ItemView;
    public DlgGridView RefreshStateView;
    public DlgExchangeType TypeInfo;
    public DlgButton ExchangeBtn;
    public DlgButton RefreshBtn;

    private List<UIDataExchange> mShops = new List<UIDataExchange>();
    /// <summary>
    /// Entry ids for the chosen shop as the manager returns them; null when there is no manager or
    /// no valid shop.
    /// </summary>
    private uint[] mItems = null;
    /// <summary>
    /// Starts at 0, so the first shop counts as chosen before any tab event.
    /// </summary>
    private int mCurShop = 0;
    private int mCurItem = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        List<UIDataExchange> rows = UIDataUtil.GetLstExchange();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].type == 1)
            {
                mShops.Add(rows[i]);
            }
        }
        if (ExchangeBtn != null)
        {
            ExchangeBtn.SetOnClickCallback(OnExchangeClick);
        }
        if (RefreshBtn != null)
        {
            RefreshBtn.SetOnClickCallback(OnRefreshClick);
        }
        if (ShopView != null)
        {
            string[] names = new string[mShops.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = mShops[i].name;
            }
            ShopView.Init(names, OnSelectShop);
            ShopView.UpdateView(0);
        }
    }

    void OnSelectShop(DlgGridCell cell, int index)
    {
        mCurShop = index;
        Refresh(true);
    }

    // Redraws the chosen shop; resetSelection also drops the chosen goods.
    public void Refresh(bool resetSelection)
    {
        if (resetSelection)
        {
            mCurItem = -1;
        }
        UEExchangeRandomMan man = UEGlobal.GetExchangeRandomMan();
        // Read from the manager again on each refresh, so a redraw shows whatever goods it
        // currently holds.
        mItems = man != null && mCurShop >= 0 && mCurShop < mShops.Count ? man.GetStoreItems((uint)mShops[mCurShop].shop_tid) : null;
        if (TypeInfo != null && mCurShop >= 0 && mCurShop < mShops.Count)
        {
            TypeInfo.SetConfig(mShops[mCurShop]);
            TypeInfo.Refresh();
        }
        if (ItemView != null)
        {
            ItemView.Init(mItems != null ? mItems.Length : 0, OnCreateItem, OnSelectItem);
            // With resetSelection false the same index is selected again, even if the goods at
            // that index have changed.
            ItemView.UpdateView(mCurItem);
        }
        // The interval is divided into a day's seconds, so it is read as seconds: 21600 gives 4
        // cells, 25000 gives 3 through integer division, and 0 gives none.
        int interval = man != null ? man.GetRefreshInternal() : 0;
        if (RefreshStateView != null)
        {
            // one state cell per refresh of the day; a cell's index is its refresh
            RefreshStateView.Init(interval > 0 ? UETimeUtil.GetOneDayTotalSeconds() / interval : 0, null, null);
            // -1 selects no cell; the grid has no create or select callbacks here.
            RefreshStateView.UpdateView(-1);
        }
    }

    void OnCreateItem(DlgGridCell cell, int index)
    {
        if (mItems != null && index < mItems.Length)
        {
            DlgExchange.InitEntryCell(cell, mItems[index]);
        }
    }

    void OnSelectItem(DlgGridCell cell, int index)
    {
        mCurItem = index;
    }

    static void SendCmd(UEGSCmd cmd)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }

    void OnExchangeClick()
    {
        // A valid entry must be chosen; the entry id is cast back to int for item_tid.
        if (mItems == null || mCurItem < 0 || mCurItem >= mItems.Length || mCurShop >= mShops.Count)
        {
            return;
        }
        UEGSC2SPlayerExchange cmd = new UEGSC2SPlayerExchange();
        cmd.store_tid = mShops[mCurShop].shop_tid;
        cmd.item_tid = (int)mItems[mCurItem];
        SendCmd(cmd);
    }

    void OnRefreshClick()
    {
        // Carries only the chosen shop's template id; no cost is checked here.
        if (mCurShop < 0 || mCurShop >= mShops.Count)
        {
            return;
        }
        UEGSC2SRefreshRandomStore cmd = new UEGSC2SRefreshRandomStore();
        cmd.store_id = mShops[mCurShop].shop_tid;
        SendCmd(cmd);
    }
}
