/*
 * Runs a four-tab window whose tab strip opens one child dialog per tab and keeps only the chosen
 * one open. OnPostInit fills the tab labels and highlights mShowTabIndex. OnSelectTab closes every
 * other tab's dialog before opening the chosen one into mChildDlgs. ClickTab lets other code pick
 * a tab, setting the panel up first if needed, and Close shuts the window and then every open
 * child.
 */
using UnityEngine;

/// <summary>
/// Top-up window: charge, VIP levels, VIP gifts and welfare, one tab each; each tab opens its own dialog.
/// </summary>
public class DlgChargeMain : DlgPanel
{
    public enum ChargeTab
    {
        CHARGE = 0,      // DlgCharge
        VIP = 1,      // DlgChargeVIP
        VIPGIFT = 2,      // DlgVIPGift
        WELFARE = 3,      // DlgWelfare
    }

    public const int TAB_COUNT = 4;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// One slot per ChargeTab value; non-null only while that tab's dialog is open.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: CHARGE_TAB1 .. CHARGE_TAB4
            names[i] = UEGlobal.GetString("CHARGE_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        _gridViewTab.UpdateView(mShowTabIndex);
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        mShowTabIndex = index;
        // only the chosen tab's dialog stays open
        for (int i = 0; i < TAB_COUNT; i++)
        {
            // Closing the other tabs first leaves at most one other tab's dialog beside the one
            // being opened.
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
        // An index outside 0..3 matches no case and opens nothing.
        switch ((ChargeTab)index)
        {
            case ChargeTab.CHARGE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgCharge>(false);
                break;
            case ChargeTab.VIP:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgChargeVIP>(false);
                break;
            case ChargeTab.VIPGIFT:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgVIPGift>(false);
                break;
            case ChargeTab.WELFARE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWelfare>(false);
                break;
        }
    }

    public void ClickTab(ChargeTab tab)
    {
        if (!mIsInited)
        {
            // Sets the panel up first, so the tab strip exists when a tab is picked before the
            // window has been shown.
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public DlgGridCell GetCell(ChargeTab tab)
    {
        return _gridViewTab != null ? _gridViewTab.GetCell((int)tab) : null;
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
