/*
 * Drives the host player while it is in the move state. Each Tick picks a handler (walk, fall or
 * slide) from MoveInfo.MoveMode, and switches to stand when the mode is stand or when a handler
 * has raised mToStop. The handlers move the player through MoveCtrl.GroundMove, write the position
 * back and send a move stamp. Walking also advances auto-move path indices and watches trace moves
 * for getting stuck, re-requesting a path when the player has barely moved. Trace and auto-move
 * events choose which of the FSM's two movement helpers is active, and leaving the state stops or
 * trims them.
 */
using UnityEngine;

public class UEHostStateMove : UEHostState
{
    public UEHostStateMove( UEHostFSM fsm ) : base( fsm )
    {
        idState = STATE_ID.STATE_MOVE;
        // ResetState runs in the constructor, so the counters and mLastMoveMode exist before the
        // first Tick.
        ResetState();
    }

    public override void ResetState()
    {
        base.ResetState();

        mStandJump = false;
        mMeetSlope = false;
        mToStop = false;
        mRequestMount = false;

        mHostPlayer.MoveCtrl.LastSevPos = mHostPlayer.GetPos();

        mLastMoveMode = UEPlayerDef.MOVE_MODE.MOVE_STAND;

        // mCounter (period 3000) gates the auto-mount check in Tick, and stack_Counter paces the
        // stuck test in Tick_Walk. Both are rebuilt on every reset, so their progress starts over.
        mCounter = new UECounter();
        mCounter.period = 3000;
        mCounter.Reset(false);

        stack_Counter = new UECounter();
        stack_Counter.period = STACKkPERIOD;
        stack_Counter.Reset(false);
    }

    public void PrepareTransmit()
    {
        mBeforeTransCnt = 2000;
    }

    public void AfterTransmit( int cnt )
    {
        mBeforeTransCnt = 0;
        mAfterTransCnt  = cnt;
    }

