/// <summary>
/// Host is controlled (pulled, pet-controlled or sealed): no move or skill, until the server
/// clears the control bits, then it stands.
/// </summary>
public class UEHostStateControlled : UEHostState
{
    public UEHostStateControlled(UEHostFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_CONTROLLED;
    }

    /// <summary>
    /// Stays controlled while any one of the four states remains on the host, and switches to stand
    /// only when all are gone. It always returns true.
    /// </summary>
    public override bool Tick(uint deltime)
    {
        if (!mHostPlayer.DoHaveState((ulong)STATE_TYPE.STATE_PULLING)
            && !mHostPlayer.DoHaveState((ulong)STATE_TYPE.STATE_PETCONTROLLED)
            && !mHostPlayer.DoHaveState((ulong)STATE.STATE_ENTER_SEAL_BOTH)
            && !mHostPlayer.DoHaveState((ulong)STATE.STATE_ENTER_SEAL_SKILL))
        {
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }
        return true;
    }

    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        // Stops the move-layer action so movement animation does not continue in this state.
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
    }

    public override EVENT_RET OnEvent_Controlled()
    {
        // A further controlled event is accepted with no change.
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Move()
    {
        // Move, trace and auto-move requests are all refused with STATEINVALID while controlled.
        return EVENT_RET.STATEINVALID;
    }

    public override EVENT_RET OnEvent_Trace()
    {
        return EVENT_RET.STATEINVALID;
    }

    public override EVENT_RET OnEvent_AutoMove()
    {
        return EVENT_RET.STATEINVALID;
    }
}
