/*
 * Draws one task row of the activity info panel. Init stores the activity and the task ID, and
 * UpdateTask fills the title, name and prize grid, then sets the status objects from the host task
 * state. Clicking the row acts on that state: accept and trace, trace only, show the activity's
 * error tip, or claim the reward. Tracing opens the main dialog, sets the bounty trace, runs the
 * task help step and closes the info panel through CloseParentDlg. Drawing and closing are
 * virtual, so derived cells can change them.
 */
using UnityEngine;

/// <summary>
/// 活动任务附属组件
/// </summary>

public class DlgActivityInfoCell : DlgScrollCell
{
    public UILabel TaskName;//任务名称
    public UILabel TaskTitle;

    public GameObject IngObj;//进行中
    public GameObject OverObj;
    public GameObject NormalObj;
    public GameObject LockObj;

    public DlgSimpleGridView GridView;

    protected uint mTaskID;
    protected UEActivity mActivity;
    //初始化
    public void Init(UEActivity activity, uint taskID)
    {
        mActivity = activity;
        mTaskID = taskID;

        UpdateTask();
    }
    //刷新数据
    protected virtual void UpdateTask()
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return;
        }
        UETaskDef.UETask headTask = taskMan.GetTaskTempByID(mTaskID);
        if (headTask == null)
        {
            // A task ID with no template leaves the row's labels, grid and status objects as they
            // were.
            return;
        }

        //名字
        if (TaskTitle != null)
        {
            TaskTitle.text = UEGlobal.GetTaskMan().GetTaskDesc(mTaskID);
        }
        if (TaskName != null)
        {
            TaskName.text = UEGlobal.GetTaskMan().GetTaskName(mTaskID);
        }

        //礼包
        if (GridView != null)
        {
            GridView.Init(OnCreateGridCell, OnSelectCell);
            GridView.UpdateView();
        }

        UpdateBtnRelate();
    }


    public void OnCreateGridCell(DlgGridCell item, int index)
    {
        DlgInventoryItem inventoryItem = item.GetComponent<DlgInventoryItem>();
        if (inventoryItem != null)
        {
            // Prizes are laid out three per row. For example, row Index 1, slot 2 reads prize
            // 1*3+2 = 5.
            inventoryItem.SetItem(mActivity.GetTaskPrize(index + Index * 3));
        }
    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem inventoryItem = cell.GetComponent<DlgInventoryItem>();
        if (inventoryItem != null)
        {
            UIUtility.ShowIvtrItemHover(inventoryItem.IvtrItem, DlgEquipHover.From.Other);
        }
    }
    //更新小按钮状态
    private void UpdateBtnRelate()
	{
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan == null) {
			return;
		}
        // ShowDoing turns IngObj on and LockObj off together, and ShowOver swaps OverObj with
        // NormalObj. Acceptable and any unlisted state show as in progress. Completed and
        // claimable states show as over, and the rest show neither.
        var taskState = taskMan.GetTaskState(mTaskID);
        if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.NotSelf_Acceptable)
        {
            ShowDoing(true);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed)
        {
            ShowDoing(false);
            ShowOver(true);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
        {
            ShowDoing(false);
            ShowOver(true);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_NoTracing)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else
        {
            ShowDoing(true);
            ShowOver(false);
        }
    }

    protected virtual void ShowOver(bool isShow)
    {
        if (OverObj != null)
        {
            OverObj.gameObject.SetActive(isShow);
        }
        if (NormalObj != null)
        {
            NormalObj.SetActive(!isShow);
        }
        // Showing over hides LockObj, while hiding over leaves LockObj to ShowDoing.
        // UpdateBtnRelate calls ShowDoing first, so an over state always ends with LockObj off.
        if (isShow && LockObj != null)
        {
            LockObj.SetActive(false);
        }
    }
    protected virtual void ShowDoing(bool isShow)
    {
        if (IngObj != null)
        {
            IngObj.SetActive(isShow);
        }
        if(LockObj != null)
        {
            LockObj.SetActive(!isShow);
        }
    }
    private void DoTracing(uint taskID)
	{
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan == null) {
			return;
		}
        // The main dialog opens, the trace is set, the row's status is redrawn and the help step
        // runs. Only then is the parent panel closed.
        UEGlobal.GetUIMan().OpenDialog<DlgMain>();
        taskMan.SetTraceBountyTask(mTaskID);
        UpdateBtnRelate();
        UETaskUtil.HandleTaskHelpOperation(mTaskID);
        CloseParentDlg();
	}

    public override void OnClickCell()
    {
        base.OnClickCell();

		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan == null) {
			return;
		}
        var taskState = taskMan.GetTaskState(mTaskID);
        switch (taskState)
        {
            case UEHostTask.TaskState.NotSelf_Acceptable:
                {

                    // Unlike RefreshActivity, this check passes true for both flags. When it
                    // fails, nothing is sent and nothing is traced.
                    if (!taskMan.CheckCanReceiveTaskMannually(mTaskID, true, true))//{ 超过了当天的任务上限}
                        return;
                    // Accept is sent before tracing, so tracing works on the newly accepted task.
                    UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, mTaskID);
                    DoTracing(mTaskID);
                }
                break;
            case UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing:
                {
                    DoTracing(mTaskID);
                }
                break;
            case UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted://未达到完成条件，弹飘字
                // The error tip is picked by the row Index, not by the task ID.
                UEGlobal.ShowNotify(mActivity.GetErrorTip(Index), DlgTipMan.MessageType.ERROR);
                break;
            case UEHostTask.TaskState.OnSelf_CanGetPrize:
                {
                    // 点击领取
                    UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, mTaskID); 
                }
                break;
            // The no-tracing state and any unlisted state do nothing on click.
            case UEHostTask.TaskState.OnSelf_CannotGetPrize_NoTracing:
            default:
                break;
        }       
    }
    protected virtual void CloseParentDlg() 
    {
        UEGlobal.GetUIMan().CloseDialog<DlgActivityInfo>();
    }

    protected virtual int GetTaskIndex()
    {
        return Index;
    }
}
