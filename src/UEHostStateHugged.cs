/// <summary>
/// Host is carried by a hugging buddy: the buddy moves it, and the host stands again once the
/// binding is gone.
/// </summary>
public class UEHostStateHugged : UEHostState
{
    public UEHostStateHugged(UEHostFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_HUGGED;
    }

    public override bool Tick(uint deltime)
    {
        if (mHostPlayer.BindMode != UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }
        return true;
    }

    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
    }

    public override EVENT_RET OnEvent_Move()
    {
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
