/// <summary>
/// One state of a UEObjFSM. The default event handlers change to the state the event names;
/// states override the events they treat themselves.
/// </summary>
public class UEObjState
{
    /// <summary>
    /// The base leaves the state id unknown; each subclass sets its own, as UENPCStateMove sets
    /// STATE_MOVE.
    /// </summary>
    public UEObjState(UEObjFSM fsm)
    {
        mObjFSM = fsm;
        idState = STATE_ID.STATE_UNKNOWN;
    }

    /// <summary>
    /// The default handlers compare this id to decide whether an event is a no-op or a change.
    /// </summary>
    public STATE_ID idState { get; set; }
    public UEObjFSM mObjFSM { get; private set; }

    /// <summary>
    /// Every state change goes through the owning FSM, and its result is handed back to the caller.
    /// </summary>
    public EVENT_RET ChangeCurState(STATE_ID state, EVENT_ID evt)
    {
        return mObjFSM.ChangeCurState(state, evt);
    }

    public EVENT_RET ChangeToStand(EVENT_ID evt)
    {
        return ChangeCurState(STATE_ID.STATE_STAND, evt);
    }

    //------------------------------------ life
    public virtual void ResetState()
    {
    }

    // Called on the new state before it becomes current
    public virtual void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
    }

    // Called on the current state before it is left
    public virtual void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
    }

    public virtual void OnModelLoaded()
    {
    }

    /// <summary>
    /// The base tick does nothing and returns true.
    /// </summary>
    public virtual bool Tick(uint deltime)
    {
        return true;
    }

    //------------------------------------ events
    public EVENT_RET OnEvent_Null()
    {
        return EVENT_RET.NORESPONSE;
    }

    /// <summary>
    /// Stand while already standing counts as PROCESSED, whereas the other events return
    /// STATEINVALID when the object is already in their state.
    /// </summary>
    public virtual EVENT_RET OnEvent_Stand()
    {
        if (idState == STATE_ID.STATE_STAND)
        {
            return EVENT_RET.PROCESSED;
        }
        return ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    /// <summary>
    /// A state that overrides this, as UENPCStateMove does, treats a move event itself instead of
    /// changing to STATE_MOVE.
    /// </summary>
    public virtual EVENT_RET OnEvent_Move()
    {
        if (idState == STATE_ID.STATE_MOVE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
    }

    /// <summary>
    /// Any state but dead can change to dead; dead has no other guard.
    /// </summary>
    public virtual EVENT_RET OnEvent_Dead()
    {
        if (idState == STATE_ID.STATE_DEAD)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
    }

    // A revived object stands up
    public EVENT_RET OnEvent_Revive()
    {
        // Only a dead object can be revived; every other state refuses.
        if (idState != STATE_ID.STATE_DEAD)
        {
            return EVENT_RET.STATEINVALID;
        }
        // The revive flag is set only while the change to stand runs, so only that change sees it
        // and later stand changes do not.
        mObjFSM.Param.Stand.revive = true;
        EVENT_RET ret = ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        mObjFSM.Param.Stand.revive = false;
        return ret;
    }

    public virtual EVENT_RET OnEvent_Controlled()
    {
        // Dead objects refuse control; the same dead-or-same-state guard holds for hugged,
        // session, path move, wedding parade and furniture interaction.
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_CONTROLLED)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_CONTROLLED, EVENT_ID.EVENT_CONTROLLED);
    }

    public EVENT_RET OnEvent_Hugged()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_HUGGED)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_HUGGED, EVENT_ID.EVENT_HUGGED);
    }

    /// <summary>
    /// Perform, SkillMove and InterruptSkill never change state in the base; only InterruptSkill is
    /// virtual, so the others cannot be overridden.
    /// </summary>
    public EVENT_RET OnEvent_Perform()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_SkillMove()
    {
        return EVENT_RET.NORESPONSE;
    }

    public EVENT_RET OnEvent_StartSession()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_SESSION)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_SESSION, EVENT_ID.EVENT_STARTSESSION);
    }

    public EVENT_RET OnEvent_StopSession()
    {
        // A session can only be stopped from the session state, and stopping it returns the object
        // to stand.
        if (idState != STATE_ID.STATE_SESSION)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeToStand(EVENT_ID.EVENT_STAND);
    }

    public virtual EVENT_RET OnEvent_PathMove()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_PATHMOVE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_PATHMOVE, EVENT_ID.EVENT_PATHMOVE);
    }

    public virtual EVENT_RET OnEvent_InterruptSkill()
    {
        return EVENT_RET.NORESPONSE;
    }

    public virtual EVENT_RET OnEvent_WeddingParade()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_WEDDINGPARADE, EVENT_ID.EVENT_WEDDINGPARADE);
    }

    public virtual EVENT_RET OnEvent_FrunitureInteraction()
    {
        if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_FURNITURE_INTERACTION)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_FURNITURE_INTERACTION, EVENT_ID.EVENT_FURNITURE_INTERACTION);
    }
}
