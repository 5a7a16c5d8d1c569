using UnityEngine;

/// <summary>
/// Auction house: buying (search by type) and the host's own sales, one tab each.
/// </summary>
public class DlgAuctionMain : DlgPanel
{
    public enum AuctionTab
    {
        BUY = 0,      // DlgAuctionFilter
        SELL = 1,      // DlgAuctionSell
    }

    public const int TAB_COUNT = 2;
    public DlgTabView TabView;

    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: AUCTION_TAB1 .. AUCTION_TAB2
            names[i] = UEGlobal.GetString("AUCTION_TAB" + (i + 1));
        }
        TabView.Init(names, OnSelectTab);
        TabView.UpdateView(mShowTabIndex);
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        mShowTabIndex = index;
        // only the chosen tab's dialog stays open
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
        switch ((AuctionTab)index)
        {
            case AuctionTab.BUY:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAuctionFilter>(false);
                break;
            case AuctionTab.SELL:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSell>(false);
                break;
        }
        if (index == (int)AuctionTab.SELL && UEGlobal.GetAuctionMan() != null)
        {
            // the sales are seen: their badge goes until the next sale
            UEGlobal.GetAuctionMan().HaveSoldAuction = false;
        }
    }

    public void ClickTab(AuctionTab tab)
    {
        if (!mIsInited)
        {
            Init();
        }
        mShowTabIndex = (int)tab;
        TabView.SelectCell((int)tab, true);
    }

    public override void Close()
    {
        base.Close();
        // the tabs' dialogs are panels of their own
        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
    }
}
