/*
 * Runs a two-tab window whose tab strip opens either the competitive-choice dialog or the rankings
 * dialog, keeping only the chosen tab's dialog open. OnSelectTab closes the other child before
 * opening the new one into mChildDlgs. ClickTab sets the panel up if needed and selects a tab from
 * outside, and Close shuts every child after the window.
 */
using UnityEngine;

/// <summary>
/// PvP window: the competitive activities and the arena rankings, one tab each.
/// </summary>
public class DlgArenaMain : DlgPanel
{
    public enum TabType
    {
        COMPETITIVE = 0,      // DlgArenaChoice
        RANKING = 1,      // DlgArenaRankings
    }

    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// One slot per TabType value; non-null only while that tab's dialog is open.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: ARENA_TAB1 .. ARENA_TAB2
            names[i] = UEGlobal.GetString("ARENA_TAB" + (i + 1));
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
        // Indices other than 0 and 1 match no case and open nothing.
        switch ((TabType)index)
        {
            case TabType.COMPETITIVE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgArenaChoice>(false);
                break;
            case TabType.RANKING:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgArenaRankings>(false);
                break;
        }
    }

    public void ClickTab(TabType tab)
    {
        // Makes sure the tab strip is set up when a tab is chosen before the window has been
        // shown.
        if (!mIsInited)
        {
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public DlgGridCell GetTab(TabType tab)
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
