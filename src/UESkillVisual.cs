using UnityEngine;
using BelraVex;

/// <summary>
/// What a player shows of a skill: the perform action for the perform's duration, and the
/// displacement a skill puts on it (a straight move or a jump arc to a point). While it moves the
/// player, it also drives the player's facing; while a skill plays, the game camera may pull out.
/// </summary>
public class UESkillVisual
{
    public enum MoveSourceType
    {
        SKILL = 0,
        CONTROLLED = 1,
    }

    public enum MoveDir
    {
        forward = 0,
        backward = 1,
    }

    public enum MoveType
    {
        LINEAR = 0,
        JUMP = 1,
    }

    // A skill displacement. Times are in seconds, moveCnt counts ms up to the whole move.
    public class MoveParam
    {
        public MoveSourceType moveSrcType;
        public MoveDir moveDir;
        public MoveType moveType;
        public UECounter moveCnt = new UECounter();
        public Vector3 fromPos;
        public Vector3 toPos;
        public Vector3 lastRealPos;
        public Vector3 moveDirH;
        public float speedH;
        public float downTime;
        public float upTime;
        public float floatTime;
        public float maxHeight;
        public float gravityUp;
        public float gravityDown;
        public float speedVStart;
    }

    private UEPlayer mOwner;
    private EventParamPerform mPerform;
    private UECounter mSkillCnt = new UECounter();
    private MoveParam mMoveParam;

    public UESkillVisual(UEPlayer owner)
    {
        mOwner = owner;
    }

    //------------------------------------ perform
    public void ShowSkillVisual(EventParamPerform perform)
    {
        if (perform == null || perform.skill == null)
        {
            return;
        }
        mPerform = perform;
        int time = perform.dwDuration > 0 ? (int)perform.dwDuration : perform.skill.GetActTime(-1);
        mSkillCnt.period = (uint)Mathf.Max(0, time);
        mSkillCnt.Reset(false);
        mOwner.PlaySkillAction(perform.skill.GetActName(perform.nPerform), true, time);
    }

    // A skill is playing
    public bool IsCurSkillValid()
    {
        return mPerform != null && !mSkillCnt.IsFull();
    }

    public void StopSkill(bool stopAction)
    {
        if (mPerform != null && stopAction)
        {
            mOwner.StopLayerAction(UEACTIONLAYER.SKILL_LAYER);
        }
        mPerform = null;
        mSkillCnt.Reset(true);
    }

    public void StopSkillVisualForDead()
    {
        StopSkill(true);
        StopSkillMove();
    }

    //------------------------------------ displacement
    public void PlayMoveParam(MoveParam param)
    {
        mMoveParam = param;
        mMoveParam.moveCnt.Reset(false);
        mMoveParam.moveCnt.pause = false;
        if (mMoveParam.moveDirH.sqrMagnitude > 1e-8f)
        {
            Vector3 face = mMoveParam.moveDir == MoveDir.forward ? mMoveParam.moveDirH : -mMoveParam.moveDirH;
            mOwner.SetDestDir(face, 100);
        }
    }

    public bool IsMoving()
    {
        return mMoveParam != null;
    }

    public void StopSkillMove()
    {
        mMoveParam = null;
    }

    private void TickMove(uint deltime)
    {
        MoveParam p = mMoveParam;
        bool end = p.moveCnt.IncCounter(deltime);
        float t = p.moveCnt.counter * 0.001f;
        Vector3 pos = p.fromPos + p.moveDirH * (p.speedH * t);
        float ground = pos.y;
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null && world.WorldLoaded)
        {
            ground = world.GetGroundHeight(pos);
        }
        if (p.moveType == MoveType.JUMP)
        {
            float height;
            if (t < p.upTime)
            {
                height = p.speedVStart * t - 0.5f * p.gravityUp * t * t;
            }
            else if (t < p.floatTime)
            {
                height = p.maxHeight;
            }
            else
            {
                float down = t - p.floatTime;
                height = Mathf.Max(0, p.maxHeight - 0.5f * p.gravityDown * down * down);
            }
            pos.y = Mathf.Max(ground, p.fromPos.y + height);
        }
        else
        {
            pos.y = ground;
        }

        if (end)
        {
            pos = p.toPos;
            mMoveParam = null;
        }
        p.lastRealPos = pos;
        mOwner.SetPos(pos);
    }

    //------------------------------------ camera
    // The skill displacement turns the player, so the camera follows its facing
    public bool IsControlCamFace()
    {
        return IsMoving();
    }

    public bool IsCtrlCamDist()
    {
        return IsCurSkillValid();
    }

    // While a skill plays the camera pulls out to its farthest distance
    public float SetCamDist(float distDes, float maxDist, float minDist)
    {
        if (IsCtrlCamDist())
        {
            return maxDist;
        }
        return Mathf.Clamp(distDes, minDist, maxDist);
    }

    public void Tick(uint deltime)
    {
        if (mPerform != null && mSkillCnt.IncCounter(deltime))
        {
            mPerform = null;
        }
        if (mMoveParam != null)
        {
            TickMove(deltime);
        }
    }
}
