using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Walks a path-move bezier by time: the curve's samples give the position at each time (in
/// seconds from the start), the walker interpolates between them. Times here are in ms.
/// </summary>
public class UEBezierWalker
{
    private List<UEBezierSample> mSamples;
    private bool mReverse;

    public UEBezierWalker()
    {
        Walking = false;
    }

    public bool Walking { get; private set; }
    public uint TimeCnt { get; private set; }

    // Length of the walk in ms
    public uint TotalTime
    {
        get
        {
            if (mSamples == null || mSamples.Count == 0)
                return 0;
            return (uint)(mSamples[mSamples.Count - 1].Time * 1000f);
        }
    }

    // A curve needs at least two samples
    public bool BindBezier(UEScnDataBezier bezier)
    {
        Walking = false;
        TimeCnt = 0;
        if (bezier == null || bezier.LstPathMoveSamples == null || bezier.LstPathMoveSamples.Count < 2)
        {
            mSamples = null;
            return false;
        }
        mSamples = bezier.LstPathMoveSamples;
        return true;
    }

    // Starts walking, from the end back when reverse; restart goes back to the start
    public void StartWalk(bool reverse, bool restart)
    {
        if (mSamples == null)
        {
            Walking = false;
            return;
        }
        mReverse = reverse;
        if (restart)
        {
            TimeCnt = 0;
        }
        Walking = TimeCnt < TotalTime;
    }

    public void Tick(uint deltime)
    {
        if (!Walking)
        {
            return;
        }
        TimeCnt += deltime;
        if (TimeCnt >= TotalTime)
        {
            TimeCnt = TotalTime;
            Walking = false;
        }
    }

    // Index of the sample the current time starts from
    private int GetSegment(out float t)
    {
        float sec = 0.001f * (mReverse ? TotalTime - TimeCnt : TimeCnt);
        for (int i = 0; i < mSamples.Count - 1; i++)
        {
            float t0 = mSamples[i].Time;
            float t1 = mSamples[i + 1].Time;
            if (sec <= t1)
            {
                t = t1 > t0 ? Mathf.Clamp01((sec - t0) / (t1 - t0)) : 1f;
                return i;
            }
        }
        t = 1f;
        return mSamples.Count - 2;
    }

    public Vector3 GetPos()
    {
        if (mSamples == null)
        {
            return Vector3.zero;
        }
        float t;
        int i = GetSegment(out t);
        return Vector3.Lerp(mSamples[i].Pos, mSamples[i + 1].Pos, t);
    }

    public Vector3 GetMoveDir()
    {
        if (mSamples == null)
        {
            return Vector3.forward;
        }
        float t;
        int i = GetSegment(out t);
        Vector3 dir = mSamples[i + 1].Pos - mSamples[i].Pos;
        if (mReverse)
        {
            dir = -dir;
        }
        return dir.sqrMagnitude > 1e-8f ? dir.normalized : Vector3.forward;
    }

    // Direction, speed (m/s) and action speed rate at the current time; false when not walking
    public bool GetMoveDirSpeed(out Vector3 dir, out float speed, out float animSpeed)
    {
        dir = GetMoveDir();
        speed = 0;
        animSpeed = 1f;
        if (mSamples == null || !Walking)
        {
            return false;
        }
        float t;
        int i = GetSegment(out t);
        speed = Mathf.Lerp(mSamples[i].Speed, mSamples[i + 1].Speed, t);
        animSpeed = UEPlayerUtil.GetMoveActPlaySpeed(speed, false);
        return true;
    }

    // The curve's samples carry no special moves
    public SPECIAL_MOVE GetSpecialMoveFlag(bool next)
    {
        return SPECIAL_MOVE.SPECIAL_PM_NONE;
    }
}
