/// <summary>
/// NPC state machine: stand, move and dead, with the default UEObjState event handling.
/// </summary>
public class UENPCFSM : UEObjFSM
{
    public UENPCFSM(UENPC npc)
        : base(npc)
    {
        // NPC is the reference the state handlers cast mObjFSM to when they play actions.
        NPC = npc;
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    public UENPC NPC { get; private set; }

    public UENPCStateMove GetCurStateAs_Move()
    {
        // Null when the NPC is not moving or the move state is some other type.
        if (curState != null && curState.idState == STATE_ID.STATE_MOVE)
            return curState as UENPCStateMove;
        return null;
    }

    protected override UEObjState CreateState(STATE_ID state)
    {
        // States from the base class take precedence. Only when the base gives none is an NPC
        // state created, and the new one is stored in cachedStateDic.
        UEObjState ret = base.CreateState(state);
        if (ret == null)
        {
            switch (state)
            {
                case STATE_ID.STATE_STAND: ret = new UENPCStateStand(this); break;
                case STATE_ID.STATE_MOVE: ret = new UENPCStateMove(this); break;
                case STATE_ID.STATE_DEAD: ret = new UENPCStateDead(this); break;
                // Other state ids give null and nothing is cached.
                default: return null;
            }
            cachedStateDic[state] = ret;
        }
        return ret;
    }

    protected override EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        // With no current state every event gets NORESPONSE; events not listed below return
        // EVENTINVALID without reaching the state.
        if (curState == null)
            return EVENT_RET.NORESPONSE;
        switch (evt)
        {
            case EVENT_ID.EVENT_NULL: return curState.OnEvent_Null();
            case EVENT_ID.EVENT_STAND: return curState.OnEvent_Stand();
            case EVENT_ID.EVENT_MOVE: return curState.OnEvent_Move();
            case EVENT_ID.EVENT_DEAD: return curState.OnEvent_Dead();
            case EVENT_ID.EVENT_REVIVE: return curState.OnEvent_Revive();
            case EVENT_ID.EVENT_INTERRUPT_SKILL: return curState.OnEvent_InterruptSkill();
            default: return EVENT_RET.EVENTINVALID;
        }
    }
}

// NPC stands and plays its stand action
public class UENPCStateStand : UEObjState
{
    public UENPCStateStand(UENPCFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_STAND;
    }

    public override EVENT_RET OnEvent_Stand()
    {
        ((UENPCFSM)mObjFSM).NPC.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false);
        return EVENT_RET.PROCESSED;
    }

    public override void OnModelLoaded()
    {
        // Plays the stand action once the model loads, because PlayAction returned early while the
        // actor was still loading.
        OnEvent_Stand();
    }
}

// NPC is dead and plays its death action
public class UENPCStateDead : UEObjState
{
    public UENPCStateDead(UENPCFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_DEAD;
    }

    public override EVENT_RET OnEvent_Dead()
    {
        ((UENPCFSM)mObjFSM).NPC.PlayAction(UENPCDef.NPC_ACTION.ACT_DIE, false);
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Move()
    {
        // A dead NPC refuses move events, answering STATEINVALID.
        return EVENT_RET.STATEINVALID;
    }
}
