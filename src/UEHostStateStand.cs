/// <summary>
/// Holds the host player still and decides when to leave. Each Tick raises a controlled event when
/// both the pulling and pet-controlled states are present, or an auto-move event when a pending
/// instruction has a path to its goal node. Trace and auto-move requests first run the pending
/// instruction if its target is already reachable, and switch to the move state only otherwise. On
/// entry from the move state, the matching stop animation is played.
/// </summary>
public class UEHostStateStand : UEHostState
{
    public enum StandReason
    {
        NORMAL      = 0,
        REVIVE      = 1,
        HUNTDOWN    = 2,
    }

    public UEHostStateStand( UEHostFSM fsm ) : base( fsm )
    {
        idState = STATE_ID.STATE_STAND;
    }

    public override bool Tick( uint deltime )
    {
        // Both states are required together; either one alone leaves the host standing.
        if( mHostPlayer.DoHaveState( (ulong)STATE_TYPE.STATE_PULLING ) && mHostPlayer.DoHaveState( (ulong)STATE_TYPE.STATE_PETCONTROLLED ) )
        {
            mHostFSM.OnEvent( EVENT_ID.EVENT_CONTROLLED );
        }
        else if( mHostFSM.AfterMoveInstr != null && UEGlobal.GetAutoMoveAgent() != null &&
            UEGlobal.GetAutoMoveAgent().FindPathToCurGoalNode() )
        {
            mHostFSM.OnEvent( EVENT_ID.EVENT_HP_AUTOMOVE );
        }

        return true;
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

    public override EVENT_RET OnEvent_Move()
    {
        if( idState == STATE_ID.STATE_MOVE )
        {
            return EVENT_RET.STATEINVALID;
        }

        return ChangeCurState( STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE );
    }

    public override EVENT_RET OnEvent_Trace()
    {
        //先监测是否可以触摸
        if( mHostFSM.AfterMoveInstr != null )

            if( mHostFSM.AfterMoveInstr.CanTouchTarget( true ) )
            {
                UEHostInstr ins = mHostFSM.AfterMoveInstr;
                mHostFSM.AfterMoveInstr = null;
                if( ins != null )
                { 
                    ins.Excute();
                    ins = null;
                    return EVENT_RET.PROCESSED;
                }
            }

        // Reached only when nothing ran. With no instruction, the event is declined and the state
        // stays stand.
        if( mHostFSM.AfterMoveInstr == null )
        {
            return EVENT_RET.NORESPONSE;
        }

        return ChangeCurState( STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_TRACE );
    }

    public override EVENT_RET OnEvent_AutoMove()
    {
        //先监测是否可以触摸
        if( mHostFSM.AfterMoveInstr != null )
            if( mHostFSM.AfterMoveInstr.CanTouchTarget( true ) )
            {
                UEHostInstr ins = mHostFSM.AfterMoveInstr;
                mHostFSM.AfterMoveInstr = null;

                if( ins != null )
                {
                    ins.Excute();
                    ins = null;
                    return EVENT_RET.PROCESSED;
                }
            }

        if( mHostFSM.AfterMoveInstr == null )
        {
            return EVENT_RET.NORESPONSE;
        }

        return ChangeCurState( STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_AUTOMOVE );
    }

    public override void BeforeChangeFromState( UEObjState preState, EVENT_ID evt )
    {
        mHostPlayer.MoveInfo.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_STAND;

        UEHostStateMove curMove = preState as UEHostStateMove;
        // Only a change from move to stand on a non-floating host plays a stop animation: idle
        // while preparing to fight, run-stop otherwise, and home walk-stop inside a home instance,
        // which overrides both.
        if( curMove != null && !mHostPlayer.IsFloating() )
        {
            // 异常分析
            // 1 在走 2 在飘浮 3 后面切到了飞行器 idle动作的时候可能是飞行状态，会playAction报错
            // 判断是否在岛屿内
            UEPlayerDef.PLAYER_ACTION action = mHostPlayer.PrepareFighting ? UEPlayerDef.PLAYER_ACTION.ACT_IDLE : UEPlayerDef.PLAYER_ACTION.ACT_RUNSTOP;
            if( UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance() )
            {
                action = UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK_STOP;
            }

            mHostPlayer.PlayAction( action, false, true );
        }
    }
}
