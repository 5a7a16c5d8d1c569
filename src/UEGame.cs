using System;
using UnityEngine;
using BelraVex;

// The game: creates its parts at start and ticks them each frame
public class UEGame
{
    private UEGameRun mGameRun = null;
    private uint mTickTime = 0;             // this frame's game time, in ms
    private uint mRealTickTime = 0;         // this frame's real time, in ms
    private uint mLastRealTime = 0;

    public UEGameRun GameRun
    {
        get { return mGameRun; }
    }

    public uint TickTime
    {
        get { return mTickTime; }
    }

    public uint RealTickTime
    {
        get { return mRealTickTime; }
    }

    public bool Init()
    {
        mLastRealTime = (uint)(Time.realtimeSinceStartup * 1000);
        mGameRun = new UEGameRun();
        return true;
    }

    public void Tick()
    {
        uint now = (uint)(Time.realtimeSinceStartup * 1000);
        mRealTickTime = now - mLastRealTime;
        mLastRealTime = now;
        mTickTime = (uint)(Time.deltaTime * 1000);
    }

    public void Release()
    {
        mGameRun = null;
    }
}
