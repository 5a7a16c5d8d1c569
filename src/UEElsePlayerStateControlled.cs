/// <summary>
/// 受控状态
/// </summary>
public class UEElsePlayerStateControlled : UEElsePlayerState
{
    public UEElsePlayerStateControlled(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_CONTROLLED;
    }

    //
    //
    //
    public override bool Tick(uint deltime)
    {
        // Stays controlled only while the player still has the pulling or the pet-controlled
        // state; once both are gone, the next tick switches to stand.
        if (!mElsePlayer.DoHaveState((ulong)STATE_TYPE.STATE_PULLING)
            && !mElsePlayer.DoHaveState((ulong)STATE_TYPE.STATE_PETCONTROLLED))
        {
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }

        return true;
    }

    //------------------------------------
    //事件响应
    //------------------------------------
    public override EVENT_RET OnEvent_Controlled()
    {
        // Repeated controlled events are absorbed without leaving or re-entering the state.
        return EVENT_RET.PROCESSED;
    }
}
