/*
 * Drives the camera on the login screen. Reset and FixPosDir send it to a fixed position and
 * direction. StartWatch runs a two-phase shot: the camera first moves to the shot's start over
 * mCntTrans's period, then Tick hands it to the shot's camera animation frame by frame until the
 * animation stops. mWatchState records the phase and mCurWatch the shot. Starting either kind of
 * move first stops any running animation through EndCurWatch.
 */
using BelraVex;
using UnityEngine;

public class UELoginCamCtrl : UECameraCtrl
{
    public class WatchParam
    {
        public Vector3         CamPos;
        public Vector3         CamDir;//直接赋值look at方向
        public UECamAnimPlay   CamAnim;

    } // class WatchParam

    public enum WATCH_STATE
    {
        FIXED       = 0,
        CHANGE_POS  = 1,
        PLAY_ANIM   = 2,
    } // enum WATCH_STATE

    private WATCH_STATE             mWatchState     = WATCH_STATE.FIXED;
    private UECounter               mCntTrans       = null;
    private WatchParam              mCurWatch       = null;
    private bool                    mPrintFirstFrameInfo = false;

    public UELoginCamCtrl()
    {
        CtrlType = UECameraCtrl.CTRL_TYPE.LOGIN;
        mCntTrans = new UECounter();
        // This period serves both as the move time in StartWatch and as the wait Tick counts
        // before starting the animation.
        mCntTrans.period = 500;
        mCntTrans.Reset( false );
    } // f

    public override bool Reset()
    {
        bool ret = base.Reset();
        UELoginRoleConf lrc = UELogin.Get().LoginConf;
        // Only when login configuration has a selected role is the camera placed at that role's
        // camera position and direction.
        if (lrc != null && lrc.GetSelectRoleInfo() != null)
        {
            FixPosDir( lrc.GetSelectRoleInfo().camPos, lrc.GetSelectRoleInfo().camDir );
        }
        return ret;
    } // f

    public void FixPosDir(Vector3 pos, Vector3 dir)
    {
        EndCurWatch();

        SetDestPos( pos, 100 );
        SetDestDir( dir, 100 );
        mWatchState = WATCH_STATE.FIXED;
    } // f

    public void EndCurWatch()
    {
        if (mCurWatch == null)
        {
            return;
        }
        
        // mCurWatch is kept, so Tick still passes its null check but does nothing while FIXED.
        mWatchState = WATCH_STATE.FIXED;
        if ( mCurWatch.CamAnim != null )
        {
            mCurWatch.CamAnim.StopAnim();
        }

    } // f

    public void StartWatch(WatchParam param)
    {
        EndCurWatch();


        if (param == null)
        {
            return;
        }
        mCurWatch       = param;

        // Restarting the counter lines up Tick's wait with the move begun just below.
        mCntTrans.Reset( false );

        SetDestPos( mCurWatch.CamPos, mCntTrans.period );
        SetDestDir( mCurWatch.CamDir, mCntTrans.period );

        mWatchState = WATCH_STATE.CHANGE_POS;

    } // f

    public override void Tick( uint deltime )
    {
        base.Tick( deltime );

        if ( mCurWatch == null )
        {
            return;
        }

        switch ( mWatchState )
        {
            case WATCH_STATE.CHANGE_POS:
                {
                    if ( mCntTrans.IncCounter( deltime ) )
                    {
                        mWatchState = WATCH_STATE.PLAY_ANIM;
                        if ( mCurWatch.CamAnim != null )
                        {
                            mCurWatch.CamAnim.PlayAnim( true);
                        }
                    }
                }
                break;

            case WATCH_STATE.PLAY_ANIM:
                {
                    // A shot without an animation, or whose animation has ended, settles in FIXED
                    // and the camera stays where it is.
                    if ( mCurWatch.CamAnim == null || !mCurWatch.CamAnim.IsAnimPlaying() )
                    {
                        mWatchState = WATCH_STATE.FIXED;
                        break;
                    }

                    // Current Pos and Dir are passed by ref for the animation to overwrite, then
                    // applied at once with SetPos and SetDir rather than as a timed move.
                    Vector3 pos = Pos;
                    Vector3 dir = Dir;
                    mCurWatch.CamAnim.GetCamPosDir( ref pos, ref dir );
                    SetPos( pos );
                    SetDir( dir );

                    // Logs the first animated frame's position and the rotation from +Z to its
                    // direction, then clears the flag so this happens once.
                    if (mPrintFirstFrameInfo)
                    {
                        UELogMan.LogMsg("CamInitPos: " + pos.ToString("f4"), LoggerFile.LF_DEFAULT);
                        Quaternion q = Quaternion.FromToRotation(new Vector3(0, 0, 1), dir);
                        UELogMan.LogMsg("CamInitRotRot: " + q.eulerAngles.ToString("f4"), LoggerFile.LF_DEFAULT);
                        mPrintFirstFrameInfo = false;
                    }
                }
                break;
        } // switch

    } // f

} // c
