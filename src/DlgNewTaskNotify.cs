using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tasks offered where the host stands (a region or zone): the first is shown with a take button,
/// which accepts it (task notify 4); it closes when none is left.
/// </summary>
public class DlgNewTaskNotify : DlgPanel
{
    public UILabel TaskNameLabel;
    public DlgButton AcceptBtn;

    private List<uint> mTasks = new List<uint>();

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (AcceptBtn != null)
        {
            AcceptBtn.SetOnClickCallback(OnAcceptClick);
        }
    }

    public void AddNewTask(uint taskID)
    {
        if (!mTasks.Contains(taskID))
        {
            mTasks.Add(taskID);
        }
        Refresh();
    }

    public void RemoveNewTask(uint taskID)
    {
        mTasks.Remove(taskID);
        Refresh();
    }

    void Refresh()
    {
        if (mTasks.Count == 0)
        {
            Hide();
            return;
        }
        if (!IsShow())
        {
            Show();
        }
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (TaskNameLabel != null)
        {
            TaskNameLabel.text = taskMan != null ? taskMan.GetTaskName(mTasks[0]) : mTasks[0].ToString();
        }
    }

    void OnAcceptClick()
    {
        if (mTasks.Count == 0)
        {
            return;
        }
        uint taskID = mTasks[0];
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask != null && hostTask.CheckCanReceiveTaskMannually(taskID, true, true))
        {
            UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, taskID);
        }
        RemoveNewTask(taskID);
    }
}
