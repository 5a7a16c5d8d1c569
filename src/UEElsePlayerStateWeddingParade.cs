/*
 * Runs a remote player's wedding parade state. The player stays in place until MoveToEndParade
 * starts a straight move from the current position to an end position over a given time. Tick
 * moves the player along that line each frame, then places it exactly at the end and switches to
 * stand. EndParade switches to stand at once.
 */
using UnityEngine;
using UEPlayerDef;
using BelraVex;

public class UEElsePlayerStateWeddingParade : UEElsePlayerState
{
    private Vector3 mBeginPos;
    private Vector3 mEndPos;
    private float mEndTime;
    private float mCurTime;
    private bool mMoveEnd;

    public UEElsePlayerStateWeddingParade(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_WEDDINGPARADE;
    }

    //------------------------------
    // 接口
    //------------------------------
    public override bool Tick(uint deltime)
    {
        base.Tick(deltime);

        if (mMoveEnd && mElsePlayer != null)
        {
            // Time is summed from the raw deltas, so MoveToEndParade's time uses the same unit;
            // with time 2000, after 500 the player is 25% of the way.
            this.mCurTime += (float)(deltime);
            if (this.mCurTime < mEndTime)
            {
                float curPercent = this.mCurTime / this.mEndTime;
                Vector3 newPos = (this.mEndPos - this.mBeginPos) * curPercent + this.mBeginPos;
                mElsePlayer.SetPos(newPos);
            }
            else
            {
                mMoveEnd = false;
                mElsePlayer.SetPos(mEndPos);
                ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            }
        }
        return true;
    }

    public override EVENT_RET OnEvent_WeddingParade()
    {
        return EVENT_RET.PROCESSED;
    }

    public void MoveToEndParade(Vector3 pos, float time)
    {
        mCurTime = 0f;
        mEndTime = time;
        mEndPos = pos;
        mMoveEnd = true;

        if (mElsePlayer != null)
        {
            // The start point is taken when the move is requested, so the line runs from where the
            // player stood then.
            mBeginPos = mElsePlayer.GetPos();
        }
    }

    public void EndParade()
    {
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }
}
