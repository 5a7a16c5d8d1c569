/*
 * Drives the local host player's behavior as a state machine layered on UEObjFSM. Each Tick first
 * rebuilds a one-tick movement intent in PushInfo from the joystick, an active trace toward an
 * instruction's target, or the auto-move agent's path. It then turns surface contact and that
 * intent into a move mode and fires jump or move events before the base machine ticks the current
 * state. Host states are created on demand, cached by id and reset on reuse, and DispatchEvent
 * routes each event id to the matching handler on the current state. StopAutoMove and
 * StopTraceMove end those modes and may run the pending AfterMoveInstr.
 */
using UnityEngine;

public class UEHostFSM : UEObjFSM
{
    /// <summary>
    /// Adds host-specific values to the base event parameter; the constructor installs one instance
    /// as Param, and GetEventParam casts it back.
    /// </summary>
    public class EventParamHP : UEObjFSM.EventParam
    {
        public byte cancel;
        public uint tid;
        public bool corpse;
        public bool stopSkill;
        public uint interruptSkill;
    }

    /// <summary>
    /// Holds one tick's movement intent, which TranslateMovePush clears and refills; ValidPush is
    /// what EstimateMoveEnv reads to choose the move mode.
    /// </summary>
    public class MovePushInfo
    {
        public bool ValidPush;
        public bool JoystickPush;
        public Vector3 PushDir;
        public float Speed;

        public MovePushInfo()
        {
            Reset();
        }

        public void Reset()
        {
            ValidPush = false;
            JoystickPush = false;
            PushDir = Vector3.zero;
            Speed = 0;
        }
    }

    /// <summary>
    /// Holds path-following progress for auto-move; the two counters gate the transport countdown
    /// when the route crosses into another instance.
    /// </summary>
    public class AutoMoveInfo
    {
        public bool Moving;
        public bool Reached;
        public int Path;
        public Vector3 DstPos;
        public float DistToDstH;
        public UECounter aniCnt;
        public UECounter timeCnt;

        public AutoMoveInfo()
        {
            timeCnt = new UECounter();
            aniCnt = new UECounter();
            Reset();
        }

        public void Reset()
        {
            ResetCnt();
            Moving = false;
            Reached = false;
            Path = 0;
            DstPos = Vector3.zero;
            DistToDstH = 0;
        }

        /// <summary>
        /// Both counters are left paused with a period of 2000, so a cross-instance wait starts
        /// from zero each time auto-move is reset.
        /// </summary>
        public void ResetCnt()
        {
            timeCnt.pause = true;
            timeCnt.period = 2000;
            timeCnt.Reset(false);
            aniCnt.pause = true;
            aniCnt.period = 2000;
            aniCnt.Reset(false);
        }
    }

    /// <summary>
    /// Tracing is read each tick by TranslateMovePush to steer toward AfterMoveInstr's target.
    /// </summary>
    public class TraceMoveInfo
    {
        public bool Tracing;
        public bool Reached;

        public TraceMoveInfo()
        {
            Reset();
        }

        public void Reset()
        {
            Tracing = false;
            Reached = false;
        }
    }

    public UEHostFSM(UEHostPlayer hp)
        : base(hp)
    {
        // Param is replaced with the host subtype so GetEventParam's cast succeeds; HostPlayer
        // must be assigned before SkillVisual, which receives it.
        Param = new EventParamHP();
        HostPlayer = hp;
        SkillVisual = new UESkillVisual(HostPlayer);
        PushInfo = new MovePushInfo();
        AutoMove = new AutoMoveInfo();
        TraceMove = new TraceMoveInfo();
    }

    public UEHostPlayer HostPlayer { get; private set; }
    public MovePushInfo PushInfo { get; private set; }
    public AutoMoveInfo AutoMove { get; private set; }
    public TraceMoveInfo TraceMove { get; private set; }
    public UEHostInstr AfterMoveInstr { get; set; }
    public UESkillVisual SkillVisual { get; set; }
    public uint CurCastSkill { get; set; }

