/*
 * A yellow point for claimable daily task awards. A host player, the host task manager and the
 * task manager must all exist, and the task feature must not be limited. The point shows when any
 * daily-task config entry of task_type 0 has an award the host can collect. It goes on the main
 * menu daily task button and the task dialog's daily tab.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointDailyTask : UERedPointBase
{
    public UERedPointDailyTask()
    {
    }

    public override bool CanShow()
    {
        UEHostPlayer mHostPlayer = UEGlobal.GetHostPlayer();
        // With no host player, every check is skipped and the point stays hidden.
        if (mHostPlayer != null)
        {
            List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
            int nPlayerLevel = UEGlobal.GetHostPlayerLevel();
            if (lst != null && lst.Count > 0 && UEGlobal.IsLimited(lst[0].task_limit))
            {
                return false;
            }
            UEHostTask HostTask = UEGlobal.GetHostTaskMan();
            UETaskMan mTaskMan = UEGlobal.GetTaskMan();
            // Either manager missing hides the point, even though only HostTask is queried below.
            if (HostTask == null || mTaskMan == null)
            {
                return false;
            }
            UETaskDef.ActiveTask ActiveTask = HostTask.GetActiveMainTask();

            List<UIDataDailyTask> lstDaily = UIDataUtil.GetLstDailyTask();

            for (int i = 0; i < lstDaily.Count; i++)
            {
                int dailyTaskID = lstDaily[i].taskID;
                // Entries of any other task_type are ignored even when their award can be
                // collected.
                if (HostTask.CanGetTaskAward((uint)dailyTaskID) && lstDaily[i].task_type == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg._dailyTaskButton);
        }

        DlgTaskMain task = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
        if(task != null )
        {
            // The tab cell index is the TaskTab.DailyTask value cast to int.
            AddBtn(task._gridViewTab.GetCell((int)DlgTaskMain.TaskTab.DailyTask));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
