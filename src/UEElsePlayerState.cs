/*
 * Runs the client-side state machine for another (remote) player. UEElsePlayerFSM keeps one
 * current state and creates states on demand by id in CreateState. Each created instance is cached
 * in cachedStateDic and reset when it is reused. DispatchEvent routes each EVENT_ID to the
 * matching OnEvent_ handler of the current UEElsePlayerState. The FSM also owns a UESkillVisual,
 * which it ticks after its own base tick and which states stop on interrupt or death. The
 * fighting, dying and floating notifications replay the stand action only while the current state
 * is stand.
 */
using UnityEngine;
using BelraVex;
using UEPlayerDef;

//---------------------------------------
/// <summary>
/// 客户端控制玩家
/// </summary>
public class UEElsePlayerState : UEObjState
{
    protected UEElsePlayerFSM mElseFSM;
    protected UEElsePlayer mElsePlayer;
    //------------------------------------
    public UEElsePlayerState(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        // Cached from the FSM so every derived state can reach the owner player without casting;
        // fsm.ElsePlayer must already be set when a state is constructed.
        mElseFSM = fsm;
        mElsePlayer = fsm.ElsePlayer;
    }

    //------------------------------------
    // 事件处理
    //------------------------------------
    public override EVENT_RET OnEvent_Move()
    {
        // States that don't override this turn a move event into a switch to STATE_MOVE; a move or
        // path-move state answers STATEINVALID here instead of being re-entered.
        if (idState == STATE_ID.STATE_MOVE ||
                idState == STATE_ID.STATE_PATHMOVE)
        {
            return EVENT_RET.STATEINVALID;
        }

        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
    }

    //
    //  打断技能
    public override EVENT_RET OnEvent_InterruptSkill()
    {
        // Only stops the skill visual and always reports PROCESSED, even with no visual; no state
        // change happens here, and the enchant state adds the switch to stand itself.
        if (mElseFSM.skillVisual != null)
        {
            UELogMan.LogError("interrupt else skill!");
            mElseFSM.skillVisual.StopSkill(true);
        }

        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Dead()
    {
        // The skill visual is stopped before the base death handling runs.
        if (mElseFSM.skillVisual != null)
        {
            mElseFSM.skillVisual.StopSkillVisualForDead();
        }        
        
        return base.OnEvent_Dead();        
    }
    
    //------------------------------------
    //  事件
    //------------------------------------
    //
    //  模型加载
    //
    public override void OnModelLoaded()
    {
        base.OnModelLoaded();

        // After the model finishes loading, the stand action is replayed, passing whether the
        // player was born in sight.
        mElsePlayer.PlayStandAction(mElsePlayer.BornInSight);
    }
}

/// <summary>
/// 客户端玩家FSM
/// </summary>
public class UEElsePlayerFSM : UEObjFSM
{
    /// <summary>
    /// Shared by all states through mElseFSM; it is ticked by the FSM each frame.
    /// </summary>
    public UESkillVisual skillVisual;
    //------------------------------------
    public UEElsePlayerFSM(UEElsePlayer n) : base(n)
    {
        // ElsePlayer is assigned before the first ChangeCurState because the state constructors
        // read fsm.ElsePlayer; skillVisual is created afterwards, so it is still null while the
        // initial stand state is entered.
        ElsePlayer = n;
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        skillVisual = new UESkillVisual(this.ElsePlayer);
    }

    //------------------------------------
    // 持有属性
    //------------------------------------
    // owner player
    public UEElsePlayer ElsePlayer { get; set; }
    
    public Vector3 lastMoveDir { get; set; }

    public override void Tick(uint deltime)
    {
        // The skill visual gets the same delta right after the base tick.
        base.Tick(deltime);

        if (skillVisual != null)
        {
            skillVisual.Tick(deltime);
        }
    }

    //------------------------------------
    // 便捷函数
    //------------------------------------
    public UEElsePlayerStateStand GetCurStateAs_Stand()
    {
        // The id is checked before the cast; the result is null when there is no current state,
        // the id differs, or the instance is not of the requested class.
        if (curState != null && curState.idState == STATE_ID.STATE_STAND)
        {
            return curState as UEElsePlayerStateStand;
        }
        return null;
    }

