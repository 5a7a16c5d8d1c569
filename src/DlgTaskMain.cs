/*
 * Tabbed task dialog whose feeder, daily and weekly tabs each open a separate child panel.
 * OnPostInit loads the localized tab titles and the last saved tab index from config, then shows
 * that tab. OnSelectTab closes the other children, then opens the chosen panel and keeps it in
 * mChildDlgs. Close also closes every child, and OnClose saves the current tab index for the next
 * opening.
 */
using UnityEngine;

public class DlgTaskMain : DlgPanel
{
	public enum TaskTab
	{
		/// <summary>
		/// These values are the tab cell indices; ClickTab passes them straight to SelectCell.
		/// </summary>
		FeederTask = 0,
		DailyTask,
		WeeklyTask,
	}

    /// <summary>
    /// Must match the TaskTab count and the TASK_TAB1 to TASK_TAB3 string keys.
    /// </summary>
    public const int TAB_COUNT = 3;
	public DlgTabView _gridViewTab;
    public DlgButton HelpBtn;

    private DlgPanel[] mChildDlgs;
    private int mShowTabIndex = 0; //关闭时保存状态
    public override void OnPostInit()
    {
        base.OnPostInit();

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }

        string[] str = new string[TAB_COUNT];
        for (int i = 0; i < str.Length; i++)
        {
            str[i] = UEGlobal.GetString("TASK_TAB" + (i + 1));
        }
        // OnSelectTab does nothing while this array is null, so it is created before the tab view
        // is initialised.
        mChildDlgs = new DlgPanel[TAB_COUNT];
        if (UEGlobal.GetConfig() != null)
        {
            mShowTabIndex = UEGlobal.GetConfig().GetDlgIndexSetting(UEConfig.DlgSelectIndexEnum.CURINDEX_DLGTASKMAIN);
        }
        _gridViewTab.Init(str, OnSelectTab);
        _gridViewTab.UpdateView(mShowTabIndex);
    }

    private void OnSelectTab(DlgGridCell item, int index)
    {
        if (mChildDlgs == null)
        {
            return;
        }

        mShowTabIndex = index;

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (i != index)
            {
                if (mChildDlgs[i] != null)
                {
                    mChildDlgs[i].Close();
                }
            }
        }

        // An index outside 0 to 2 closes every child and opens none.
        if (index == 0)
        {
            if (UEGlobal.GetRedPointMan() != null)
            {
                // Opening the feeder tab clears its new-item red point.
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FeederTask, false);
            }
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgFeederTask>();
        }
        else if (index == 1)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgDailyTask>();
        }
        else if (index == 2)
        {
            mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWeeklyTask>(); 
        }

    }

	public void ClickTab(TaskTab tabIndex)
	{
		_gridViewTab.SelectCell((int)tabIndex, true);
	}

    public override void Close()
    {
        base.Close();

        for (int i = 0; i < TAB_COUNT; i++)
        {
            if (mChildDlgs[i] != null)
            {
                mChildDlgs[i].Close();
            }
        }
    }

    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgTaskHelp>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChildDlgs = null;
    }
    
    public override void OnClose()
    {
        base.OnClose();
        if (UEGlobal.GetConfig() != null)
        {
            // The saved index is read back in OnPostInit, so the dialog reopens on the same tab.
            UEGlobal.GetConfig().SaveDlgIndexSetting(UEConfig.DlgSelectIndexEnum.CURINDEX_DLGTASKMAIN, mShowTabIndex);
        }
    }
}
