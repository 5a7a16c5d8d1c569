using UnityEngine;

/// <summary>
/// The host's auto-fight. While running it picks a target (the host's auto select) and uses the
/// first skill button on it, around the place where it was started when its fight position is
/// fixed. A manual move pauses it for a while (ResetCnt).
/// </summary>
public class UERobot
{
    public enum RobotSourceType
    {
        SOURCE_MANNUAL = 0,
        SOURCE_AUTO = 1,
    }

    public class RobotConfig
    {
        // fight only within FightRange of the work position
        public bool bFixFightPos = false;
        public float FightRange = 15f;
    }

    // ms a manual move pauses the robot; ms between two actions
    private const uint PAUSE_TIME = 3000;
    private const uint ACT_PERIOD = 500;

    private RobotConfig mConfig = new RobotConfig();
    private UECounter mPauseCnt = new UECounter();
    private UECounter mActCnt = new UECounter();
    private Vector3 mWorkPos;
    private bool mRunning;

    public UERobot()
    {
        mPauseCnt.period = PAUSE_TIME;
        mPauseCnt.Reset(true);
        mActCnt.period = ACT_PERIOD;
        mActCnt.Reset(false);
    }

    public RobotSourceType Source { get; private set; }

    public RobotConfig GetConfig()
    {
        return mConfig;
    }

    public bool IsRunning()
    {
        return mRunning;
    }

    public void SetRun(bool run, RobotSourceType source = RobotSourceType.SOURCE_MANNUAL)
    {
        if (run && !mRunning)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            mWorkPos = host != null ? host.GetPos() : Vector3.zero;
            mActCnt.Reset(false);
        }
        mRunning = run;
        Source = source;
    }

    public Vector3 GetWorkPos()
    {
        return mWorkPos;
    }

    public float GetCurFightRange()
    {
        return mConfig.FightRange;
    }

    // The host moved by hand: wait before acting again
    public void ResetCnt()
    {
        mPauseCnt.Reset(false);
    }

    public void Tick(uint deltime)
    {
        if (!mRunning)
        {
            return;
        }
        if (!mPauseCnt.IncCounter(deltime) || !mActCnt.IncCounter(deltime))
        {
            return;
        }
        mActCnt.Reset(false);

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (host == null || gameRun == null || host.IsDead())
        {
            return;
        }
        UEObject target = UEGlobal.GetObject(host.GetSelTarget(), 0, true);
        if (target == null || target.IsDead())
        {
            gameRun.PostMessage((int)MSG_ID.MSG_HP_AUTOSELECT);
            return;
        }
        if (mConfig.bFixFightPos && BelraVex.UEMathUtil.MagnitudeH(target.GetPos() - mWorkPos) > mConfig.FightRange)
        {
            gameRun.PostMessage((int)MSG_ID.MSG_HP_AUTOSELECT);
            return;
        }
        gameRun.PostMessage((int)MSG_ID.MSG_CASTSKILL, 0, 0);
    }
}
