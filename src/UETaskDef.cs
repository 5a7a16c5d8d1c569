using System.Collections.Generic;

/// <summary>
/// Task definitions: the template of a task (UETask), a task the host holds (ActiveTask), and the
/// bounty quality factors.
/// </summary>
public class UETaskDef
{
    public enum TASKTYPE
    {
        DAILYTASK = 0,
        WEEKLYTASK = 1,
        ACHIEVEMENT = 2,
        MAIN = 3,
        BRANCH = 4,
        BOUNTY = 5,
    }

    // Bounty quality, worst to best, as the server numbers it.
    public enum TaskQuality
    {
        D = 0,
        C = 1,
        B = 2,
        A = 3,
        S = 4,
    }

    // Exp factor of a bounty of each quality: D 1, C 1.2, B 1.5, A 2, S 3.
    public static float GetBountyTaskExpFactor(TaskQuality quality)
    {
        switch (quality)
        {
            case TaskQuality.C: return 1.2f;
            case TaskQuality.B: return 1.5f;
            case TaskQuality.A: return 2.0f;
            case TaskQuality.S: return 3.0f;
            default: return 1.0f;
        }
    }

    public class UETask
    {
        public class TaskTarget
        {
            public uint descriptID;     // string id of "name&detail"
            public int level;
        }

        public uint taskId;
        public uint taskName;           // string id of the name
        public uint taskDesc;           // string id of the description
        public TASKTYPE taskType;
        public uint taskQuality;
        public int maxFinishCount;      // 0: no limit
        public bool canBeShown = true;
        public long expAward;
        public int achievementPoint;
        public List<TaskTarget> taskTargets = new List<TaskTarget>();
        public int helpType = -1;       // UETaskUIMan.DailyTaskHelpType; -1 for no help
        public string helpContent = string.Empty;  // a link operation id, or "map,x,y,z"
        public List<uint> monsterTids = new List<uint>();     // the monsters whose kills it counts
        public int minLevel;            // the lowest level that takes it

        public long GetExpAwardPoint()
        {
            return expAward;
        }

        public int GetAchievementAwardPoint()
        {
            return achievementPoint;
        }

        public bool IsAchievement()
        {
            return taskType == TASKTYPE.ACHIEVEMENT;
        }

        public bool IsDaily()
        {
            return taskType == TASKTYPE.DAILYTASK || taskType == TASKTYPE.WEEKLYTASK;
        }
    }

    // A task the host has taken: its id, progress and whether it is traced on the HUD.
    public class ActiveTask
    {
        public uint taskId;
        public int progress;
        public bool finished;           // its goal is met: the award waits
        public uint quality;
        public UETask taskTemp;
        public List<uint> subTargetIDList = new List<uint>();
        public List<uint> monsterTids = new List<uint>();     // monsters it asks to kill
    }
}
