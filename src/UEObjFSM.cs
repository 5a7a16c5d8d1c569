using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine of a world object. Events go to the current state (DispatchEvent); a state that
/// changes to another one hands the same event to the new state, which starts from it.
/// </summary>
public class UEObjFSM
{
    // Event payloads, filled by the sender before OnEvent
    public class EventParam
    {
        public class StandParam
        {
            public bool revive;
        }

        public class PathmoveParam
        {
            public uint tidConf;
            public int idxChk;
        }

        public class ServMoveParam
        {
            public Vector3 DestPos;
            public Vector3 DestDir;
            public uint TimeCnt;
            public float MoveSpeed;
        }

        public StandParam Stand = new StandParam();
        public PathmoveParam Pathmove = new PathmoveParam();
        public ServMoveParam ServMove = new ServMoveParam();
        public EventParamPerform Perform = new EventParamPerform();
    }

    public UEObjFSM(UEObject owner)
    {
        Owner = owner;
        Param = new EventParam();
        cachedStateDic = new Dictionary<STATE_ID, UEObjState>();
    }

    public UEObject Owner { get; private set; }
    public EventParam Param { get; set; }
    public UEObjState curState { get; private set; }
    public Dictionary<STATE_ID, UEObjState> cachedStateDic { get; private set; }

    public STATE_ID GetCurStateID()
    {
        return curState != null ? curState.idState : STATE_ID.STATE_UNKNOWN;
    }

    public virtual EVENT_RET OnEvent(EVENT_ID evt)
    {
        return DispatchEvent(evt);
    }

    // Leaves the current state for state, then hands evt to the new state
    public EVENT_RET ChangeCurState(STATE_ID state, EVENT_ID evt)
    {
        UEObjState next = CreateState(state);
        if (next == null)
        {
            return EVENT_RET.STATEINVALID;
        }

        UEObjState pre = curState;
        if (pre != null)
        {
            pre.BeforeLeaveState(state, evt);
        }
        next.BeforeChangeFromState(pre, evt);
        curState = next;

        DispatchEvent(evt);
        return EVENT_RET.PROCESSED;
    }

    // Back to stand; force also restarts a stand state
    public void ResetState(bool force)
    {
        if (force || curState == null || curState.idState != STATE_ID.STATE_STAND)
        {
            ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        }
    }

    public void OnModelLoaded()
    {
        if (curState != null)
        {
            curState.OnModelLoaded();
        }
    }

    public virtual void Tick(uint deltime)
    {
        if (curState != null)
        {
            curState.Tick(deltime);
        }
    }

    protected virtual UEObjState CreateState(STATE_ID state)
    {
        UEObjState ret = null;
        cachedStateDic.TryGetValue(state, out ret);
        if (ret != null)
        {
            ret.ResetState();
        }
        return ret;
    }

    protected virtual EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        return EVENT_RET.NORESPONSE;
    }
}