    public override EVENT_RET OnEvent_Stand()
    {
        bool revive = mObjFSM.Param.Stand.revive;

        if( mHostPlayer != null )
        {
            mHostPlayer.PlayStandAction( false, revive );
        }

        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Trace()
    {
        // A trace needs a pending instruction to carry out on arrival; without one, the host
        // returns to stand.
        if( mHostFSM.AfterMoveInstr == null )
        {
            ChangeToStand();
            return EVENT_RET.PROCESSED;
        }

        // Takes the current position as the stuck-test baseline, so the new trace gets a full
        // period before it is judged.
        ResetStack(mHostPlayer.GetPos());

        //取消auto
        mHostFSM.StopAutoMove( true );

        //开启trace
        mHostFSM.TraceMove.Reset();
        mHostFSM.TraceMove.Tracing = true;

        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_AutoMove()
    {
        // Detaching the instruction before Excute means it runs once. Unless Excute stores a new
        // one, the check below then sends the host to stand.
        if( mHostFSM.AfterMoveInstr != null )
            if( mHostFSM.AfterMoveInstr.CanTouchTarget( true ) )
            {
                UEHostInstr ins = mHostFSM.AfterMoveInstr;
                mHostFSM.AfterMoveInstr = null;

                if( ins != null )
                {
                    ins.Excute();
                    ins = null;
                }
            }

        if( mHostFSM.AfterMoveInstr == null )
        {
            ChangeToStand();
            return EVENT_RET.PROCESSED;
        }

        //停止trace
        mHostFSM.StopTraceMove( true );

        //激活autoMove
        mHostFSM.AutoMove.Reset();
        mHostFSM.AutoMove.Moving = true;

        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();

        // With no auto-move agent, the move just started is stopped again; on a cross-instance
        // route its timer is unpaused instead.
        if( agent == null )
        {
            mHostFSM.StopAutoMove( true );
        }else if(agent.isCrossInstance) {

            mHostFSM.AutoMove.timeCnt.pause = false;
        }

        return EVENT_RET.PROCESSED;
    }

    void FinishMove( bool lockpos )
    {
        mLastMoveMode = UEPlayerDef.MOVE_MODE.MOVE_STAND;
    }

    // return true : mode改变
    bool OnTickMove( UEPlayerDef.MOVE_MODE mode )
    {
        // Returns true only on the tick the mode differs from the last one seen, and entering fall
        // resets the move CD info. Tick uses this result so that a pending mToStop is not acted on
        // in a tick that changes mode.
        if( mode == mLastMoveMode )
        {
            return false;
        }

        HostMoveCD moveCD = mHostPlayer.MoveCD;

        if( mode == UEPlayerDef.MOVE_MODE.MOVE_FALL )
        {
            moveCD.ResetCDInfo();
        } else if( mode == UEPlayerDef.MOVE_MODE.MOVE_SLIDE )
        {
        }

        mLastMoveMode = mode;

        return true;
    }

    public override bool Tick( uint deltime )
    {
        if( !base.Tick( deltime ) )
        {
            return false;
        }

        UEWorld world = UEGlobal.GetCurWorld();

        if( world == null )
        {
           
            return false;
        }


        // While a skill is moving the player, this state leaves the position alone.
        if( mHostFSM.SkillVisual.IsMoving() )
        {
            return true;
        }

        // Joystick input overrides both automatic movement helpers.
        if( mHostFSM.PushInfo.JoystickPush )
        {
            mHostFSM.StopAutoMove( true );
            mHostFSM.StopTraceMove( true );
        }

        // Until mCounter fills, only time is added to it. Once it is full, the ride request is
        // tried, and mRequestMount limits it to one request per reset.
        if( !mCounter.IsFull() )
        {
            mCounter.IncCounter( UEGlobal.GetTickTime() );
        }else
        if( mHostPlayer.MountID == 0 && !mRequestMount && !mHostPlayer.Fighting && !mHostPlayer.PrepareFighting && mHostPlayer.AutoMountTraceTask
            && world.InstInfo != null && world.InstInfo.ForbidRide == false)
        {
            UEHostMount mountMan = UEGlobal.GetHostMount();

            if( mountMan != null && mountMan.ActiveMount > 0 )
            {
                if( mountMan.CanCurMountBeCalled( (int)mountMan.ActiveMount ) ||
                    mountMan.BeInTimeLimitActiveState( (int)mountMan.ActiveMount ) )
                {
                    mountMan.RequestMount( (int)MountAction.RIDE_ON, (int)mountMan.ActiveMount );
                    mRequestMount = true;
                }
            }
        }

        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;

        bool isModeChange = OnTickMove( moveInfo.MoveMode );

        // Stand mode ends the move at once. An mToStop set by a handler on an earlier tick is
        // honoured only when the mode has not just changed, so a fresh fall or slide still gets
        // its handler run.
        if( moveInfo.MoveMode == UEPlayerDef.MOVE_MODE.MOVE_STAND || ( !isModeChange && mToStop ) )
        {
            // A final stamp with the current position and facing is sent before the clip velocity
            // is zeroed and the state switches.
            mHostPlayer.MoveCtrl.UpdateMoveStamp( mHostPlayer.GetPos(), mHostPlayer.GetDir(), false, true, false , BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE );

            HostMoveCD moveCD = mHostPlayer.MoveCD;
            moveCD.ClipVel = Vector3.zero;

            ChangeToStand();

            return true;
        }

        if( moveInfo.MoveMode == UEPlayerDef.MOVE_MODE.MOVE_FALL )
        {
            Tick_Fall( deltime );
        }else if( moveInfo.MoveMode == UEPlayerDef.MOVE_MODE.MOVE_SLIDE )
        {
            Tick_Slide( deltime );
        }else if( moveInfo.MoveMode == UEPlayerDef.MOVE_MODE.MOVE_MOVE )
        {
            Tick_Walk( deltime );
        }

        return true;
    }

    void TickAutoMove( uint deltime )
    {
    }

    void TickTraceMove( uint delTime )
    {
        
    }

    void Tick_Walk( uint deltime )
    {
        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;
        UEHostMove moveCtrl = mHostPlayer.MoveCtrl;

        float moveSpeed = mHostPlayer.GetMoveSpeed();

        if( moveInfo.TrigJump )
        {
            // A jump triggered with no valid push counts as a standing jump.
            mStandJump = !mHostFSM.PushInfo.ValidPush;
        }

        UEHostFSM.MovePushInfo pushInfo = mHostFSM.PushInfo;
        // Losing the push does not stop the move here; mToStop makes a later Tick switch to stand.
        if( !pushInfo.ValidPush )
        {
            mToStop = true;
            return;
        }


        // At the auto-move destination, only the move-layer animation stops, and the position is
        // not advanced this tick.
        if( mHostFSM.IsReachAutoMoveDest() )
        {
            mHostPlayer.StopLayerAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );
            return;
        }

        Vector3 oldPos = mHostPlayer.GetPos();

        Vector3 newPos = moveCtrl.GroundMove( pushInfo.PushDir, pushInfo.Speed, deltime, 0.0f );

        mHostPlayer.SetPos( newPos );

        if( !mHostPlayer.LockingFace )
        {
            mHostPlayer.SetDestDir( pushInfo.PushDir );
        }

        {
            moveCtrl.UpdateMoveStamp( newPos, pushInfo.PushDir, pushInfo.JoystickPush, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE);
        }

        mHostPlayer.PlayMoveAction( pushInfo.PushDir, UEPlayerUtil.GetMoveActPlaySpeed(pushInfo.Speed, mHostPlayer.PrepareFighting) );

        // A blocked auto-move just stops. A blocked trace first asks the agent for a fresh path to
        // the target, and re-enters auto-move only when that yields a non-empty route; otherwise
        // it stops as well.
        if( moveCtrl.MoveBlocked )
        {
            if( mHostFSM.AutoMove.Moving )
            {
                mToStop = true;
            }else
            if ( mHostFSM.TraceMove.Tracing )
            {
                UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();

                if ( agent != null && mHostFSM.AfterMoveInstr != null )
                {
                    UEObject obj = UEGlobal.GetObject( mHostFSM.AfterMoveInstr.idTarget, 0, false );

                    if ( obj != null )
                    {
                        if ( agent.FindPathToPos( UEGlobal.GetCurWorld().InstanceID, UEGlobal.GetHostPlayer().GetPos(), UEGlobal.GetCurWorld().InstanceID, obj.GetPos(), false ) )
                        {
                            // 如果路径调用结束了也没找到
                            if ( agent.GetCurrentMapRoute() != null && agent.GetCurrentMapRoute().Count > 0 )
                            {
                                 mHostFSM.OnEvent( EVENT_ID.EVENT_HP_AUTOMOVE );
                                 return;
                            }
                        }
                    }
                }

                mToStop = true;
            }
        }else
        {
            if( mHostFSM.AutoMove.Moving )
            {
                if( mHostFSM.AfterMoveInstr != null )
                if( mHostFSM.AfterMoveInstr.CanTouchTarget( true ) )
                {
                    mToStop = true;
                    return;
                }

                UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
                if( agent == null )
                {
                    mHostFSM.StopAutoMove( true );
                    return;
                }

                // The horizontal distance covered this tick is compared with DistToDstH. On the
                // last path point, covering at least that distance counts as arrival and the move
                // stops. On other points, Path advances unless the point is the last one in the
                // current map. For example, DistToDstH 0.3 and a 0.35 step move Path from 2 to 3.
                float moveDist = BelraVex.UEMathUtil.MagnitudeH( newPos - oldPos );

                if( agent.IsMoveIndexIsLastOfTheMove( mHostFSM.AutoMove.Path ) )
                {
                    //如果不是路过，是停留,并且已经走到了目标地点
                    if( moveDist >= mHostFSM.AutoMove.DistToDstH )
                    {
                        Debug.LogError( "moveDist >= mHostFSM.AutoMove.DistToDstH ----- " );
                        mToStop = true;
                    }
                }
                else
                {
                    if( moveDist >= mHostFSM.AutoMove.DistToDstH )
                    {
                        //如果不是终点时，所有移动，由接近目标点变为远离时，推进到下一个点
                        //直接跟随到终点

                        if ( !agent.IsMoveIndexIsLastInCurMap(mHostFSM.AutoMove.Path))
                        {
                            mHostFSM.AutoMove.Path++;
                        }

                    }
                }
            }else
            if( mHostFSM.TraceMove.Tracing )
            {   
                // Tracing while only preparing to fight restarts the prepare-fighting and
                // out-of-fighting counters on every walking tick.
                if (mHostPlayer.PrepareFighting && !mHostPlayer.Fighting)
                {
                    mHostPlayer.CntPrepareFighting.Reset( false );
                    mHostPlayer.CntOutOfFighting.Reset( false );
                }

                // A trace with no instruction left, or whose target is now reachable, ends.
                if ( mHostFSM.AfterMoveInstr == null || mHostFSM.AfterMoveInstr.CanTouchTarget( true ) )
                {
                    mToStop = true;
                    return;
                }

                else if(stack_Counter.IncCounter( deltime ))
                {
                    // Each time stack_Counter reports that a period has passed, the distance from
                    // tempPos is checked. Less than STACKDISTANCE (0.5) counts as stuck and
                    // triggers the same re-path as a blocked trace. The baseline is reset only
                    // when that re-path succeeds or when the player moved far enough. For example,
                    // moving 0.3 during the period retries pathing and keeps the old baseline if
                    // no route is found.
                    Vector3 currPos = mHostPlayer.GetPos();
                    float moveDist = BelraVex.UEMathUtil.Magnitude(currPos - tempPos);

                    if (moveDist < STACKDISTANCE)
                    {
                        
                        //当前时间段，移动距离小于0.5m 表示 卡住了
                        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
                        if (agent != null && mHostFSM.AfterMoveInstr != null)
                        {
                            UEObject obj = UEGlobal.GetObject (mHostFSM.AfterMoveInstr.idTarget, 0, false);

                            if (obj != null)
                            {
                                if (agent.FindPathToPos (UEGlobal.GetCurWorld().InstanceID, UEGlobal.GetHostPlayer().GetPos(), UEGlobal.GetCurWorld().InstanceID, obj.GetPos(), false))
                                {
                                    // 如果路径调用结束了也没找到
                                    if (agent.GetCurrentMapRoute() != null && agent.GetCurrentMapRoute().Count > 0)
                                    {
                                        mHostFSM.OnEvent (EVENT_ID.EVENT_HP_AUTOMOVE);
                                        ResetStack(currPos);
                                        // stack过一次 重计时
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        ResetStack(currPos);
                    }
                }
            }
        }

    }

    void Tick_Fall( uint deltime )
    {
        // Falling drops the agent's path for the current instance, so auto-move cannot carry on
        // along that route.
        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();

        if( autoMove != null )
        {
            autoMove.ClearCurrentInstancePath();
        }

        Vector3 oldPos = mHostPlayer.GetPos();

        HostMoveCD moveCD = mHostPlayer.MoveCD;
        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;

        // Landing zeroes the horizontal velocity but keeps ClipVel.y, and mToStop ends the move on
        // a later tick.
        if( moveCD.OnSurface )
        {
            moveCD.ActualVel = Vector3.zero;

            moveCD.ClipVel.x = 0.0f;
            moveCD.ClipVel.z = 0.0f;

            mToStop = true;
        }else
        {
            Vector3 moveDir = moveCD.ActualVel;
            // Normalize leaves the length in moveSpeed and turns moveDir into a unit direction.
            // Speeds under 0.0001 are treated as no drift.
            float moveSpeed = BelraVex.UEMathUtil.Normalize( ref moveDir );

            if( moveSpeed < 0.0001f )
            {
                moveDir = Vector3.zero;
                moveSpeed = 0.0f;
            }

            UEHostMove moveCtrl = mHostPlayer.MoveCtrl;
            Vector3 newPos = moveCtrl.GroundMove( moveDir, moveSpeed, deltime, 0.0f );

            mHostPlayer.SetPos( newPos );

            // When blocked in the air, velocity is cleared the same way as on landing. The stamp
            // below is sent in either case, always with a zero direction.
            if( moveCtrl.MoveBlocked )
            {
                // 卡住某些怪物，又卡不出来
                moveCD.ActualVel = Vector3.zero;

                moveCD.ClipVel.x = 0.0f;
                moveCD.ClipVel.z = 0.0f;

                mToStop = true;
            }
            {
                moveCtrl.UpdateMoveStamp( newPos, Vector3.zero, false, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE );
            }
        }
    }

    void Tick_Slide( uint deltime )
    {
        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();

        if( autoMove != null )
        {
            autoMove.ClearCurrentInstancePath();
        }

        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;
        UEHostMove moveCtrl = mHostPlayer.MoveCtrl;
        HostMoveCD moveCD = mHostPlayer.MoveCD;
        UEHostFSM.MovePushInfo push = mHostFSM.PushInfo;

        float moveSpeed = mHostPlayer.GetMoveSpeed();
        Vector3 moveDir = push.PushDir;
        // A push direction with squared length under 0.0001 counts as no push, so the slide moves
        // with zero speed.
        if( moveDir.sqrMagnitude < 0.0001f )
        {
            moveDir = Vector3.zero;
            moveSpeed = 0.0f;
        }

        float angle = 0.0f;
        mMeetSlope = moveCtrl.MeetSlope( moveDir, ref angle );

        // 某些坡度超过InclineAngle，但是在角色下方却没有检测到碰撞
        BelraVex.UEMathUtil.ClampFloor( ref moveCD.ClipVel.y, -angle );

        Vector3 oldPos = mHostPlayer.GetPos();

        Vector3 newPos = moveCtrl.GroundMove(moveDir, moveSpeed, deltime, 0.0f);

        // A blocked slide neither moves the player nor sends a stamp; it locks the position and
        // asks for a stop.
        if( moveCtrl.MoveBlocked )
        {
            //只有卡色子的地方， 有卡住的感觉， 并且滑动的方向和实际位移方向垂直

            mToStop = true;
            moveInfo.PosLock = true;
        }else
        {
            mHostPlayer.SetPos( newPos );

            {
                moveCtrl.UpdateMoveStamp(newPos, moveDir, false, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE );
            }
        }
    }

    void ChangeToStand()
    {
        ChangeCurState( STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND );
    }

    /// <summary>
    /// A trace is stopped outright. An auto-move drops its current goal node: if goals remain, only
    /// Moving is cleared so the rest of the route survives for a later auto-move; otherwise the
    /// whole auto-move stops.
    /// </summary>
    public override void BeforeLeaveState( STATE_ID nextState, EVENT_ID evt )
    {
        mHostPlayer.StopLayerAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );

        if( mHostFSM.TraceMove.Tracing )
        {
            mHostFSM.StopTraceMove( false );
        }else if( mHostFSM.AutoMove.Moving )
        {
            UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
            if( agent != null )
            {
                agent.RemoveGoalNode();

                if( agent.GetGoalNodeNum() == 0 )
                {
                    mHostFSM.StopAutoMove( false );
                }else
                {
                    mHostFSM.AutoMove.Moving = false;
                }
            }
        }
    }

    void ResetStack( Vector3 pos )
    {
        // Restarts the stuck timer and sets tempPos as the baseline that the next check measures
        // from.
        stack_Counter.Reset(false);
        tempPos = pos;
    }

    bool mStandJump;
    const int STACKkPERIOD = 5000;
    const float STACKDISTANCE = 0.5f;

    int mBeforeTransCnt;
    int mAfterTransCnt;

    bool mMeetSlope;

    UEPlayerDef.MOVE_MODE mLastMoveMode;

    bool mToStop;
    bool mRequestMount;

    UECounter mCounter;

    // 卡住检测用计数器，一段时间判断一次
    UECounter stack_Counter;
    Vector3   tempPos;
}
