/// <summary>
/// A state of the host player's FSM. Adds the host-only events to UEObjState; by default a host
/// trace or automatic route starts the move state and the other host events are not answered.
/// </summary>
public class UEHostState : UEObjState
{
    public UEHostState(UEHostFSM fsm)
        : base(fsm)
    {
        mHostFSM = fsm;
        mHostPlayer = fsm.HostPlayer;
    }

    public UEHostFSM mHostFSM { get; private set; }
    public UEHostPlayer mHostPlayer { get; private set; }

    public EVENT_RET OnEvent_Cancel()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_Jump()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_TouchDown()
    {
        return EVENT_RET.NORESPONSE;
    }

    public virtual EVENT_RET OnEvent_Trace()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_MOVE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_TRACE);
    }

    public virtual EVENT_RET OnEvent_AutoMove()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_MOVE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_AUTOMOVE);
    }

    public EVENT_RET OnEvent_ServMove()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_Loot()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_Mine()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_Use()
    {
        return EVENT_RET.NORESPONSE;
    }

    // A reset position puts a living host back to stand
    public EVENT_RET OnEvent_ResetHostPos()
    {
        if (idState == STATE_ID.STATE_DEAD)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeToStand(EVENT_ID.EVENT_STAND);
    }

    public virtual EVENT_RET OnEvent_Parade()
    {
        return OnEvent_WeddingParade();
    }
}
