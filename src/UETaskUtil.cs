/*
 * Looks up a task's help in its template first and in the daily task rows second, then acts on it.
 * GetHelp takes the template whenever its helpType is 0 or more, and returns true whatever that
 * type is; a daily row counts only when its type is OPEN_UI or NAV. HandleTaskHelpOperation runs a
 * link operation for OPEN_UI, or parses the NAV place and sends the host walking with a task
 * instruction attached. The int overloads cast to uint, so a negative id becomes a large one.
 */
using UnityEngine;

/// <summary>
/// A task's help: its template (or daily task row) names either a screen to open (a link
/// operation id) or a place to walk to ("map,x,y,z").
/// </summary>
public class UETaskUtil
{
    static bool GetHelp(uint taskID, out int helpType, out string helpContent)
    {
        helpType = -1;
        helpContent = string.Empty;
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask task = taskMan != null ? taskMan.GetTaskTempByID(taskID) : null;
        if (task != null && task.helpType >= 0)
        {
            helpType = task.helpType;
            helpContent = task.helpContent;
            return true;
        }
        System.Collections.Generic.List<UIDataDailyTask> lst = UIDataUtil.GetLstDailyTask();
        for (int i = 0; lst != null && i < lst.Count; i++)
        {
            // The first daily row with a matching id decides the result; later rows are not read.
            if ((uint)lst[i].taskID == taskID)
            {
                helpType = lst[i].help_type;
                helpContent = lst[i].help_content;
                return helpType == (int)UETaskUIMan.DailyTaskHelpType.OPEN_UI || helpType == (int)UETaskUIMan.DailyTaskHelpType.NAV;
            }
        }
        return false;
    }

    public static bool IsTaskHaveHelpOperation(uint taskID)
    {
        int helpType;
        string helpContent;
        // A help entry with empty content counts as no help, even when its type is set.
        return GetHelp(taskID, out helpType, out helpContent) && !string.IsNullOrEmpty(helpContent);
    }

    public static bool IsTaskHaveHelpOperation(int taskID)
    {
        return IsTaskHaveHelpOperation((uint)taskID);
    }

    // Opens the help screen or walks to the help place; closeDialogs first closes the open
    // dialogs for a walk.
    public static void HandleTaskHelpOperation(uint taskID, bool closeDialogs = true)
    {
        int helpType;
        string helpContent;
        if (!GetHelp(taskID, out helpType, out helpContent))
        {
            return;
        }
        if (helpType == (int)UETaskUIMan.DailyTaskHelpType.OPEN_UI)
        {
            int linkOpt;
            if (int.TryParse(helpContent, out linkOpt) && UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(linkOpt, string.Empty);
            }
            return;
        }
        if (helpType != (int)UETaskUIMan.DailyTaskHelpType.NAV)
        {
            return;
        }
        // NAV content needs exactly four numbers, map then x, y, z: "3,10.5,0,-2" walks to (10.5,
        // 0, -2) on map 3. Any other count, or a part that won't parse, does nothing.
        string[] parts = helpContent.Split(',');
        float[] values = new float[4];
        if (parts.Length != 4)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            if (!float.TryParse(parts[i], out values[i]))
            {
                return;
            }
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }
        if (closeDialogs)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgMain>();
        }
        UEHostInstr instrEnd = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_TASK, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
        instrEnd.SetTaskParam(taskID);
        // When NavToPos returns false, the FSM's AfterMoveInstr is set to null, whatever it held
        // before.
        if (!host.NavToPos(new Vector3(values[1], values[2], values[3]), (int)values[0], instrEnd, false, true, false))
        {
            host.FSM.AfterMoveInstr = null;
        }
    }

    public static void HandleTaskHelpOperation(int taskID, bool closeDialogs = true)
    {
        HandleTaskHelpOperation((uint)taskID, closeDialogs);
    }
}
