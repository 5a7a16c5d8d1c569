/// <summary>
/// Host is dead: plays the death action (as a lying corpse when the corpse flag is set) and waits
/// for a revive, which stands it up again.
/// </summary>
public class UEHostStateDead : UEHostState
{
    public UEHostStateDead(UEHostFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_DEAD;
    }

    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        // Everything but the death layer stops, so a death already playing goes on.
        mHostPlayer.StopActionExceptDeath();
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.DEATH_LAYER);
        mHostFSM.GetEventParam().corpse = false;
    }

    public override EVENT_RET OnEvent_Dead()
    {
        PlayDeadAction();
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Move()
    {
        return EVENT_RET.STATEINVALID;
    }

    public override EVENT_RET OnEvent_Stand()
    {
        return EVENT_RET.STATEINVALID;
    }

    public override void OnModelLoaded()
    {
        base.OnModelLoaded();
        PlayDeadAction();
    }

    // A corpse starts at the end of the death action, lying down
    private void PlayDeadAction()
    {
        float percent = mHostFSM.GetEventParam().corpse ? 0.99f : 0f;
        mHostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_DIE, false, false, percent);
    }
}
