/*
 * Drives the auction buy page. The type grid lists auction types, the search and sort buttons open
 * their own dialogs, and OnShow asks the auction manager to search. SetAuctionInfo takes a page of
 * listings, copies it into mDetails, rebuilds the grid, clears the selection and writes the page
 * label. Selecting a row shows its price and enables buying. Buying checks that the host can pay
 * the price and sends an AuctionBid, and BuyOk then drops that row locally. Paging sets the
 * manager's CurPage and searches again.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Rpcdata;

/// <summary>
/// Buying at the auction house: the item types to search by (DlgAuctionType), the name search
/// and the sort settings, a page of the listings that pass the filters (UEAuctionMan's search),
/// paging, and buying the chosen listing at its price (AuctionBid).
/// </summary>
public class DlgAuctionFilter : DlgPanel
{
    public DlgGridView ListView;
    public UILabel PageLabel;
    public UILabel PriceLabel;
    public DlgButton BuyBtn;
    public DlgButton PrevBtn;
    public DlgButton NextBtn;
    public DlgGridView TypeView;
    public DlgButton SearchBtn;
    public DlgButton SortBtn;

    /// <summary>
    /// A local copy of the current page, so later changes to the caller's list do not touch the
    /// grid.
    /// </summary>
    private List<AuctionDetail> mDetails = new List<AuctionDetail>();
    /// <summary>
    /// -1 means no selection; every SetAuctionInfo call resets it.
    /// </summary>
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(OnBuyClick);
        }
        if (PrevBtn != null)
        {
            PrevBtn.SetOnClickCallback(OnPrevClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(OnNextClick);
        }
        if (SearchBtn != null)
        {
            SearchBtn.SetOnClickCallback(OnSearchClick);
        }
        if (SortBtn != null)
        {
            SortBtn.SetOnClickCallback(OnSortClick);
        }
        if (TypeView != null)
        {
            TypeView.Init(UIDataUtil.GetLstAuctionType().Count, OnCreateType, OnSelectType);
            // -1 leaves no type selected at first.
            TypeView.UpdateView(-1);
        }
    }

    void OnCreateType(DlgGridCell cell, int index)
    {
        DlgAuctionType type = cell.GetComponent<DlgAuctionType>();
        if (type != null)
        {
            type.InitInfo(UIDataUtil.GetLstAuctionType()[index]);
        }
    }

    void OnSelectType(DlgGridCell cell, int index)
    {
        DlgAuctionType type = cell.GetComponent<DlgAuctionType>();
        if (type != null)
        {
            type.Select();
        }
    }

    void OnSearchClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAuctionSearch>(false);
    }

    void OnSortClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAuctionSortSetting>(false);
    }

    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetAuctionMan() != null)
        {
            UEGlobal.GetAuctionMan().AuctionSearch();
        }
    }

    public void SetAuctionInfo(List<AuctionDetail> details)
    {
        mDetails.Clear();
        if (details != null)
        {
            mDetails.AddRange(details);
        }
        mSelected = -1;
        if (ListView != null)
        {
            ListView.Init(mDetails.Count, OnCreateCell, OnSelectCell);
            ListView.UpdateView(-1);
        }
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (PageLabel != null && man != null)
        {
            // Shows a 1-based page and a total of at least 1: CurPage 0 with TotalPage 0 gives
            // "1/1", and CurPage 2 with TotalPage 5 gives "3/5".
            PageLabel.text = (man.CurPage + 1) + "/" + Mathf.Max(1, man.TotalPage);
        }
        ShowSelected();
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgAwardCell award = cell as DlgAwardCell;
        if (award != null && index < mDetails.Count && mDetails[index].info != null)
        {
            award.InitAward(AwardType.Item, mDetails[index].info.count, mDetails[index].info.item_id);
        }
    }

    void OnSelectCell(DlgGridCell cell, int index)
    {
        mSelected = index;
        ShowSelected();
    }

    void ShowSelected()
    {
        // A row counts as chosen only when the index is in range and the row has item info;
        // otherwise the price clears and buying is disabled.
        bool has = mSelected >= 0 && mSelected < mDetails.Count && mDetails[mSelected].info != null;
        if (PriceLabel != null)
        {
            PriceLabel.text = has ? mDetails[mSelected].info.price.ToString() : string.Empty;
        }
        if (BuyBtn != null)
        {
            BuyBtn.SetEnable(has);
        }
    }

    void OnBuyClick()
    {
        if (mSelected < 0 || mSelected >= mDetails.Count || mDetails[mSelected].info == null)
        {
            return;
        }
        AuctionDetail detail = mDetails[mSelected];
        long unbind = 0;
        // CheckCash decides whether the price can be paid; when it says no, or there is no
        // treasure object, nothing is sent.
        if (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckCash(detail.info.price, ref unbind, false, true))
        {
            return;
        }
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            AuctionBid p = new AuctionBid();
            p.roleid = UEGlobal.GetHostPlayerID();
            p.auction_id = detail.auction_id;
            // Bids exactly the listed price that PriceLabel shows.
            p.price = detail.info.price;
            session.SendNetData(p);
        }
    }

    // The listing was bought: it leaves the page.
    public void BuyOk()
    {
        // Rebuilds from a copy because SetAuctionInfo clears mDetails before adding its argument;
        // passing mDetails itself would leave the page empty.
        if (mSelected >= 0 && mSelected < mDetails.Count)
        {
            mDetails.RemoveAt(mSelected);
            SetAuctionInfo(new List<AuctionDetail>(mDetails));
        }
    }

    void ShowPage(int page)
    {
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        // Refuses negative pages, and pages at or past TotalPage when it is above 0. For example,
        // on CurPage 4 of 5, next asks for page 5 and is refused; with TotalPage 0, any page of 0
        // or more passes.
        if (man == null || page < 0 || (man.TotalPage > 0 && page >= man.TotalPage))
        {
            return;
        }
        man.CurPage = page;
        man.AuctionSearch();
    }

    void OnPrevClick()
    {
        if (UEGlobal.GetAuctionMan() != null)
        {
            ShowPage(UEGlobal.GetAuctionMan().CurPage - 1);
        }
    }

    void OnNextClick()
    {
        if (UEGlobal.GetAuctionMan() != null)
        {
            ShowPage(UEGlobal.GetAuctionMan().CurPage + 1);
        }
    }
}
