/*
 * Lists the guide task rows in a grid with each task's name, graying tasks that are completed and
 * can't be taken again. It shows the chosen task's description and the buttons that fit its state.
 * The rows are reloaded on every show, while mSelected is kept, so reopening reselects the same
 * index. The three buttons act on the chosen task's id through task notifications or the task's
 * help operation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guide (feeder) tasks: each guide task row with its state (open, doing, award waits, done); the
/// chosen one can be taken, claimed, or its help followed.
/// </summary>
public class DlgFeederTask : DlgPanel
{
    public DlgGridView TaskView;
    public UILabel DescLabel;
    public DlgButton AcceptBtn;
    public DlgButton GetAwardBtn;
    public DlgButton GoBtn;

    private List<UIDataFeederTask> mTasks = new List<UIDataFeederTask>();
    private int mSelected = 0;     // opens on the first task

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (AcceptBtn != null)
        {
            AcceptBtn.SetOnClickCallback(OnAcceptClick);
        }
        if (GetAwardBtn != null)
        {
            GetAwardBtn.SetOnClickCallback(OnGetAwardClick);
        }
        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(OnGoClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Reloaded on every show, so task states and rows are current when the grid is rebuilt.
        mTasks.Clear();
        List<UIDataFeederTask> rows = UIDataUtil.GetLstFeederTask();
        if (rows != null)
        {
            mTasks.AddRange(rows);
        }
        if (TaskView != null)
        {
            TaskView.Init(mTasks.Count, OnCreateTask, OnSelectTask);
            TaskView.UpdateView(mSelected);
        }
    }

    /// <summary>
    /// 0 stands for no valid selection, and every button handler checks for it before acting.
    /// </summary>
    uint SelectedTask()
    {
        return mSelected >= 0 && mSelected < mTasks.Count ? (uint)mTasks[mSelected].task_id : 0;
    }

    void OnCreateTask(DlgGridCell cell, int index)
    {
        // The name goes into the first UILabel found in the cell's children; a cell without one is
        // skipped.
        UILabel label = cell.GetComponentInChildren<UILabel>();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (label == null || index >= mTasks.Count || taskMan == null || hostTask == null)
        {
            return;
        }
        uint taskID = (uint)mTasks[index].task_id;
        UEHostTask.TaskState state = hostTask.GetTaskState(taskID);
        label.text = taskMan.GetTaskName(taskID);
        label.SetGray(state == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed);
    }

    void OnSelectTask(DlgGridCell cell, int index)
    {
        // The buttons follow the state: accept only when the task can be taken and isn't on the
        // player, claim only when the prize is ready, and go only for an active task with a help
        // operation. A task in progress without help shows none of them.
        mSelected = index;
        uint taskID = SelectedTask();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (hostTask == null || taskMan == null)
        {
            return;
        }
        UEHostTask.TaskState state = hostTask.GetTaskState(taskID);
        if (DescLabel != null)
        {
            DescLabel.text = taskMan.GetTaskDesc(taskID);
        }
        if (AcceptBtn != null)
        {
            AcceptBtn.Show(state == UEHostTask.TaskState.NotSelf_Acceptable);
        }
        if (GetAwardBtn != null)
        {
            GetAwardBtn.Show(state == UEHostTask.TaskState.OnSelf_CanGetPrize);
        }
        if (GoBtn != null)
        {
            GoBtn.Show(hostTask.GetActiveTaskByID(taskID) != null && UETaskUtil.IsTaskHaveHelpOperation(taskID));
        }
    }

    void OnAcceptClick()
    {
        // The accept notice is sent only when CheckCanReceiveTaskMannually agrees; a refusal sends
        // nothing.
        uint taskID = SelectedTask();
        if (taskID != 0 && UEGlobal.GetHostTaskMan().CheckCanReceiveTaskMannually(taskID, true, true))
        {
            UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, taskID);
        }
    }

    void OnGetAwardClick()
    {
        // No state check here; the claim button is shown only for OnSelf_CanGetPrize.
        uint taskID = SelectedTask();
        if (taskID != 0)
        {
            UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, taskID);
        }
    }

    void OnGoClick()
    {
        // The task is set as the traced branch task before its help operation runs.
        uint taskID = SelectedTask();
        if (taskID != 0)
        {
            UEGlobal.GetHostTaskMan().SetTraceBranchTask(taskID);
            UETaskUtil.HandleTaskHelpOperation(taskID);
        }
    }
}
