/*
 * Builds the list of normal exchange shops from the exchange rows. For the chosen shop it loads
 * the store config, whose non-zero item ids are exchange entry ids, and shows them as goods.
 * Selection is two indices, mCurShop into mShops and mCurItem into mItems: picking a shop clears
 * the item and rebuilds the goods grid, and picking an item only refreshes the daily-limit label.
 * SelectShop and GetShop find a shop by its template id for other code. InitEntryCell is static
 * and is shared with the random shops.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The exchange shops: the shop list (the exchange rows of type 0), the chosen shop's goods (its
/// exchange entries) with their daily limits, and the token the shop takes. Exchanging sends
/// UEGSC2SPlayerExchange with the entry.
/// </summary>
public class DlgExchange : DlgPanel
{
    public const int FULL_EXP_SHOP_ID = 8965;   // the shop that takes full exp

    public DlgTabView ShopView;
    public DlgGridView ItemView;
    public DlgExchangeType TypeInfo;
    public DlgButton ExchangeBtn;
    public UILabel LimitLabel;

    /// <summary>
    /// Shops in exchange-row order; a shop's index here is also its tab index in ShopView.
    /// </summary>
    private List<UIDataExchange> mShops = new List<UIDataExchange>();
    /// <summary>
    /// Non-zero entry ids of the chosen store in store order; a goods cell's index is its index
    /// here.
    /// </summary>
    private List<int> mItems = new List<int>();
    /// <summary>
    /// -1 means nothing chosen; both indices are range-checked against their lists before use.
    /// </summary>
    private int mCurShop = -1;
    private int mCurItem = -1;

    public int FullExpExChangeId
    {
        get { return FULL_EXP_SHOP_ID; }
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        // Cleared first so that running this again doesn't add the rows twice.
        mShops.Clear();
        List<UIDataExchange> rows = UIDataUtil.GetLstExchange();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].type == 0)
            {
                mShops.Add(rows[i]);
            }
        }
        if (ExchangeBtn != null)
        {
            ExchangeBtn.SetOnClickCallback(OnExchangeClick);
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

    /// <summary>
    /// Linear search by template id. It returns -1 for a shop that isn't a type 0 row, and GetShop
    /// and SelectShop then do nothing.
    /// </summary>
    int GetShopIndex(int shopTid)
    {
        for (int i = 0; i < mShops.Count; i++)
        {
            if (mShops[i].shop_tid == shopTid)
            {
                return i;
            }
        }
        return -1;
    }

    public DlgGridCell GetShop(int shopTid)
    {
        int index = GetShopIndex(shopTid);
        return index >= 0 && ShopView != null ? ShopView.GetCell(index) : null;
    }

    /// <summary>
    /// Init runs first when mIsInited is false, and only then is the shop looked up.
    /// </summary>
    public void SelectShop(int shopTid)
    {
        if (!mIsInited)
        {
            Init();
        }
        int index = GetShopIndex(shopTid);
        if (index >= 0 && ShopView != null)
        {
            ShopView.SelectCell(index, true);
        }
    }

    void OnSelectShop(DlgGridCell cell, int index)
    {
        mCurShop = index;
        mCurItem = -1;
        // A tab index is never negative, so the -1 returned when the full-exp shop isn't listed
        // never matches, and no badge is cleared.
        if (index == GetShopIndex(FULL_EXP_SHOP_ID) && UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FullExpExchange, false);
        }
        Refresh();
    }

    /// <summary>
    /// Null when no shop is chosen or when the shop's template id doesn't resolve to an
    /// EXCHANGE_STORE_CONFIG; Refresh then shows no goods.
    /// </summary>
    EXCHANGE_STORE_CONFIG GetStore()
    {
        if (mCurShop < 0 || mCurShop >= mShops.Count)
        {
            return null;
        }
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData((uint)mShops[mCurShop].shop_tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as EXCHANGE_STORE_CONFIG;
    }

    // Redraws the goods and the token of the chosen shop.
    public void Refresh()
    {
        mItems.Clear();
        EXCHANGE_STORE_CONFIG store = GetStore();
        // Zero item_ids are skipped, so grid indices count only filled entries: store entries [a,
        // 0, b] give mItems [a, b].
        for (int i = 0; store != null && i < store.store_items.Length; i++)
        {
            if (store.store_items[i].item_id != 0)
            {
                mItems.Add(store.store_items[i].item_id);
            }
        }
        if (TypeInfo != null && mCurShop >= 0 && mCurShop < mShops.Count)
        {
            TypeInfo.SetConfig(mShops[mCurShop]);
            TypeInfo.Refresh();
        }
        if (ItemView != null)
        {
            ItemView.Init(mItems.Count, OnCreateItem, OnSelectItem);
            // After a shop change mCurItem is -1, so no goods cell is selected.
            ItemView.UpdateView(mCurItem);
        }
        UpdateLimitItem();
    }

    void OnCreateItem(DlgGridCell cell, int index)
    {
        if (index < mItems.Count)
        {
            InitEntryCell(cell, (uint)mItems[index]);
        }
    }

    // A store's goods are exchange entries (ITEM_EXCHANGE_CONFIG): each shows the item and count it gives.
    public static void InitEntryCell(DlgGridCell cell, uint entryTid)
    {
        // The id is an exchange entry, not an item: the cell shows the entry's item_id with its
        // item_count. Cells that aren't DlgAwardCell, and ids that don't resolve to an entry, are
        // left untouched.
        DlgAwardCell award = cell as DlgAwardCell;
        DATA_TYPE dt;
        ITEM_EXCHANGE_CONFIG entry = UEGlobal.GetDataMan().GetData(entryTid, ID_SPACE.ID_SPACE_CONFIG, out dt) as ITEM_EXCHANGE_CONFIG;
        if (award != null && entry != null)
        {
            award.InitAward(AwardType.Item, entry.item_count, entry.item_id);
        }
    }

    void OnSelectItem(DlgGridCell cell, int index)
    {
        mCurItem = index;
        UpdateLimitItem();
    }

    // "left/total" of the chosen item's daily limit; empty for an item without one.
    public void UpdateLimitItem()
    {
        if (LimitLabel == null)
        {
            return;
        }
        // Cleared first, so every early return leaves the label blank.
        LimitLabel.text = string.Empty;
        UEDailyExchangeLimitMan limitMan = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().ExchangeLimitMan : null;
        if (limitMan == null || mCurItem < 0 || mCurItem >= mItems.Count)
        {
            return;
        }
        int rest;
        int total;
        uint tid = (uint)mItems[mCurItem];
        // Both counts must be known; two exchanges left out of five shows "2/5".
        if (limitMan.GetItemRestTimes(tid, out rest) && limitMan.GetItemTotalTimes(tid, out total))
        {
            LimitLabel.text = rest + "/" + total;
        }
    }

    void OnExchangeClick()
    {
        // A shop and an entry must both be chosen; no cost or limit is checked before sending.
        if (mCurShop < 0 || mCurShop >= mShops.Count || mCurItem < 0 || mCurItem >= mItems.Count)
        {
            return;
        }
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGSC2SPlayerExchange cmd = new UEGSC2SPlayerExchange();
        cmd.store_tid = mShops[mCurShop].shop_tid;
        cmd.item_tid = mItems[mCurItem];
        session.SendGameData(cmd);
    }
}
