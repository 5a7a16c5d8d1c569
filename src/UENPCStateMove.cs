/*
 * Moves an NPC in a straight line to a server-given destination. A move event reads the
 * destination and time from the FSM parameters, derives a speed from them, starts a timed turn
 * toward the target and plays the run action. Each tick then steps the NPC along that line until
 * it arrives, and it hands over to the stand state, whose change stops the move layer action.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// NPC walks to the position the server gave it (the FSM's ServMove param) at the speed that
/// reaches it in the given time, then stands.
/// </summary>
public class UENPCStateMove : UEObjState
{
    private UENPC mNPC;
    private Vector3 mDestPos;

    public UENPCStateMove(UENPCFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_MOVE;
        mNPC = fsm.NPC;
    }

    // m/s
    public float Speed { get; private set; }

    public override EVENT_RET OnEvent_Move()
    {
        mDestPos = mObjFSM.Param.ServMove.DestPos;
        float dist = UEMathUtil.MagnitudeH(mDestPos - mNPC.GetPos());
        // Times under 5 ms are raised to 5, so a zero time cannot divide by zero below.
        uint time = mObjFSM.Param.ServMove.TimeCnt > 5 ? mObjFSM.Param.ServMove.TimeCnt : 5;
        // Distance over time in seconds: 3 m in 600 ms gives 3 / 0.6 = 5 m/s; with a server speed
        // of 4 the cap below lowers it to 4.8.
        Speed = dist / (time * 0.001f);
        if (mObjFSM.Param.ServMove.MoveSpeed > 0)
        {
            Speed = Mathf.Min(Speed, mObjFSM.Param.ServMove.MoveSpeed * 1.2f);
        }
        Vector3 dir = mDestPos - mNPC.GetPos();
        // Flattened, so the NPC turns only about the vertical axis; dist is also horizontal, while
        // each tick steps along the full 3D delta.
        dir.y = 0;
        mNPC.SetDestDir(dir, 150);
        mNPC.PlayAction(UENPCDef.NPC_ACTION.ACT_RUN, false);
        return EVENT_RET.PROCESSED;
    }

    public override bool Tick(uint deltime)
    {
        Vector3 pos = mNPC.GetPos();
        Vector3 delta = mDestPos - pos;
        float step = Speed * deltime * 0.001f;
        // Snapping when the step would overshoot ends the move exactly on the destination; a zero
        // speed, as from a zero distance, snaps and stands at once.
        if (delta.magnitude <= step || Speed <= 0)
        {
            mNPC.SetPos(mDestPos);
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }
        else
        {
            mNPC.SetPos(pos + delta.normalized * step);
        }
        return true;
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        mNPC.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
    }
}
