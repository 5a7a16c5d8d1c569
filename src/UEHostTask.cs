using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's tasks: the ones taken (active), how often each was finished, which wait for their
/// award, the bounty board states and the traced tasks. The task handlers (UEGSCmdTask) feed it;
/// dialogs and red points ask it.
/// </summary>
public class UEHostTask
{
    public enum TaskState
    {
        NotOnSelf_Unacceptable_NotCompleted,    // not taken, can't be taken yet
        NotSelf_Acceptable,                     // not taken, can be taken
        NotOnSelf_Unacceptable_Completed,       // finished as often as allowed
        OnSelf_CanGetPrize,                     // taken and done: award waits
        OnSelf_CannotGetPrize_Tracing,          // taken, traced on the HUD
        OnSelf_CannotGetPrize_NoTracing,        // taken, can't be traced
        OnSelf_CannotGetPrize_CanTracing,       // taken, not traced yet
    }

    // Quality and target of a bounty that is no longer active.
    public class BountyState
    {
        public uint quality;
        public uint subTargetIndex;
    }

    Dictionary<uint, UETaskDef.ActiveTask> mActiveTasks = new Dictionary<uint, UETaskDef.ActiveTask>();
    Dictionary<uint, int> mFinishCounts = new Dictionary<uint, int>();
    List<uint> mAwardTasks = new List<uint>();                  // done, award not taken
    Dictionary<uint, BountyState> mBountyStates = new Dictionary<uint, BountyState>();
    uint mTraceTaskID = 0;
    uint mTraceBranchTaskID = 0;
    int mWipeoutWeekTaskTime = 0;

    // False while a task dialog plays its award: the exp and level handlers then wait.
    public bool canRefreshTaskUI = true;

    public int WipeoutWeekTaskTime
    {
        get { return mWipeoutWeekTaskTime; }
        set { mWipeoutWeekTaskTime = value; }
    }

    #region Fed by the task handlers
    public void AddActiveTask(UETaskDef.ActiveTask task)
    {
        if (task == null)
        {
            return;
        }
        if (task.taskTemp == null && UEGlobal.GetTaskMan() != null)
        {
            task.taskTemp = UEGlobal.GetTaskMan().GetTaskTempByID(task.taskId);
        }
        if (task.taskTemp != null && task.monsterTids.Count == 0)
        {
            task.monsterTids.AddRange(task.taskTemp.monsterTids);
        }
        UETaskDef.ActiveTask old;
        bool wasOpen = mActiveTasks.TryGetValue(task.taskId, out old) && !old.finished;
        mActiveTasks[task.taskId] = task;
        if (task.finished && !mAwardTasks.Contains(task.taskId))
        {
            mAwardTasks.Add(task.taskId);
            OfferAdventureUpgrade(task.taskId);
            // a task the host held open is done now: the completion notice
            DlgTaskComplete notice = wasOpen ? UEGlobal.GetUIMan().OpenDialog<DlgTaskComplete>(false) : null;
            if (notice != null)
            {
                notice.ShowTaskComplte(task.taskId);
            }
        }
    }

