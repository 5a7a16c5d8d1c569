/*
 * Shows a window with two tabs, each of which opens its own dialog through the UI manager.
 * Choosing a tab closes every other tab's dialog and opens the chosen one, keeping track of them
 * in mChildDlgs. OnPostInit labels the tabs and draws the current one, ClickTab runs Init first if
 * it hasn't run yet, and Close also closes any tab dialog still open.
 */
using UnityEngine;

/// <summary>
/// League information: the league page and the league skills, one tab each (a tab of the league window).
/// </summary>
public class DlgLeagueInfoMain : DlgPanel
{
    public enum InfoTab
    {
        INFO = 0,      // DlgLeague
        SKILL = 1,      // DlgLeagueSkill
    }

    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// Slot i holds the dialog opened for tab i, or null; its length is TAB_COUNT, matching the
    /// InfoTab values.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: LEAGUE_INFO_TAB1 .. LEAGUE_INFO_TAB2
            names[i] = UEGlobal.GetString("LEAGUE_INFO_TAB" + (i + 1));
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
            // The chosen index is skipped here; the switch below fills its slot.
            if (i != index && mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
        switch ((InfoTab)index)
        {
            case InfoTab.INFO:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeague>(false);
                break;
            case InfoTab.SKILL:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueSkill>(false);
                break;
        }
    }

    public void ClickTab(InfoTab tab)
    {
        if (!mIsInited)
        {
            // Init runs first so the tab view is set up before SelectCell is called on it.
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public DlgGridCell GetSkillTab()
    {
        return _gridViewTab != null ? _gridViewTab.GetCell((int)InfoTab.SKILL) : null;
    }

    public override void Close()
    {
        base.Close();
        // the tabs' dialogs are panels of their own
        for (int i = 0; i < TAB_COUNT; i++)
        {
            // Each tab dialog is closed and its slot cleared, so none stays open after the window
            // closes.
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
                mChildDlgs[i] = null;
            }
        }
    }
}
