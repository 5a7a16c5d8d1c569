/*
 * Moves a remote player toward a destination sent by the server. OnEvent_Move reads the
 * destination, direction and time from the FSM parameters and sets the speed that covers the
 * horizontal distance in that time, within clamps. Each Tick steps the player with MoveStep, then
 * plays either path-move poses (flag bit 128) or the plain move action. With the stop flag (bit
 * 32), the state ends at the destination and snaps there when leaving.
 */
using System;
using UnityEngine;
using BelraVex;
using UEPlayerDef;

public class UEElsePlayerStateMove : UEElsePlayerState
{
    private Vector3 mDestPos;
    private Vector3 mDestDir;
    private Vector3 mMoveDir;

    //  是否刹停
    private bool mStopMove;

    //  是否已结束移动
    private bool mFinished;

    //------------------------------------
    public UEElsePlayerStateMove(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_MOVE;

        ResetState();
    }

    //------------------------------------
    public Vector3 PushDir
    {
        get
        {
            // Horizontal unit direction of travel; the y part is dropped before normalizing.
            Vector3 pushDir = mMoveDir;
            pushDir.y = 0;
            pushDir.Normalize();
            return pushDir;
        }
    }

    //------------------------------------
    public override void ResetState()
    {
        base.ResetState();

        this.mStopMove = false;
        this.mFinished = false;
    }

    //
    //  接口
    //
    public override bool Tick(uint deltime)
    {
        // The base tick receives the game's real tick time, while the step below uses the given
        // delta.
        uint realTime = UEGlobal.GetGame().RealTickTime;
        if (!base.Tick(realTime))
        {
            return false;
        }

        // Milliseconds to seconds: a delta of 33 gives 0.033 s.
        float deltaSec = 0.001f * deltime;

        Vector3 oriPos = mElsePlayer.GetPos();
        float oriXZMag = UEMathUtil.MagnitudeH(mDestPos - oriPos);

        //  strange data very far away 15m
        if (oriXZMag >= 15.0f)
        {
            this.FinishOnDestPos();
            return true;
        }

        float moveSpeed = mElsePlayer.MoveInfo.Speed;
        Vector3 newPos = mElsePlayer.MoveStep(mMoveDir, moveSpeed, deltaSec);
        float newXZMag = UEMathUtil.MagnitudeH(newPos - oriPos);


        if (mStopMove)
        {
            // A stopping move ends when the step is zero, would reach the destination (speed 3,
            // 0.2 s covers 0.6 ≥ 0.5 m left), or lands no closer than the distance left.
            if (newXZMag <= 0 || (moveSpeed * deltaSec) >= oriXZMag || newXZMag >= oriXZMag)
            {
                this.FinishOnDestPos();
                return true;
            }
            else
            {
                mElsePlayer.SetPos(newPos);
            }
        }
        else
        {
            mElsePlayer.SetPos(newPos);
        }

        //------------------------
        // flag decide move mode
        if ((this.mElsePlayer.MoveInfo.MoveFlags & 128) > 0)
        {
            SPECIAL_MOVE smFlag = UENetDef.MOVE_FLAG.GetSpecialMove(this.mElsePlayer.MoveInfo.MoveFlags);

            if (this.mElsePlayer.PathMoveType == 0)
            {
                // type 0 --> run on the ground
                this.mElsePlayer.TickPathMoveGround(mMoveDir, smFlag);
            }
            else
            {
                // type 1 --> flying
                this.mElsePlayer.TickPathMoveFlyPose(realTime, mMoveDir, smFlag);
            }

        }
        else
        {
            // 非路径移动，或者是路径移动的中转点
            // 动作播放的速度
            mElsePlayer.PlayMoveAction(mMoveDir, UEPlayerUtil.GetMoveActPlaySpeed(moveSpeed, mElsePlayer.Fighting));
        }

        return true;
    }

    //
    //  事件响应
    //
    public override EVENT_RET OnEvent_Move()
    {
        // Bit 32 marks a move that must stop at the destination.
        mStopMove = (mElsePlayer.MoveInfo.MoveFlags & 32) > 0;

        mDestPos = mObjFSM.Param.ServMove.DestPos;
        mDestDir = mObjFSM.Param.ServMove.DestDir;

        mMoveDir = mDestPos - mElsePlayer.GetPos();
        float xzMag = UEMathUtil.MagnitudeH(mMoveDir);
        mMoveDir.Normalize();

        uint timeCnt = mObjFSM.Param.ServMove.TimeCnt;
        // TimeCnt is raised to at least 5 before conversion; for example, 3 m in 1000 ms gives 3
        // m/s.
        UEMathUtil.ClampFloor<uint>(ref timeCnt, 5);
        float timeSec = (float)timeCnt * 0.001f;

        float speed = timeSec < float.Epsilon ? 
            100.0f : 
            xzMag / timeSec;

        // Inside a home instance the speed is fixed at 2.8 before the clamps below.
        if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
            speed = 2.8f;
            
        if (mStopMove)
        {
            // A stopping move never exceeds the current speed; otherwise the speed is held between
            // 0 and 1.2 times the server speed (server 2 caps 3 m/s at 2.4).
            UEMathUtil.ClampRoof<float>(ref speed, mElsePlayer.MoveInfo.Speed);
        }
        else
        {
            UEMathUtil.Clamp(ref speed, 0.0f, mObjFSM.Param.ServMove.MoveSpeed * 1.2f);
        }

        mElsePlayer.MoveInfo.Speed = speed;

        mElsePlayer.SetDestDir(mDestDir, 150);

        //------------------------
        // 路径移动
        if ((mElsePlayer.MoveInfo.MoveFlags & 128) > 0)
        {
            // The path start pose is played once per path segment and then cleared.
            if (mElsePlayer.PathMoveStartSeg)
            {
                mElsePlayer.PathMoveStartSeg = false;
                mElsePlayer.StartPathMovePose(mMoveDir);
            }
        }

        return EVENT_RET.PROCESSED;
    }

    //
    //  切换状态前，最后一帧会执行
    //
    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        // A stopping move that ends more than 0.1 m short is snapped to the destination position
        // and direction.
        if (this.mStopMove)
        {
            Vector3 posDiff = (mDestPos - mElsePlayer.GetPos());
            float mag = posDiff.magnitude;
            if (mag > 0.1f)
            {
                mElsePlayer.SetPos(mDestPos);
                mElsePlayer.SetDir(mDestDir);
            }
        }

        base.BeforeLeaveState(nextState, evt);

        //  action close
        mElsePlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
    }

    //------------------------------------
    //取消移动到直接站立
    private void FinishOnDestPos()
    {
        // More than 0.1 m from the destination, the player is sent there through SetDestPos with
        // 20 before standing.
        Vector3 posDiff = (mDestPos - mElsePlayer.GetPos());
        float mag = posDiff.magnitude;
        if (mag > 0.1f)
        {
            mElsePlayer.SetDestPos(mDestPos, 20);
        }

        ChangeToStand(EVENT_ID.EVENT_STAND);
    }
}