    /// <summary>
    /// Reassigns the move mode every tick, starting from stand, and raises EVENT_HP_JUMP or
    /// EVENT_MOVE; a dead host keeps its current mode untouched.
    /// </summary>
    void EstimateMoveEnv()
    {
        if (GetCurStateAs_Dead() != null)
            return;

        UEHostPlayer.UEMoveInfo moveInfo = HostPlayer.MoveInfo;
        HostMoveCD moveCD = HostPlayer.MoveCD;

        moveInfo.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_STAND;

        // A position lock holds the host in stand mode until some push arrives, which releases the
        // lock; without a push the jump and move events are skipped as well.
        if (moveInfo.PosLock)
        {
            if (PushInfo.ValidPush)
                moveInfo.PosLock = false;
            else
                return;
        }

        bool onMoveEvent = false;
        // Being off a surface means falling, a surface the host cannot stay on means sliding, and
        // otherwise a valid push means walking.
        if (!moveCD.OnSurface)
        {
            if (moveInfo.MoveMode != UEPlayerDef.MOVE_MODE.MOVE_FALL)
            {
                moveInfo.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_FALL;
                onMoveEvent = true;
            }
        }
        else
        {
            if (!moveCD.CanStay)
            {
                if (moveInfo.MoveMode != UEPlayerDef.MOVE_MODE.MOVE_SLIDE)
                {
                    moveInfo.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_SLIDE;
                    onMoveEvent = true;
                }
            }
            else if (PushInfo.ValidPush)
            {
                moveInfo.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_MOVE;
                onMoveEvent = true;
            }
        }

        // A pending jump takes priority over the move event and ends the evaluation.
        if (moveInfo.TrigJump)
        {
            OnEvent(EVENT_ID.EVENT_HP_JUMP);
            return;
        }

        // EVENT_MOVE is raised only when no move state is current, so an ongoing move is not
        // re-entered every tick.
        if (onMoveEvent && GetCurStateAs_Move() == null)
        {
            //추락 or 슬라이드 - 이동상태 진입
            OnEvent(EVENT_ID.EVENT_MOVE);
        }
    }

    /// <summary>
    /// The order matters: the push must be built before EstimateMoveEnv reads ValidPush, and both
    /// run before the base tick so the current state sees this tick's mode; the wall effect is
    /// switched off whenever the host is not in the move state.
    /// </summary>
    public override void Tick(uint deltime)
    {
        TranslateMovePush(deltime);
        EstimateMoveEnv();
        base.Tick(deltime);
        if (SkillVisual != null)
            SkillVisual.Tick(deltime);
        if (GetCurStateAs_Move() == null)
            HostPlayer.PlayMeetWallEffect(false, UnityEngine.Vector3.zero, UnityEngine.Vector3.up);
    }

    public override EVENT_RET OnEvent(EVENT_ID evt)
    {
        EVENT_RET ret = base.OnEvent(evt);
        return ret;
    }

    public void OnPosReset(bool poslock = true)
    {
        HostPlayer.MoveInfo.PosLock = poslock;
    }

