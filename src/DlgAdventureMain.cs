/*
 * Runs a three-tab window: the tab strip opens one child dialog per tab and keeps only the chosen
 * one open, and a label shows the host player's achievement count. OnPostInit fills the tab labels
 * from string keys and highlights mShowTabIndex. OnSelectTab switches the child dialog, and
 * OpenSubPanel lets other code pick a tab. mChildDlgs holds the open child for each tab index, and
 * Close shuts every one of them after the window itself.
 */
using UnityEngine;

/// <summary>
/// Adventure window: adventure levels, achievements and titles, one tab each, with the host's achievement points.
/// </summary>
public class DlgAdventureMain : DlgPanel
{
    public enum TabType
    {
        ADVENTURE = 0,      // DlgAdventureLevel
        ACHIEVEMENT = 1,      // DlgAdventureAchieve
        TITLE = 2,      // DlgAdventureName
    }

    public const int TAB_COUNT = 3;
    public DlgTabView _gridViewTab;
    public UILabel AchievementPointLabel;

    /// <summary>
    /// Indexed by TabType value; a slot is non-null only while that tab's dialog is open, so tab
    /// switches and Close know what to shut.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        RefreshAchievementPoint();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: ADVENTURE_TAB1 .. ADVENTURE_TAB3
            names[i] = UEGlobal.GetString("ADVENTURE_TAB" + (i + 1));
        }
        _gridViewTab.Init(names, OnSelectTab);
        // Highlights the remembered tab, which is 0 (ADVENTURE) unless OpenSubPanel set another.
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
        // An index outside 0..2 matches no case, so nothing opens and that slot keeps its old
        // value.
        switch ((TabType)index)
        {
            case TabType.ADVENTURE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAdventureLevel>(false);
                break;
            case TabType.ACHIEVEMENT:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAdventureAchieve>(false);
                break;
            case TabType.TITLE:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgAdventureName>(false);
                break;
        }
    }

    public void OpenSubPanel(TabType tab)
    {
        // Sets the panel up first, so the tab strip exists when a tab is picked before the window
        // has been shown.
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

    public void RefreshAchievementPoint()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (AchievementPointLabel != null && host != null)
        {
            AchievementPointLabel.text = host.Achievement.ToString();
        }
    }
}