    public UEElsePlayerStateMove GetCurStateAs_Move()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_MOVE)
        {
            return curState as UEElsePlayerStateMove;
        }
        return null;
    }

    public UEElsePlayerStateControlled GetCurStateAs_Controlled()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_CONTROLLED)
        {
            return curState as UEElsePlayerStateControlled;
        }
        return null;
    }

    public UEElsePlayerStateWeddingParade GetCurStateAs_WeddingParade()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            return curState as UEElsePlayerStateWeddingParade;
        }
        return null;
    }

    public UEElsePlayerStateFunritureInteraction GetCurStateAs_FunritureInteraction()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_FURNITURE_INTERACTION)
        {
            return curState as UEElsePlayerStateFunritureInteraction;
        }
        return null;
    }

    //------------------------------------
    /// <summary>
    ///  战斗状态变化
    ///  戒严状态下的动作播放
    /// </summary>
    public void OnFighingStateChanged()
    {
        if (ElsePlayer == null)
        {
            return;
        }

        // Only leaving combat plays the finish-fight action; in both directions a standing player
        // gets its stand action re-chosen below.
        if (!ElsePlayer.Fighting)
        {
            ElsePlayer.PlayAction(PLAYER_ACTION.ACT_FINISH_FIGHT);
        }

        // 顺便去切一下动作
        UEElsePlayerStateStand stand = GetCurStateAs_Stand();
        if (stand != null)
        {
            ElsePlayer.PlayStandAction();
        }
    }

    /// <summary>
    ///  濒死状态变化
    ///  播放动作
    /// </summary>
    public void OnDyingStateChanged()
    {
        // 顺便去切一下动作
        UEElsePlayerStateStand stand = GetCurStateAs_Stand();
        // Replays the stand action only while standing, so dying or reviving changes the idle pose
        // without breaking other states.
        if (stand != null && ElsePlayer != null)
        {
            ElsePlayer.PlayStandAction();
        }
    }

    /// <summary>
    /// 漂浮状态变化
    /// </summary>
    public void OnFloatingStateChanged()
    {
        if (ElsePlayer == null)
        {
            return;
        }

        // The float-over action plays only when floating has ended; the stand action is then
        // re-picked as for fighting.
        if (!ElsePlayer.IsFloating())
        {
            ElsePlayer.PlayAction(PLAYER_ACTION.ACT_FLOAT_OVER);
        }

        // 顺便去切一下动作
        UEElsePlayerStateStand stand = GetCurStateAs_Stand();
        if (stand != null)
        {
            ElsePlayer.PlayStandAction();
        }
    }

    //------------------------------------
    // 内部函数
    //------------------------------------
    //
    protected override UEObjState CreateState(STATE_ID state)
    {
        UEObjState retObjState = null;

        // A cached instance is reused for every later request of the same id, so per-entry data
        // must be cleared in ResetState.
        cachedStateDic.TryGetValue(state, out retObjState);

        if (retObjState != null)
        {
            retObjState.ResetState();
        }
        else
        {
            // Unknown ids fall to default and produce null, which callers receive as the created
            // state.
            switch (state)
            {
                case STATE_ID.STATE_STAND:
                    {
                        retObjState = new UEElsePlayerStateStand(this);
                    }
                    break;
                case STATE_ID.STATE_MOVE:
                    {
                        retObjState = new UEElsePlayerStateMove(this);
                    }
                    break;
                case STATE_ID.STATE_DEAD:
                    {
                        retObjState = new UEElsePlayerStateDead(this);
                    }
                    break;
                case STATE_ID.STATE_ENCHANT:
                    {
                        retObjState = new UEElsePlayerStateEnchant(this);
                    }
                    break;
                case STATE_ID.STATE_CONTROLLED:
                    {
                        retObjState = new UEElsePlayerStateControlled(this);
                    }
                    break;
                case STATE_ID.STATE_WEDDINGPARADE:
                    {
                        retObjState = new UEElsePlayerStateWeddingParade(this);
                    }
                    break;
                case STATE_ID.STATE_FURNITURE_INTERACTION:
                    retObjState = new UEElsePlayerStateFunritureInteraction(this);
                    break;
                default:
                    {
                    }
                    break;
            }

            // Reached only when the lookup found nothing or found a null entry. A null entry
            // cached for an unknown id is overwritten on a later request for that id.
            this.cachedStateDic[state] = retObjState;
        }

        return retObjState;
    }

    //
    //
    //
    protected override EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        // Answers NORESPONSE when there is no current state or it is not an else-player state.
        UEElsePlayerState curElseState = curState as UEElsePlayerState;
        if (curElseState == null)
        {
            return EVENT_RET.NORESPONSE;
        }

        EVENT_RET evtRet = EVENT_RET.NORESPONSE;
        // Each known event maps to one handler on the current state; any other id returns
        // EVENTINVALID without touching the state.
        switch (evt)
        {
            case EVENT_ID.EVENT_NULL:
                evtRet = curElseState.OnEvent_Null();
                break;

            case EVENT_ID.EVENT_STAND:
                evtRet = curElseState.OnEvent_Stand();
                break;

            case EVENT_ID.EVENT_DEAD:
                evtRet = curElseState.OnEvent_Dead();
                break;

            case EVENT_ID.EVENT_REVIVE:
                evtRet = curElseState.OnEvent_Revive();
                break;

            case EVENT_ID.EVENT_CONTROLLED:
                evtRet = curElseState.OnEvent_Controlled();
                break;

            case EVENT_ID.EVENT_HUGGED:
                evtRet = curElseState.OnEvent_Hugged();
                break;

            case EVENT_ID.EVENT_MOVE:
                evtRet = curElseState.OnEvent_Move();
                break;

            //------------------------------
            //NetInput
            case EVENT_ID.EVENT_PERFORM:
                evtRet = curElseState.OnEvent_Perform();
                break;

            case EVENT_ID.EVENT_SKILLMOVE:
                evtRet = curElseState.OnEvent_SkillMove();
                break;

            case EVENT_ID.EVENT_STARTSESSION:
                evtRet = curElseState.OnEvent_StartSession();
                break;

            case EVENT_ID.EVENT_STOPSESSION:
                evtRet = curElseState.OnEvent_StopSession();
                break;

            case EVENT_ID.EVENT_PATHMOVE:
                evtRet = curElseState.OnEvent_PathMove();
                break;

            case EVENT_ID.EVENT_INTERRUPT_SKILL:
                evtRet = curElseState.OnEvent_InterruptSkill();
                break;

            case EVENT_ID.EVENT_WEDDINGPARADE:
                evtRet = curElseState.OnEvent_WeddingParade();
                break;

            case  EVENT_ID.EVENT_FURNITURE_INTERACTION:
                evtRet = curElseState.OnEvent_FrunitureInteraction();
                break;
                
            default:
                evtRet = EVENT_RET.EVENTINVALID;
                break;
        }

        return evtRet;
    }
}