    /// <summary>
    /// Each GetCurStateAs_ accessor returns the current state only when its id matches, and null
    /// otherwise; the as cast also yields null if the object is of another type.
    /// </summary>
    public UEHostStateDead GetCurStateAs_Dead()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_DEAD)
            return curState as UEHostStateDead;
        return null;
    }

    public UEHostStateStand GetCurStateAs_Stand()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_STAND)
            return curState as UEHostStateStand;
        return null;
    }

    public UEHostStateMove GetCurStateAs_Move()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_MOVE)
            return curState as UEHostStateMove;
        return null;
    }

    public UEHostStateEnchant GetCurStateAs_Enchant()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_ENCHANT)
            return curState as UEHostStateEnchant;
        return null;
    }

    public UEHostStateSession GetCurStateAs_Session()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_SESSION)
            return curState as UEHostStateSession;
        return null;
    }

    public UEHostStateControlled GetCurStateAs_Controlled()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_CONTROLLED)
            return curState as UEHostStateControlled;
        return null;
    }

    public UEHostStatePathMove GetCurStateAs_PathMove()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_PATHMOVE)
            return curState as UEHostStatePathMove;
        return null;
    }

    public UEHoststateWeddingParade GetCurStateAs_WeddingParade()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_WEDDINGPARADE)
            return curState as UEHoststateWeddingParade;
        return null;
    }

    public UEHostStateFunritureInteraction GetCurStateAs_FunritureInteraction()
    {
        if (curState != null && curState.idState == STATE_ID.STATE_FURNITURE_INTERACTION)
            return curState as UEHostStateFunritureInteraction;
        return null;
    }

    /// <summary>
    /// A cached state is reset and reused, so each id has one instance per machine; an id not
    /// listed in the switch yields null and nothing is cached for it.
    /// </summary>
    protected override UEObjState CreateState(STATE_ID state)
    {
        UEObjState ret = null;
        cachedStateDic.TryGetValue(state, out ret);
        if (ret != null)
            ret.ResetState();
        else
        {
            switch (state)
            {
                case STATE_ID.STATE_STAND: ret = new UEHostStateStand(this); break;
                case STATE_ID.STATE_MOVE: ret = new UEHostStateMove(this); break;
                case STATE_ID.STATE_ENCHANT: ret = new UEHostStateEnchant(this); break;
                case STATE_ID.STATE_CONTROLLED: ret = new UEHostStateControlled(this); break;
                case STATE_ID.STATE_DEAD: ret = new UEHostStateDead(this); break;
                case STATE_ID.STATE_PATHMOVE: ret = new UEHostStatePathMove(this); break;
                case STATE_ID.STATE_HUGGED: ret = new UEHostStateHugged(this); break;
                case STATE_ID.STATE_WEDDINGPARADE: ret = new UEHoststateWeddingParade(this); break;
                case STATE_ID.STATE_FURNITURE_INTERACTION: ret = new UEHostStateFunritureInteraction(this); break;
                default: break;
            }
            if (ret != null)
                cachedStateDic.Add(state, ret);
        }
        return ret;
    }

    /// <summary>
    /// Without a current host state every event returns NORESPONSE; EVENT_HP_SERVICE is routed to
    /// the same handler as EVENT_HP_SERVMOVE.
    /// </summary>
    protected override EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        UEHostState curObjState = curState as UEHostState;
        if (curObjState == null)
            return EVENT_RET.NORESPONSE;

        EVENT_RET ret = EVENT_RET.NORESPONSE;
        switch (evt)
        {
            case EVENT_ID.EVENT_STAND: ret = curObjState.OnEvent_Stand(); break;
            case EVENT_ID.EVENT_DEAD: ret = curObjState.OnEvent_Dead(); break;
            case EVENT_ID.EVENT_REVIVE: ret = curObjState.OnEvent_Revive(); break;
            case EVENT_ID.EVENT_CONTROLLED: ret = curObjState.OnEvent_Controlled(); break;
            case EVENT_ID.EVENT_HUGGED: ret = curObjState.OnEvent_Hugged(); break;
            case EVENT_ID.EVENT_MOVE: ret = curObjState.OnEvent_Move(); break;
            case EVENT_ID.EVENT_PERFORM: ret = curObjState.OnEvent_Perform(); break;
            case EVENT_ID.EVENT_SKILLMOVE: ret = curObjState.OnEvent_SkillMove(); break;
            case EVENT_ID.EVENT_STARTSESSION: ret = curObjState.OnEvent_StartSession(); break;
            case EVENT_ID.EVENT_STOPSESSION: ret = curObjState.OnEvent_StopSession(); break;
            case EVENT_ID.EVENT_PATHMOVE: ret = curObjState.OnEvent_PathMove(); break;
            case EVENT_ID.EVENT_HP_CANCEL: ret = curObjState.OnEvent_Cancel(); break;
            case EVENT_ID.EVENT_HP_JUMP: ret = curObjState.OnEvent_Jump(); break;
            case EVENT_ID.EVENT_HP_TOUCHDOWN: ret = curObjState.OnEvent_TouchDown(); break;
            case EVENT_ID.EVENT_HP_TRACE: ret = curObjState.OnEvent_Trace(); break;
            case EVENT_ID.EVENT_HP_SERVMOVE: ret = curObjState.OnEvent_ServMove(); break;
            case EVENT_ID.EVENT_HP_LOOT: ret = curObjState.OnEvent_Loot(); break;
            case EVENT_ID.EVENT_HP_MINE: ret = curObjState.OnEvent_Mine(); break;
            case EVENT_ID.EVENT_HP_USE: ret = curObjState.OnEvent_Use(); break;
            case EVENT_ID.EVENT_HP_SERVICE: ret = curObjState.OnEvent_ServMove(); break;
            case EVENT_ID.EVENT_HP_RESETPOS: ret = curObjState.OnEvent_ResetHostPos(); break;
            case EVENT_ID.EVENT_HP_AUTOMOVE: ret = curObjState.OnEvent_AutoMove(); break;
            case EVENT_ID.EVENT_INTERRUPT_SKILL:
                ret = curObjState.OnEvent_InterruptSkill(); break;
            case EVENT_ID.EVENT_WEDDINGPARADE: ret = curObjState.OnEvent_Parade(); break;
            case EVENT_ID.EVENT_FURNITURE_INTERACTION: ret = curObjState.OnEvent_FrunitureInteraction(); break;
            default: break;
        }
        return ret;
    }

    /// <summary>
    /// Ends auto-move: clears the global host's mount-trace flag, runs the pending instruction if
    /// the move was not cancelled and its target is reachable, then resets local progress and the
    /// agent and hides the transport progress bar.
    /// </summary>
    public void StopAutoMove(bool cancelled)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
            hostPlayer.AutoMountTraceTask = false;

        UEHostInstr afterMoveInstr = AfterMoveInstr;
        if (!cancelled && afterMoveInstr != null && afterMoveInstr.CanTouchTarget(false))
        {
            afterMoveInstr.Excute();
            afterMoveInstr = null;
        }
        AutoMove.Reset();

        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
        if (autoMove != null)
            autoMove.Reset();

        UEProgressMan prog = UEGlobal.GetProgerssMan();
        if (prog != null)
            prog.Hide(UEProgressMan.DlgProgressType.Transport);
    }

    /// <summary>
    /// Ends tracing with the same rule for running the pending instruction, and clears TraceMove so
    /// TranslateMovePush stops steering.
    /// </summary>
    public void StopTraceMove(bool cancelled)
    {
        if (!cancelled && AfterMoveInstr != null && AfterMoveInstr.CanTouchTarget(false))
        {
            UEHostInstr afterMoveInstr = AfterMoveInstr;
            if (afterMoveInstr.CanTouchTarget(false))
            {
                afterMoveInstr.Excute();
                afterMoveInstr = null;
            }
        }

        // For a home trace, the target furniture's action operation has its event flag cleared
        // when the trace ends.
        if (AfterMoveInstr != null && AfterMoveInstr.instrType == UEHostInstr.INSTR_TYPE.INSTR_HOME_TRACE)
        {
            UEHomeFurnitureObjBase furnitureObj = UEGlobal.GetFurnitureMan().GetFurnitureObj((int)AfterMoveInstr.idTarget);
            if (furnitureObj != null)
            {
                if (furnitureObj.InteractOperate is UEInteractFurnitureActionOperate)
                {
                    furnitureObj.InteractOperate.isEventActive = false;
                }
            }
        }
        TraceMove.Reset();
    }

    /// <summary>
    /// Rebuilds PushInfo from scratch, so a push lasts one tick only. The joystick wins over
    /// tracing, and tracing wins over auto-move.
    /// </summary>
    void TranslateMovePush(uint deltime)
    {
        PushInfo.Reset();
        UEHostPlayer.UEMoveInfo moveInfo = HostPlayer.MoveInfo;
        UEProgressMan prog = UEGlobal.GetProgerssMan();

        if (moveInfo.JoystickDir != Vector2.zero)
        {
            UEGameCamCtrl camCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
            Transform camTrans = BelraVex.BelraVexRoot.UECamera.CameraMain.transform;
            if (camCtrl != null && camTrans != null)
            {
                // The joystick is mapped onto the camera's axes and flattened. For example,
                // JoystickDir (0,1) with camera forward (0,-0.5,0.866) gives y set to 0, then a
                // normalized push of (0,0,1).
                PushInfo.PushDir = camTrans.right * moveInfo.JoystickDir.x + camTrans.forward * moveInfo.JoystickDir.y;
                PushInfo.Speed = HostPlayer.GetMoveSpeed();
                PushInfo.PushDir.y = 0;
                PushInfo.PushDir.Normalize();
                PushInfo.ValidPush = true;
                PushInfo.JoystickPush = true;
            }
        }

        if (PushInfo.ValidPush == false)
        {
            if (TraceMove.Tracing)
            {
                // Tracing reads AfterMoveInstr.instrType here, so a trace expects an instruction
                // to be set.
                switch (AfterMoveInstr.instrType)
                {
                    case UEHostInstr.INSTR_TYPE.INSTR_LOOT:
                    case UEHostInstr.INSTR_TYPE.INSTR_PICK:
                    case UEHostInstr.INSTR_TYPE.INSTR_MINE:
                    case UEHostInstr.INSTR_TYPE.INSTR_TALK:
                    case UEHostInstr.INSTR_TYPE.INSTR_CASTSKILL:
                        long idTarget = (AfterMoveInstr != null) ? AfterMoveInstr.idTarget : 0;
                        UEObject targetObj = UEGlobal.GetObject(idTarget, 0, false);
                        // A missing or dead target ends the trace as cancelled, so the pending
                        // instruction is not run.
                        if (targetObj == null || targetObj.IsDead())
                        {
                            StopTraceMove(true);
                            return;
                        }
                        Vector3 targetPos = UEObjectUtil.GetObjPosAsSkillTarget(idTarget);
                        // An unresolvable target position also cancels the trace, and no push is
                        // produced this tick.
                        if (targetPos == UEGlobal.INVALID_POS)
                        {
                            StopTraceMove(true);
                        }
                        else
                        {
                            PushInfo.ValidPush = true;
                            PushInfo.JoystickPush = false;
                            PushInfo.PushDir = targetPos - HostPlayer.GetPos();
                            PushInfo.PushDir.y = 0;
                            PushInfo.PushDir.Normalize();
                            PushInfo.Speed = this.HostPlayer.GetMoveSpeed();
                        }
                        break;
                    // A home trace steers toward the position stored in the instruction rather
                    // than a live object.
                    case UEHostInstr.INSTR_TYPE.INSTR_HOME_TRACE:
                        if (AfterMoveInstr != null)
                        {
                            Vector3 targetSimPos = AfterMoveInstr.targetPos;
                            PushInfo.ValidPush = true;
                            PushInfo.JoystickPush = false;
                            PushInfo.PushDir = targetSimPos - HostPlayer.GetPos();
                            PushInfo.PushDir.y = 0;
                            PushInfo.PushDir.Normalize();
                            PushInfo.Speed = this.HostPlayer.GetMoveSpeed();
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (AutoMove.Moving)
            {
                UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
                if (autoMove == null)
                {
                    StopAutoMove(true);
                    return;
                }

                // The agent updates Path and DstPos through the refs; when it has no next point in
                // this map, auto-move stops as cancelled.
                if (autoMove.GetNextPosInCurrentMap(ref AutoMove.Path, ref AutoMove.DstPos))
                {
                    if (autoMove.isCrossInstance)
                    {
                        // Entering combat restarts the countdown: the animation counter is paused
                        // again, both counters are zeroed and the transport bar is hidden.
                        if (HostPlayer.Fighting)
                        {
                            AutoMove.aniCnt.pause = true;
                            AutoMove.aniCnt.Reset(false);
                            AutoMove.timeCnt.Reset(false);
                            if (prog != null)
                                prog.Hide(UEProgressMan.DlgProgressType.Transport);
                        }

                        // While the animation counter is paused, timeCnt accumulates elapsed time.
                        // Once it reports full, the transport bar is shown for aniCnt.period *
                        // 0.001, which is 2 for the default 2000.
                        if (AutoMove.aniCnt.pause)
                        {
                            if (AutoMove.timeCnt.IncCounter(deltime))
                            {
                                AutoMove.aniCnt.pause = false;
                                if (prog != null)
                                    prog.Show(UEProgressMan.DlgProgressType.Transport, 0, AutoMove.aniCnt.period * 0.001f, true, true);
                            }

                            float transRadius = 0;
                            // Inside the transport radius the bar is hidden and the animation
                            // counter is set to one short of its period, e.g. 1999 of 2000, so the
                            // request follows on a later tick.
                            if (autoMove.GetCurTransRadius(ref transRadius))
                            {
                                float distH = BelraVex.UEMathUtil.MagnitudeH(HostPlayer.GetPos() - AutoMove.DstPos);
                                if (distH <= transRadius)
                                {
                                    if (prog != null)
                                        prog.Hide(UEProgressMan.DlgProgressType.Transport);
                                    AutoMove.aniCnt.pause = false;
                                    AutoMove.aniCnt.counter = AutoMove.aniCnt.period - 1;
                                }
                            }
                        }
                        else if (!AutoMove.aniCnt.IsFull() && AutoMove.aniCnt.IncCounter(deltime))
                        {
                            int worldId = -1;
                            int posId = -1;
                            if (autoMove.GetTransDestInfo(ref worldId, ref posId))
                                UEC2SCmd.UEGSC2STransport(worldId, posId);
                        }
                    }

                    // Steering continues toward DstPos during the countdown, and the horizontal
                    // distance to it is recorded in DistToDstH.
                    PushInfo.ValidPush = true;
                    PushInfo.JoystickPush = false;
                    PushInfo.PushDir = AutoMove.DstPos - HostPlayer.GetPos();
                    PushInfo.PushDir.y = 0;
                    PushInfo.PushDir.Normalize();
                    PushInfo.Speed = this.HostPlayer.GetMoveSpeed();
                    AutoMove.DistToDstH = BelraVex.UEMathUtil.MagnitudeH(HostPlayer.GetPos() - AutoMove.DstPos);
                }
                else
                {
                    StopAutoMove(true);
                }
            }
        }
    }

    public bool IsMoveState()
    {
        return IsAllMoveBaseState((int)GetCurStateID());
    }

    /// <summary>
    /// Only the plain move state counts; path-move and other moving states return false.
    /// </summary>
    public bool IsAllMoveBaseState(int stateId)
    {
        return stateId == (int)STATE_ID.STATE_MOVE;
    }

    /// <summary>
    /// The cast relies on the constructor having set Param to an EventParamHP.
    /// </summary>
    public EventParamHP GetEventParam()
    {
        return (UEHostFSM.EventParamHP)Param;
    }

    /// <summary>
    /// The destination counts as reached only once the animation counter has filled during an
    /// active auto-move.
    /// </summary>
    public bool IsReachAutoMoveDest()
    {
        if (AutoMove.Moving && AutoMove.aniCnt.IsFull())
            return true;
        return false;
    }

    /// <summary>
    /// Plays the begin- or finish-fight action depending on PrepareFighting, then, in the stand
    /// state, restarts the idle motion so it matches the new fighting state.
    /// </summary>
    public void OnFighingStateChanged()
    {
        if (HostPlayer == null)
            return;

        if (HostPlayer.PrepareFighting)
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_BEGIN_FIGHT, false, false, 0, 1);
        else
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FINISH_FIGHT, false, false, 0, 1);

        var standState = GetCurStateAs_Stand();
        if (standState != null)
            HostPlayer.PlayStandAction(false, false); //대기모션재생
    }

    /// <summary>
    /// Only the stand state needs its idle motion restarted when dying changes.
    /// </summary>
    public void OnDyingStateChanged()
    {
        var standState = GetCurStateAs_Stand();
        if (standState != null && HostPlayer != null)
            HostPlayer.PlayStandAction(false, false); //대기모션재생
    }

    /// <summary>
    /// The float-over action plays only when floating has ended; starting to float plays nothing
    /// here beyond the stand refresh.
    /// </summary>
    public void OnFloatingStateChanged()
    {
        if (HostPlayer == null)
            return;

        if (!HostPlayer.IsFloating())
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_OVER, false, false, 0, 1);

        var standState = GetCurStateAs_Stand();
        if (standState != null)
            HostPlayer.PlayStandAction(false, false); //대기모션재생
    }
}
