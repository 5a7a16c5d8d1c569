/*
 * Daily variant of the task panel: it reloads the daily task list on first init and again each
 * time the panel is shown.
 */
using UnityEngine;

public class DlgDailyTask : DlgDatelyTaskBase
{
    #region Mono

    public override void OnInit()
    {
        base.OnInit();
        RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Daily);
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Daily);
    }

    #endregion
}
