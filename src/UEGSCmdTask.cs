/// <summary>
/// The task commands: the host's tasks (UEGSS2CTaskData) fill UEHostTask, and the open task
/// screens show them again.
/// </summary>
public class UEGSCmdTask
{
    public static int On_GSCmd_TASK_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CTaskData cmd = gsCmd as UEGSS2CTaskData;
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        // Without a host task manager the whole command is ignored, including the dialog refresh.
        if (hostTask == null)
        {
            return 0;
        }
        // a task finished since the last data leaves the host (which keeps a bounty's last state)
        for (int i = 0; i < cmd.finishIds.Length; i++)
        {
            // finishCounts is read at each index of finishIds, so it must be at least as long. A
            // task is removed only if its count rose and it is still active. For example, stored 2
            // and received 3 removes it, and then 3 is stored. The comparison must come before
            // SetTaskCompleteCount, because after that call the counts are equal.
            if (cmd.finishCounts[i] > hostTask.GetTaskCompleteCount(cmd.finishIds[i]) && hostTask.GetActiveTaskByID(cmd.finishIds[i]) != null)
            {
                hostTask.RemoveActiveTask(cmd.finishIds[i], true);
            }
            hostTask.SetTaskCompleteCount(cmd.finishIds[i], cmd.finishCounts[i]);
        }
        for (int i = 0; i < cmd.tasks.Length; i++)
        {
            // Each listed task becomes a new ActiveTask. A nonzero finished becomes true, and the
            // first subTargets.size entries of tagsIndex are copied in order.
            UETaskDef.ActiveTask task = new UETaskDef.ActiveTask();
            task.taskId = cmd.tasks[i].taskId;
            task.progress = cmd.tasks[i].progress;
            task.finished = cmd.tasks[i].finished != 0;
            task.quality = cmd.tasks[i].quality;
            for (int j = 0; j < cmd.tasks[i].subTargets.size; j++)
            {
                task.subTargetIDList.Add(cmd.tasks[i].subTargets.tagsIndex[j]);
            }
            hostTask.AddActiveTask(task);
        }
        // This is set before the dialogs refresh, so the weekly dialog's RefreshWipeoutInfo reads
        // the new value.
        hostTask.WipeoutWeekTaskTime = cmd.wipeoutWeekTaskTime;

        // Only dialogs that are shown are refreshed. The daily and weekly dialogs share
        // RefreshData with their own type, and the feeder dialog reruns OnShow.
        DlgAdventureAchieve achieve = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
        if (achieve != null && achieve.IsShow())
        {
            achieve.Refresh();
        }
        DlgAdventureLevel adventure = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
        if (adventure != null && adventure.IsShow())
        {
            adventure.Refresh();
        }
        DlgBountyTask bounty = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
        if (bounty != null && bounty.IsShow())
        {
            bounty.Refresh();
        }
        DlgDailyTask daily = UEGlobal.GetUIMan().GetDialog<DlgDailyTask>();
        if (daily != null && daily.IsShow())
        {
            daily.RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Daily);
        }
        DlgFeederTask feeder = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
        if (feeder != null && feeder.IsShow())
        {
            feeder.OnShow();
        }
        DlgWeeklyTask weekly = UEGlobal.GetUIMan().GetDialog<DlgWeeklyTask>();
        if (weekly != null && weekly.IsShow())
        {
            weekly.RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Weekly);
            weekly.RefreshWipeoutInfo();
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdTask(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_TASK_DATA, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_TASK_DATA));
    }
}