    // A done task of an adventure level (its normal or gold star) is offered as a quick prompt.
    void OfferAdventureUpgrade(uint taskID)
    {
        List<UIDataAdventure> rows = UIDataUtil.GetLstAdventure();
        for (int i = 0; rows != null && UEGlobal.GetQuickActionMan() != null && i < rows.Count; i++)
        {
            if (rows[i].simple_id == taskID || rows[i].hard_id == taskID)
            {
                UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.UPGRADE_ADVENTURE, taskID);
                return;
            }
        }
    }

    // The task left the host: given up, or its award was taken (finished is true).
    public void RemoveActiveTask(uint taskID, bool finished)
    {
        UETaskDef.ActiveTask task;
        if (mActiveTasks.TryGetValue(taskID, out task))
        {
            if (finished)
            {
                mBountyStates[taskID] = new BountyState() { quality = task.quality, subTargetIndex = task.subTargetIDList.Count > 0 ? task.subTargetIDList[0] : 0 };
            }
            mActiveTasks.Remove(taskID);
        }
        mAwardTasks.Remove(taskID);
        if (finished)
        {
            SetTaskCompleteCount(taskID, GetTaskCompleteCount(taskID) + 1);
        }
        if (mTraceTaskID == taskID)
        {
            mTraceTaskID = 0;
        }
    }

    public void SetTaskCompleteCount(uint taskID, int count)
    {
        mFinishCounts[taskID] = count;
    }

    public void Clear()
    {
        mActiveTasks.Clear();
        mFinishCounts.Clear();
        mAwardTasks.Clear();
        mBountyStates.Clear();
        mTraceTaskID = 0;
        mTraceBranchTaskID = 0;
        mWipeoutWeekTaskTime = 0;
    }
    #endregion

    public UETaskDef.ActiveTask GetActiveTaskByID(uint taskID)
    {
        UETaskDef.ActiveTask task;
        return mActiveTasks.TryGetValue(taskID, out task) ? task : null;
    }

    // The main-line task the host holds, if any.
    public UETaskDef.ActiveTask GetActiveMainTask()
    {
        foreach (UETaskDef.ActiveTask task in mActiveTasks.Values)
        {
            if (task.taskTemp != null && task.taskTemp.taskType == UETaskDef.TASKTYPE.MAIN)
            {
                return task;
            }
        }
        return null;
    }

    public int GetTaskCompleteCount(uint taskID)
    {
        int count;
        return mFinishCounts.TryGetValue(taskID, out count) ? count : 0;
    }

    public int GetTaskCompleteCount(int taskID)
    {
        return GetTaskCompleteCount((uint)taskID);
    }

    public bool IsTaskComplete(uint taskID)
    {
        return IsTaskComplete(taskID, TaskType.TT_FINISHED);
    }

    public bool IsTaskComplete(uint taskID, int count)
    {
        return GetTaskCompleteCount(taskID) >= count;
    }

    public bool CanGetTaskAward(uint taskID)
    {
        return mAwardTasks.Contains(taskID);
    }

    public bool CanGetTaskAward(int taskID)
    {
        return CanGetTaskAward((uint)taskID);
    }

    // Achievements whose award waits.
    public List<uint> GetAwardAchievementList()
    {
        List<uint> lst = new List<uint>();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        for (int i = 0; i < mAwardTasks.Count; i++)
        {
            UETaskDef.UETask temp = taskMan != null ? taskMan.GetTaskTempByID(mAwardTasks[i]) : null;
            if (temp != null && temp.IsAchievement())
            {
                lst.Add(mAwardTasks[i]);
            }
        }
        return lst;
    }

    // True when the task is an achievement that the task table holds.
    public bool IsAchieveIdInXML(uint taskID)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask temp = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        return temp != null && temp.IsAchievement();
    }

    // The task may be taken now: not held, at its level, under its finish limit and, for a prompt,
    // not a task that the host hides. showError pops the reason.
    public bool CheckCanReceiveTaskMannually(uint taskID, bool showError, bool checkLimit)
    {
        if (GetActiveTaskByID(taskID) != null)
        {
            return false;
        }
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask temp = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        if (temp == null)
        {
            return false;
        }
        if (temp.minLevel > UEGlobal.GetHostPlayerLevel())
        {
            if (showError)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        if (checkLimit && temp.maxFinishCount > 0 && GetTaskCompleteCount(taskID) >= temp.maxFinishCount)
        {
            if (showError)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("TASK_FINISH_LIMIT"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        return true;
    }

    public TaskState GetTaskState(uint taskID)
    {
        UETaskDef.ActiveTask task = GetActiveTaskByID(taskID);
        if (task == null)
        {
            if (CheckCanReceiveTaskMannually(taskID, false, true))
            {
                return TaskState.NotSelf_Acceptable;
            }
            return IsTaskComplete(taskID) ? TaskState.NotOnSelf_Unacceptable_Completed : TaskState.NotOnSelf_Unacceptable_NotCompleted;
        }
        if (CanGetTaskAward(taskID))
        {
            return TaskState.OnSelf_CanGetPrize;
        }
        if (mTraceTaskID == taskID || mTraceBranchTaskID == taskID)
        {
            return TaskState.OnSelf_CannotGetPrize_Tracing;
        }
        if (task.taskTemp != null && task.taskTemp.taskType == UETaskDef.TASKTYPE.ACHIEVEMENT)
        {
            return TaskState.OnSelf_CannotGetPrize_NoTracing;
        }
        return TaskState.OnSelf_CannotGetPrize_CanTracing;
    }

    // Share of the finish limit done, 0..1.
    public float GetTaskCompleteValue(uint taskID)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask temp = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        if (temp == null || temp.maxFinishCount <= 0)
        {
            return IsTaskComplete(taskID) ? 1.0f : 0.0f;
        }
        return Mathf.Clamp01(GetTaskCompleteCount(taskID) / (float)temp.maxFinishCount);
    }

    // "done/limit", or "done" for a task with no limit.
    public string GetTaskCompleteDes(uint taskID)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask temp = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        int count = GetTaskCompleteCount(taskID);
        if (temp == null || temp.maxFinishCount <= 0)
        {
            return count.ToString();
        }
        return Mathf.Min(count, temp.maxFinishCount) + "/" + temp.maxFinishCount;
    }

    // "claimed/total" of the daily (or weekly) task rows.
    public void GetDailyTaskCompleteResult(ref string result, UETaskUIMan.TASK_DATELY_TYPE type)
    {
        int total = 0;
        int done = 0;
        List<UIDataDailyTask> lst = UIDataUtil.GetLstDailyTask();
        int taskType = type == UETaskUIMan.TASK_DATELY_TYPE.Weekly ? (int)UETaskDef.TASKTYPE.WEEKLYTASK : (int)UETaskDef.TASKTYPE.DAILYTASK;
        for (int i = 0; lst != null && i < lst.Count; i++)
        {
            if (lst[i].task_type != taskType)
            {
                continue;
            }
            total++;
            if (IsTaskComplete((uint)lst[i].taskID))
            {
                done++;
            }
        }
        result = done + "/" + total;
    }

    public BountyState GetBountyFinishState(uint taskID)
    {
        BountyState state;
        return mBountyStates.TryGetValue(taskID, out state) ? state : null;
    }

    public void SetBountyFinishState(uint taskID, uint quality, uint subTargetIndex)
    {
        mBountyStates[taskID] = new BountyState() { quality = quality, subTargetIndex = subTargetIndex };
    }

    // The sweep cost of a weekly task, from the weekly sweep table.
    public bool GetWeekTaskWipeOutInfo(uint taskID, ref WIPEOUT_WEEK_TASK_CONFIG.TASK_INFO info)
    {
        WIPEOUT_WEEK_TASK_CONFIG config = UEDataUtil.GetWipeoutWeekTaskConfig();
        if (config == null)
        {
            return false;
        }
        for (int i = 0; i < config.taskInfos.Length; i++)
        {
            if (config.taskInfos[i].task_id != 0 && config.taskInfos[i].task_id == taskID)
            {
                info = config.taskInfos[i];
                return true;
            }
        }
        return false;
    }

    // A monster that a held task asks to kill.
    public bool IsTaskMonster(uint npcTid)
    {
        foreach (UETaskDef.ActiveTask task in mActiveTasks.Values)
        {
            if (!task.finished && task.monsterTids.Contains(npcTid))
            {
                return true;
            }
        }
        return false;
    }

    public uint GetTraceTaskID()
    {
        return mTraceTaskID;
    }

    public void SetTraceBountyTask(uint taskID)
    {
        mTraceTaskID = taskID;
    }

    public uint GetTraceBranchTaskID()
    {
        return mTraceBranchTaskID;
    }

    public void SetTraceBranchTask(uint taskID)
    {
        mTraceBranchTaskID = taskID;
    }
}
