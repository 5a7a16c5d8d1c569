using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The task templates of the game, read from the task table (Resources/Data/tasks.txt), with the
/// tasks that regions and zones offer, and the bounty targets.
/// A table line: id, type (UETaskDef.TASKTYPE), name string id, description string id, quality,
/// finish limit, shown (0/1), exp, achievement points, offering region id, targets
/// ("descID:level" joined by '|'), help type (UETaskUIMan.DailyTaskHelpType, -1 none), help content
/// (a link operation id, or "map,x,y,z"), the monsters whose kills it counts ('|'), the lowest
/// level that takes it, tab-separated; '#' starts a comment.
/// </summary>
public class UETaskMan
{
    public const string TASK_TABLE_PATH = "Data/tasks";

    public enum TASK_NOTIFY_TYPE
    {
        GET_REWARD = 1,
        GIVE_UP = 2,
        ACCEPT = 4,
        DO_REFRESH = 5,
        WIPEOUT = 6,
        COMPLETE_TASK_ACT = 7,      // finish a daily task at once with the activity points
    }

    // A place that offers a task to a host who comes near it.
    public class TaskZone
    {
        public class ZonePos
        {
            public Vector3 pos;
        }
        public int mapID;
        public bool isValidMap;
        public ZonePos pos = new ZonePos();
        public float radius;
    }

    Dictionary<uint, UETaskDef.UETask> mTasks = new Dictionary<uint, UETaskDef.UETask>();
    Dictionary<uint, List<uint>> mRegionTasks = new Dictionary<uint, List<uint>>();
    List<UETaskDef.UETask.TaskTarget> mBountyTargets = new List<UETaskDef.UETask.TaskTarget>();
    public Dictionary<TaskZone, uint> _zoneRequestTaskData = new Dictionary<TaskZone, uint>();

    public UETaskMan()
    {
        Load(TASK_TABLE_PATH);
    }

    public void Load(string path)
    {
        mTasks.Clear();
        mRegionTasks.Clear();
        List<string> lines = UEStrMap.LoadList(path);
        for (int i = 0; lines != null && i < lines.Count; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0 || line[0] == '#')
            {
                continue;
            }
            string[] cols = line.Split('\t');
            if (cols.Length < 9)
            {
                continue;
            }
            UETaskDef.UETask task = new UETaskDef.UETask();
            task.taskId = ParseUInt(cols[0]);
            task.taskType = (UETaskDef.TASKTYPE)ParseUInt(cols[1]);
            task.taskName = ParseUInt(cols[2]);
            task.taskDesc = ParseUInt(cols[3]);
            task.taskQuality = ParseUInt(cols[4]);
            task.maxFinishCount = (int)ParseUInt(cols[5]);
            task.canBeShown = cols[6].Trim() != "0";
            long exp;
            long.TryParse(cols[7], out exp);
            task.expAward = exp;
            task.achievementPoint = (int)ParseUInt(cols[8]);
            if (cols.Length > 9 && ParseUInt(cols[9]) != 0)
            {
                uint region = ParseUInt(cols[9]);
                if (!mRegionTasks.ContainsKey(region))
                {
                    mRegionTasks[region] = new List<uint>();
                }
                mRegionTasks[region].Add(task.taskId);
            }
            if (cols.Length > 10)
            {
                string[] targets = cols[10].Split('|');
                for (int j = 0; j < targets.Length; j++)
                {
                    string[] parts = targets[j].Split(':');
                    if (parts.Length == 2)
                    {
                        UETaskDef.UETask.TaskTarget target = new UETaskDef.UETask.TaskTarget();
                        target.descriptID = ParseUInt(parts[0]);
                        target.level = (int)ParseUInt(parts[1]);
                        task.taskTargets.Add(target);
                        if (task.taskType == UETaskDef.TASKTYPE.BOUNTY)
                        {
                            mBountyTargets.Add(target);
                        }
                    }
                }
            }
            if (cols.Length > 12)
            {
                int helpType;
                task.helpType = int.TryParse(cols[11].Trim(), out helpType) ? helpType : -1;
                task.helpContent = cols[12].Trim();
            }
            string[] monsters = cols.Length > 13 ? cols[13].Split('|') : new string[0];
            for (int j = 0; j < monsters.Length; j++)
            {
                if (ParseUInt(monsters[j]) != 0)
                {
                    task.monsterTids.Add(ParseUInt(monsters[j]));
                }
            }
            task.minLevel = cols.Length > 14 ? (int)ParseUInt(cols[14]) : 0;
            mTasks[task.taskId] = task;
        }
    }

    static uint ParseUInt(string s)
    {
        uint v;
        uint.TryParse(s.Trim(), out v);
        return v;
    }

    public UETaskDef.UETask GetTaskTempByID(uint taskID)
    {
        UETaskDef.UETask task;
        return mTasks.TryGetValue(taskID, out task) ? task : null;
    }

    public UETaskDef.UETask GetTaskTempByID(int taskID)
    {
        return GetTaskTempByID((uint)taskID);
    }

    public string GetTaskName(uint taskID)
    {
        UETaskDef.UETask task = GetTaskTempByID(taskID);
        return task != null ? GetTaskNameStringByID(task.taskName, taskID) : string.Empty;
    }

    public string GetTaskDesc(uint taskID)
    {
        UETaskDef.UETask task = GetTaskTempByID(taskID);
        return task != null ? GetTaskDesStringByID(task.taskDesc, taskID) : string.Empty;
    }

    // The name by its text id; a task with no name text shows its id.
    public string GetTaskNameStringByID(uint nameID, uint taskID)
    {
        if (nameID == 0)
        {
            return taskID.ToString();
        }
        return UEGlobal.GetDataMan().GetTextByID(nameID);
    }

    public string GetTaskNameStringByID(uint nameID, int taskID)
    {
        return GetTaskNameStringByID(nameID, (uint)taskID);
    }

    // The description by its text id; "{0}" in it takes the parameter.
    public string GetTaskDesStringByID(uint desID, uint param)
    {
        string des = UEGlobal.GetDataMan().GetTextByID(desID);
        return des.Contains("{0}") ? string.Format(des, param) : des;
    }

    public string GetTaskDesStringByID(uint desID)
    {
        return GetTaskDesStringByID(desID, 0u);
    }

    public List<uint> GetRegionRequestTask(uint regionID)
    {
        List<uint> lst;
        return mRegionTasks.TryGetValue(regionID, out lst) ? lst : null;
    }

    public UETaskDef.UETask.TaskTarget GetBountyTarget(int index)
    {
        return index >= 0 && index < mBountyTargets.Count ? mBountyTargets[index] : null;
    }
}
