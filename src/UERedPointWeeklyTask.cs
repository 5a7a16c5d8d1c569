/*
 * Puts a yellow dot on the daily task menu button and the weekly tab of the task dialog when a
 * daily task table row of type WEEKLYTASK has an award the host can claim. A host player, both
 * task managers and a lifted task_limit are all required.
 */
using UnityEngine;
using System.Collections.Generic;

public class UERedPointWeeklyTask : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetHostPlayer() != null)
		{
            List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
            int _curLvl = UEGlobal.GetHostPlayerLevel();
            if (_lst != null && _lst.Count > 0 && UEGlobal.IsLimited(_lst[0].task_limit))
            {
                return false;
            }
            UEHostTask _taskMan = UEGlobal.GetHostTaskMan();/*! 获取任务管理类 */
            UETaskMan _TaskMan = UEGlobal.GetTaskMan();
            if (_taskMan == null || _TaskMan == null)
            {
				return false;
			}
            UETaskDef.ActiveTask _mainTask = _taskMan.GetActiveMainTask(); /*! 主线任务 */
            List<UIDataDailyTask> _lstDaily = UIDataUtil.GetLstDailyTask();
            // Rows of other task types are skipped even when their award is claimable; the first
            // weekly match returns true.
            for (int i = 0; i < _lstDaily.Count; ++i)
            {
                int _TaskID = _lstDaily[i].taskID;
                bool _bDone = _taskMan.CanGetTaskAward((uint)_TaskID);
                if (_bDone && _lstDaily[i].task_type == (int)UETaskDef.TASKTYPE.WEEKLYTASK)
                {
                	return true;
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (_dlgMainMenu != null)
        {
            this.AddBtn(_dlgMainMenu._dailyTaskButton);
        }
        DlgTaskMain _dlgTaskMain = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
        if (_dlgTaskMain != null)
        {
            // The tab cell is chosen by using the WeeklyTask enum value as a cell index.
            this.AddBtn(_dlgTaskMain._gridViewTab.GetCell((int)DlgTaskMain.TaskTab.WeeklyTask));
        }
    }
    /// <summary>
    /// 获取红点类型
    /// </summary>
    /// <returns></returns>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
