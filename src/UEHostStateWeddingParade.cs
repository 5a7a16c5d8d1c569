/*
 * Keeps the host in a wedding parade. Once MoveToEndParade is called, it slides the host in a
 * straight line from its current position to a given end point over a given time, then switches to
 * stand. The parade event leaves prepare-fighting, and leaving the state resets the slide flag.
 */
using UnityEngine;

public class UEHoststateWeddingParade : UEHostState
{
    public UEHoststateWeddingParade( UEHostFSM fsm ) : base( fsm )
    {
        idState = STATE_ID.STATE_WEDDINGPARADE;
        ResetState();
    }

    public override void ResetState()
    {
        base.ResetState();
        mMoveEnd = false;
    }

    public override EVENT_RET OnEvent_Parade()
    {
        if( mHostPlayer.PrepareFighting )
        {
            mHostPlayer.LeavePrepareFighting();
        }
        return EVENT_RET.PROCESSED;
    }

    public override void BeforeLeaveState( STATE_ID nextState, EVENT_ID evt )
    {
        base.BeforeLeaveState( nextState, evt );
        ResetState();
    }

    public override bool Tick( uint deltime )
    {
        base.Tick( deltime );

        if(mMoveEnd)
        {
            if(mHostPlayer == null)
            {
                return true;
            }
            mCurTime += deltime;
            if(mCurTime < mEndTime)
            {
                // This is linear interpolation: with mEndTime 1000 and mCurTime 250, k is 0.25, a
                // quarter of the way. A time of 0 snaps straight to the end point on the first
                // tick.
                float k = mCurTime / mEndTime;
                Vector3 pos = (mEndPos - mBeginPos) * k + mBeginPos;
                mHostPlayer.SetPos(pos);
            }
            else
            {
                mMoveEnd = false;
                mHostPlayer.SetPos(mEndPos);
                ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            }
        }
        return true;
    }

    public void MoveToEndParade(Vector3 pos, float time)
    {
        mCurTime = 0;
        mEndTime = time;
        mEndPos = pos;
        mMoveEnd = true;
        // Without a host player, mBeginPos keeps its earlier value.
        if(mHostPlayer != null)
        {
            mBeginPos = mHostPlayer.GetPos();
        }

    }

    public void EndParade()
    {
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    private Vector3 mBeginPos;
    private Vector3 mEndPos;
    private float mEndTime;
    private float mCurTime;
    private bool mMoveEnd;
}
