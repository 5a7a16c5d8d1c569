using UnityEngine;

/// <summary>
/// Counts the time the player leaves the game alone; after a while the host's robot takes over,
/// if that is allowed here.
/// </summary>
public class UEHangUpTick
{
    public const uint HANG_UP_PERIOD = 5 * 60 * 1000;     // ms without input

    private UECounter mCounter = new UECounter();
    private bool mAutoIn = true;

    public UEHangUpTick()
    {
        mCounter.period = HANG_UP_PERIOD;
        mCounter.Reset(false);
    }

    // input came: the count starts again
    public void ResetCounter()
    {
        mCounter.Reset(false);
    }

    // whether the robot may take over (not while matching for a team)
    public void SetBoolAutoIn(bool autoIn)
    {
        mAutoIn = autoIn;
        mCounter.Reset(false);
    }

    public void Tick(uint deltime)
    {
        if (!mAutoIn || mCounter.IsFull())
        {
            return;
        }
        if (mCounter.IncCounter(deltime))
        {
            UERobot robot = UEGlobal.GetRobot();
            if (robot != null && !robot.IsRunning())
            {
                robot.SetRun(true);
            }
        }
    }
}
