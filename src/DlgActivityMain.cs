/*
 * Hosts two tabs, each backed by a separate dialog opened through the UI manager. Choosing a tab
 * runs OnSelectTab, which closes every other tab's dialog and keeps the newly opened one in
 * mChildDlgs under the tab's index. mShowTabIndex is the tab OnPostInit shows first, and Close
 * closes this panel and then any tab dialog still open.
 */
using UnityEngine;

/// <summary>
/// Activity calendar: everyday activities and festival activities, one tab each.
/// </summary>
public class DlgActivityMain : DlgPanel
{
    public enum ActivityTab
    {
        ACTIVITY_NORMAL = 0,      // DlgActivity
        ACTIVITY_FESTIVAL = 1,      // DlgActivityFestaval
    }

    /// <summary>
    /// Sizes both the label array and mChildDlgs, so it must equal the number of ActivityTab
    /// values, since tab indexes are used directly as slots.
    /// </summary>
    public const int TAB_COUNT = 2;
    public DlgTabView _gridViewTab;

    /// <summary>
    /// A non-null slot is that tab's open dialog; slots are set back to null after Close so a
    /// dialog is never closed twice.
    /// </summary>
    private DlgPanel[] mChildDlgs = new DlgPanel[TAB_COUNT];
    private int mShowTabIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] names = new string[TAB_COUNT];
        for (int i = 0; i < names.Length; i++)
        {
            // tab labels: ACTIVITY_TAB1 .. ACTIVITY_TAB2
            names[i] = UEGlobal.GetString("ACTIVITY_TAB" + (i + 1));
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
        // An index with no case closes every tab dialog and opens none.
        switch ((ActivityTab)index)
        {
            case ActivityTab.ACTIVITY_NORMAL:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgActivity>(false);
                break;
            case ActivityTab.ACTIVITY_FESTIVAL:
                mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgActivityFestaval>(false);
                break;
        }
    }

    public void ClickTab(ActivityTab tab)
    {
        // Init runs first when mIsInited is false, so a tab can be chosen before the panel was
        // initialised.
        if (!mIsInited)
        {
            Init();
        }
        mShowTabIndex = (int)tab;
        _gridViewTab.SelectCell((int)tab, true);
    }

    public DlgGridCell GetCell(ActivityTab tab)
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
