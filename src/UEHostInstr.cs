using UnityEngine;

/// <summary>
/// What the host does once a trace or an automatic route reaches its target: gather a mine, talk
/// to or cast on a target, change line, take a task, or only wait. The FSM keeps it as
/// AfterMoveInstr and runs Excute when CanTouchTarget passes.
/// </summary>
public class UEHostInstr
{
    public enum INSTR_TYPE
    {
        INSTR_UNKNOWN = 0,
        INSTR_WAIT,
        INSTR_LOOT,
        INSTR_PICK,
        INSTR_MINE,
        INSTR_TALK,
        INSTR_CASTSKILL,
        INSTR_TASK,
        INSTR_CHANGE_LINE,
        INSTR_HOME_TRACE,
    }

    public enum WAIT_TYPE
    {
        WAIT_NONE = 0,
        WAIT_TIME = 1,
    }

    // Reach of a target beyond both touch radii, and of a position (m)
    private const float TOUCH_DIST = 1.5f;
    private const float REACH_POS_DIST = 1.0f;

    public UEHostInstr(INSTR_TYPE type, WAIT_TYPE waitType, int waitTime)
    {
        instrType = type;
        this.waitType = waitType;
        this.waitTime = waitTime;
        targetPos = UEGlobal.INVALID_POS;
        destInstanceID = -1;
    }

    public INSTR_TYPE instrType { get; private set; }
    public WAIT_TYPE waitType { get; private set; }
    // ms to wait before the instruction runs
    public int waitTime { get; private set; }
    public long idTarget { get; set; }
    public Vector3 targetPos { get; set; }
    public int destInstanceID { get; set; }
    public bool isClickMap { get; set; }
    public int lineID { get; set; }
    public int skillID { get; set; }
    public uint taskID { get; private set; }

    public void SetTaskParam(uint task)
    {
        taskID = task;
    }

    // The host is close enough to run the instruction; strict asks for the plain touch distance,
    // otherwise half as much again is allowed
    public bool CanTouchTarget(bool strict)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }
        float scale = strict ? 1f : 1.5f;
        switch (instrType)
        {
            case INSTR_TYPE.INSTR_LOOT:
            case INSTR_TYPE.INSTR_PICK:
            case INSTR_TYPE.INSTR_MINE:
            case INSTR_TYPE.INSTR_TALK:
            case INSTR_TYPE.INSTR_CASTSKILL:
                {
                    UEObject target = UEGlobal.GetObject(idTarget, 0, false);
                    if (target == null)
                    {
                        return false;
                    }
                    float dist = BelraVex.UEMathUtil.MagnitudeH(target.GetPos() - host.GetPos());
                    return dist <= (target.TouchRadius + host.TouchRadius + TOUCH_DIST) * scale;
                }
            default:
                {
                    if (targetPos == UEGlobal.INVALID_POS)
                    {
                        return true;
                    }
                    UEWorld world = UEGlobal.GetCurWorld();
                    if (destInstanceID >= 0 && (world == null || world.InstanceID != destInstanceID))
                    {
                        return false;
                    }
                    return BelraVex.UEMathUtil.MagnitudeH(targetPos - host.GetPos()) <= REACH_POS_DIST * scale;
                }
        }
    }

    public void Excute()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }
        switch (instrType)
        {
            case INSTR_TYPE.INSTR_MINE:
            case INSTR_TYPE.INSTR_LOOT:
            case INSTR_TYPE.INSTR_PICK:
                // the host gathers (picks) the matter on its next tick
                host.GatherParam.midToGather = idTarget;
                break;
            case INSTR_TYPE.INSTR_TALK:
                host.UCSelectTarget(idTarget, true);
                break;
            case INSTR_TYPE.INSTR_CASTSKILL:
                host.UCSelectTarget(idTarget, true);
                UEGlobal.ApplySkillShortcut(skillID, true);
                break;
            case INSTR_TYPE.INSTR_CHANGE_LINE:
                host.ChangeLine(lineID);
                break;
            case INSTR_TYPE.INSTR_TASK:
                {
                    UEHostTask hostTask = UEGlobal.GetHostTaskMan();
                    if (hostTask != null && hostTask.CheckCanReceiveTaskMannually(taskID, false, true))
                    {
                        DlgNewTaskNotify notify = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>();
                        if (notify != null)
                        {
                            notify.AddNewTask(taskID);
                        }
                    }
                }
                break;
            case INSTR_TYPE.INSTR_HOME_TRACE:
                {
                    UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
                    UEHomeFurnitureObjBase furnitureObj = furnitureMan != null ? furnitureMan.GetFurnitureObj((int)idTarget) : null;
                    if (furnitureObj != null && furnitureObj.InteractOperate is UEInteractFurnitureActionOperate)
                    {
                        furnitureObj.InteractOperate.isEventActive = true;
                    }
                }
                break;
            default:
                break;
        }
    }
}
