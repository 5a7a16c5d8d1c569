/*
 * Hosts the normal and random exchange pages as separate dialogs behind a tab bar. Choosing a tab
 * closes every other tab's dialog and opens the chosen one through the UI manager. The child
 * dialogs are kept in an array indexed by tab, which Close walks so they close together with the
 * main window. ClickTab lets other code switch to a tab, running Init first if needed.
 */
using UnityEngine;

/// <summary>
/// Exchange window: the normal shops and the random shops, one tab each.
/// </summary>
public class DlgExchangeMain : DlgPanel
{
    public enum ExchangeTab
    {
        EXCHANGE_NORMAL = 0,      // DlgExchange
        EXCHANGE_RANDOM = 1,      // DlgExchangeRandom
    }

    /// <summary>
    /// Sizes both the label array and the child array, so it must equal the number of ExchangeTab
    /// values.
    /// </summary>
    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// Slot i holds the dialog opened for tab i, or null when that tab isn't open.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: EXCHANGE_TAB1 .. EXCHANGE_TAB2
            names[i] = UEGlobal.GetString("EXCHANGE_TAB" + (i + 1));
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
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
        // An index outside ExchangeTab opens nothing.
        switch ((ExchangeTab)index)
        {
            case ExchangeTab.EXCHANGE_NORMAL:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgExchange>(false);
                break;
            case ExchangeTab.EXCHANGE_RANDOM:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgExchangeRandom>(false);
                break;
        }
        if (index == (int)ExchangeTab.EXCHANGE_RANDOM && UEGlobal.GetRedPointMan() != null)
        {
            // seeing the random shops clears their badge
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.RandomShop, false);
        }
    }

    /// <summary>
    /// Init runs first when the window isn't initialized yet, so the tab bar has cells to select.
    /// </summary>
    public void ClickTab(ExchangeTab tab)
    {
        if (!mIsInited)
        {
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    /// <summary>
    /// Null when the tab view isn't set.
    /// </summary>
    public DlgGridCell GetCell(ExchangeTab tab)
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
