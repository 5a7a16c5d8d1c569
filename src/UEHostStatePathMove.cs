/*
 * Carries the host along configured bezier checkpoints. OnEvent_PathMove reads the config id and
 * the starting checkpoint and widens the camera, and OnBeginPathMove binds and starts the walker
 * for that checkpoint. Tick advances the walker and moves the player along it. Once the walker
 * stops, Tick reports the segment end once, waits out the checkpoint's stay time, then either
 * starts the next checkpoint (if its map and bezier are present) or finishes. mFinished makes the
 * next Tick switch to stand, and leaving the state restores the saved camera distance.
 */
using UnityEngine;

public class UEHostStatePathMove : UEHostState
{
    /// <summary>
    /// Checkpoint indices must stay below this value, so reaching index 5 ends the path.
    /// </summary>
    const int MAX_PATHMOVE_POINT_COUNT = 5;

    public UEHostStatePathMove( UEHostFSM fsm ) : base( fsm )
    {
        idState = STATE_ID.STATE_PATHMOVE;
        ResetState();
    }

    public Vector3 PushDir { get; private set; }

    public override void ResetState()
    {
        base.ResetState();

        if( mCntStay == null )
        {
            mCntStay = new UECounter();
        }

        mMove = false;
        mFinished = false;
    }

    public override bool Tick( uint deltime )
    {
        // The base result is ignored, so this state keeps ticking regardless of it.
        base.Tick( deltime );

        if( mFinished )
        {
            ChangeToStand();
            return true;
        }

        // The walker is advanced with RealTickTime rather than the deltime passed in.
        uint dt = UEGlobal.GetGame().RealTickTime;

        UEBezierWalker walker = mHostPlayer.PathMoveWalker;

        if( walker != null && walker.Walking )
        {
            walker.Tick( dt );
            Vector3 pathMoveDir = walker.GetMoveDir();
            
            BelraVex.SPECIAL_MOVE specialFlag = walker.GetSpecialMoveFlag( false );
            // PathMoveType 0 keeps the player on the ground; any other type uses the flying pose.
            if( mHostPlayer.PathMoveType == 0 )
            {
                mHostPlayer.TickPathMoveGround( pathMoveDir, specialFlag );
            }else
            {
                mHostPlayer.TickPathMoveFlyPose( dt, pathMoveDir, specialFlag );
            }

            mHostPlayer.CheckPathMove( dt, false );

            Vector3 walkPos = walker.GetPos();

            mHostPlayer.SetPos( walkPos );

            mHostPlayer.MoveCtrl.AddMoveTime( dt );
            {
                mHostPlayer.MoveCtrl.UpdateMoveStamp( walkPos, pathMoveDir, false, false, true , specialFlag);
            }
        }else
        {
            // 同步最后一个位置到服务器，可能是为了排重
            if( mMove )
            {
                // OnBeginPathMove sets mMove and this branch clears it, so the end-of-segment
                // stamp and CmdPathMoveSegEnd are sent once per checkpoint.
                mMove = false;

                BelraVex.SPECIAL_MOVE specialFlag = walker != null ? walker.GetSpecialMoveFlag( true ) : BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
                mHostPlayer.PlaySpecialPathMoveAction( specialFlag );

                mHostPlayer.CheckPathMove( dt, true );

                mHostPlayer.MoveCtrl.AddMoveTime( dt );
                {
                    mHostPlayer.MoveCtrl.UpdateMoveStamp( mHostPlayer.GetPos(), mHostPlayer.GetDir(), false, true, true, specialFlag );
                }

                UEC2SCmd.CmdPathMoveSegEnd( mHostPlayer.PathMoveTID, mHostPlayer.PathMoveIndex );
            }

            mCntStay.IncCounter( dt );

            if( mCntStay.IsFull() )
            {
                UEWorld world = UEGlobal.GetCurWorld();

                PATH_MOVE_CONFIG pathMoveCfg = UEDataUtil.GetPathMoveConfig( mConfID );

                BelraVex.UEScnDataBezier bzExist = null;
                // The index is bumped before the check, so checkpoint 4 becomes 5, fails the bound
                // test and finishes the path. A next checkpoint on another map, or one with no
                // bezier, also finishes it.
                mCheckIdx++;

                if( world != null && pathMoveCfg != null && mCheckIdx >= 0 && mCheckIdx < MAX_PATHMOVE_POINT_COUNT &&
                    pathMoveCfg.check_points[mCheckIdx].mapid == world.InstanceID )
                {
                    bzExist = world.GetScnData( BelraVex.ScnDataType.SDT_BEZIER, pathMoveCfg.check_points[mCheckIdx].path_id ) as BelraVex.UEScnDataBezier;
                }

                if( bzExist != null )
                {
                    OnBeginPathMove();

                    mHostPlayer.PathMoveSampleIndex = 0;//改成从头开始播放
                    
                }
                else
                {
                    mFinished = true;

                    // Finishing levels the facing by dropping its vertical part before
                    // normalising.
                    Vector3 dir = mHostPlayer.GetDir();
                    dir.y = 0.0f;
                    dir.Normalize();
                    mHostPlayer.SetDir( dir );
                }
            }
        }

        return true;
    }

