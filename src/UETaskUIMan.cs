using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the daily and weekly task lists that the task dialogs show, from the daily task rows and
/// the host's task state.
/// </summary>
public class UETaskUIMan
{
    public enum TASK_DATELY_TYPE
    {
        Daily = 0,
        Weekly = 1,
        NormalTask = 2,
    }

    public enum DailyTaskStatus
    {
        doing = 0,
        completed = 1,      // done, award waits
        received = 2,       // award taken
    }

    public enum DailyTaskHelpType
    {
        OPEN_UI = 0,
        NAV = 1,
    }

    // One row of the daily task list.
    public class DailyTaskParam
    {
        public UIDataDailyTask data;
        public string name;
        public string des;
        public int curScore;
        public int maxScore;
        public AwardType awardType1;
        public AwardType awardType2;
        public AwardType awardType3;
        public long awardCount1;
        public long awardCount2;
        public long awardCount3;
        public int awardID1;
        public int awardID2;
        public int awardID3;
        public int state;           // DailyTaskStatus
    }

    // Fills all with the unclaimed rows of the type, claimable ones first, and notFinished with
    // the same rows.
    public void RefreshData(List<DailyTaskParam> all, List<DailyTaskParam> notFinished, TASK_DATELY_TYPE type)
    {
        all.Clear();
        notFinished.Clear();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        List<UIDataDailyTask> lst = UIDataUtil.GetLstDailyTask();
        if (hostTask == null || lst == null)
        {
            return;
        }
        int taskType = type == TASK_DATELY_TYPE.Weekly ? (int)UETaskDef.TASKTYPE.WEEKLYTASK : (int)UETaskDef.TASKTYPE.DAILYTASK;
        List<DailyTaskParam> doing = new List<DailyTaskParam>();
        for (int i = 0; i < lst.Count; i++)
        {
            UIDataDailyTask data = lst[i];
            if (data.task_type != taskType)
            {
                continue;
            }
            DailyTaskParam param = new DailyTaskParam();
            param.data = data;
            param.name = data.name;
            param.des = data.des;
            param.maxScore = data.maxScore;
            param.awardType1 = (AwardType)data.awardType1;
            param.awardType2 = (AwardType)data.awardType2;
            param.awardType3 = (AwardType)data.awardType3;
            param.awardCount1 = data.awardCount1;
            param.awardCount2 = data.awardCount2;
            param.awardCount3 = data.awardCount3;
            param.awardID1 = data.awardID1;
            param.awardID2 = data.awardID2;
            param.awardID3 = data.awardID3;
            uint taskID = (uint)data.taskID;
            UETaskDef.ActiveTask active = hostTask.GetActiveTaskByID(taskID);
            param.curScore = active != null ? active.progress : 0;
            if (hostTask.CanGetTaskAward(taskID))
            {
                param.state = (int)DailyTaskStatus.completed;
                param.curScore = param.maxScore;
                all.Add(param);
                notFinished.Add(param);
            }
            else if (hostTask.IsTaskComplete(taskID))
            {
                // claimed rows are left out of the list
                continue;
            }
            else
            {
                param.state = (int)DailyTaskStatus.doing;
                doing.Add(param);
                notFinished.Add(param);
            }
        }
        all.AddRange(doing);
    }

    // Weekly by the daily task rows; any other task is a normal one (the daily page's, as the
    // completion notices read it).
    public TASK_DATELY_TYPE GetTypeByTaskId(uint taskID)
    {
        List<UIDataDailyTask> lst = UIDataUtil.GetLstDailyTask();
        for (int i = 0; lst != null && i < lst.Count; i++)
        {
            if ((uint)lst[i].taskID == taskID && lst[i].task_type == (int)UETaskDef.TASKTYPE.WEEKLYTASK)
            {
                return TASK_DATELY_TYPE.Weekly;
            }
        }
        return TASK_DATELY_TYPE.NormalTask;
    }
}
