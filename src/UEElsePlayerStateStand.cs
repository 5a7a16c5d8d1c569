/*
 * Runs the standing state of a remote player. A stand event replays the stand action, using the
 * revive flag from the FSM parameters. Entering from the move state plays a walk-stop action: the
 * fight or normal version depending on combat, or the home version inside a home instance.
 */
using System;
using UnityEngine;
using UEPlayerDef;

public class UEElsePlayerStateStand : UEElsePlayerState
{
    // Idle计时，到时间播放特殊Idle
    protected int _idleCnt = 0;

    //------------------------------------
    public UEElsePlayerStateStand(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_STAND;

        // Starts at a random count from 200 to 1999.
        _idleCnt = UnityEngine.Random.Range(200, 2000);
    }

    //------------------------------------
    // 接口
    //------------------------------------
    public override bool Tick(uint deltime)
    {
        return base.Tick(deltime);
    }

    //------------------------------------
    // 事件处理
    //------------------------------------
    //
    //  站立
    public override EVENT_RET OnEvent_Stand()
    {
        bool reviveInSight = mObjFSM.Param.Stand.revive;
        mElsePlayer.PlayStandAction(false, reviveInSight);
        return EVENT_RET.PROCESSED;
    }

    //
    //  前置状态行为
    //
    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        // Only a previous move state triggers the stop action; entering from any other state plays
        // nothing here.
        UEElsePlayerStateMove moveS = preState as UEElsePlayerStateMove;
        if (moveS != null)
        {
            PLAYER_ACTION action =
                mElsePlayer.Fighting ?
                PLAYER_ACTION.ACT_FIGHT_WALK_STOP : //战斗状态下站立
                PLAYER_ACTION.ACT_WALK_STOP; //非战斗状态下站立
            
            if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
                action = PLAYER_ACTION.ACT_HOME_WALK_STOP;
                
            mElsePlayer.PlayAction(action, false, true);
        }
    }
}