    public override EVENT_RET OnEvent_PathMove()
    {
        mConfID = mObjFSM.Param.Pathmove.tidConf;
        mCheckIdx = mObjFSM.Param.Pathmove.idxChk;
        
        if( mHostPlayer.PrepareFighting )
        {
            mHostPlayer.LeavePrepareFighting();
        }

        OnBeginPathMove();

        // A value of -1 marks that no camera distance was saved, so BeforeLeaveState leaves the
        // camera alone.
        oriCamDestDis = -1.0f;
        UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if( gameCam != null )
        {
            oriCamDestDis = gameCam.GetDestDistance();
            // Zooms out to the real maximum distance while keeping the current yaw and pitch.
            gameCam.SetGameCamParam( gameCam.GetRealMaxDistance(), gameCam.GetDestYaw(), gameCam.GetDestPitch() );
        }

        return EVENT_RET.PROCESSED;
    }

    void OnBeginPathMove()
    {
        int curMap = UEGlobal.GetCurWorld() != null ? UEGlobal.GetCurWorld().InstanceID : 0;
        PATH_MOVE_CONFIG pathMoveCfg = UEDataUtil.GetPathMoveConfig( mConfID );
        // A missing config, an out-of-range index or a checkpoint on another map finishes the path
        // instead of starting it.
        if( pathMoveCfg == null ||
            mCheckIdx < 0 || mCheckIdx >= MAX_PATHMOVE_POINT_COUNT ||
            pathMoveCfg.check_points[mCheckIdx].mapid != curMap )
        {
            mFinished = true;
            return;
        }

        // 跳跃计数器清空，确保跳跃时不异常
        mHostPlayer.MoveInfo.JumpCnt = 0;

        if( !mHostPlayer.BindBezier( mConfID, mCheckIdx ) )
        {
            mFinished = true;
            return;
        }

        // The stay time is read from the checkpoint, and the counter restarts for it.
        mCntStay.period = (uint)pathMoveCfg.check_points[mCheckIdx].stay_time_on_end;
        mCntStay.Reset( false );

        UEBezierWalker walker = mHostPlayer.PathMoveWalker;
        walker.StartWalk( false, true );

        Vector3 moveDir;
        float moveSpeed;
        float animSpeed;
        if( walker.Walking && walker.GetMoveDirSpeed(out moveDir, out moveSpeed, out  animSpeed) )
        {
            mHostPlayer.StartPathMovePose( moveDir );
        }

        // 当前checkpoint绑定qte 
        mQTEID = pathMoveCfg.check_points[mCheckIdx].qte_id;
        // A checkpoint bound to a QTE holds the stay counter at period 999999 until OnResultQTE
        // sets the period to zero.
        if(mQTEID > 0)
        {
            mCntStay.period = 999999;
        }
        mMove = true;
    }

    void ChangeToStand()
    {
        PushDir = Vector3.zero;

        mHostPlayer.OnEndPathMove();

        mHostPlayer.MoveCD.ResetCDInfo();
        mHostPlayer.MoveInfo.PosLock = false;

        // The facing is flattened onto the horizontal plane before standing; for example,
        // (0.6,0.8,0) becomes (1,0,0).
        Vector3 dir = mHostPlayer.GetDir();
        dir.y = 0.0f;
        dir.Normalize();
        mHostPlayer.SetDestDir( dir );

        ChangeCurState( STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND );
    }

    public void OnResultQTE()
    {
        // A zero period releases the 999999 hold that was set for QTE checkpoints.
        mCntStay.period = 0;
    }

    public void ForceEndPathMove()
    {
        // Takes effect on the next Tick, which sends the host to stand.
        mFinished = true;
    }

    public override void BeforeLeaveState( STATE_ID nextState, EVENT_ID evt )
    {
        mHostPlayer.StopLayerAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );

        // Only a distance saved in OnEvent_PathMove is restored, and yaw and pitch are passed as
        // zero.
        if(oriCamDestDis > 0.0f)
        {
            UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
            if( gameCam != null )
            {
                gameCam.SetGameCamParam(oriCamDestDis, 0 , 0 );
            }
        }

        //pathmove 还原摄像机角度
        UEGlobal.GetGameRun().PostMessage(302,0,1);

    }

    protected uint mConfID;
    protected int mCheckIdx;

    protected UECounter mCntStay;
    protected bool mMove;
    protected bool mFinished;
    protected uint mQTEID;
    protected float oriCamDestDis;
}
