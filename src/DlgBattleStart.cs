/*
 * Counts down before a battle starts, using two clocks. Server time drives the number shown,
 * spending whole elapsed units once each. A local clock fed by Time.deltaTime closes the panel on
 * its own, even if server time stops advancing. Whichever clock runs out first closes the dialog.
 */
using UnityEngine;

public class DlgBattleStart : DlgPanel
{
    public UILabel TimeLabel;

    private float mCutDownTime;

    private bool beginTick = false;
    private int preTime = 0;

    private float mDetailTime = 0;

    public void SetCutDownTime(int time)
    {
        mCutDownTime = time;
        mDetailTime = time;
        beginTick = true;
        if (UEGlobal.GetGame() != null)
        {
            preTime = (int)UEGlobal.GetGame().GetServGMTTime();
        }

        if (TimeLabel != null)
        {
            TimeLabel.text = ((int)mCutDownTime).ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (beginTick && UEGlobal.GetGame() != null)
        {
            // Elapsed whole server-time units since the last update. preTime moves forward by the
            // same amount, so each unit is spent only once. Starting at 10 with preTime 1000, a
            // server time of 1003 shows 7.
            int devTime = (int)(UEGlobal.GetGame().GetServGMTTime() - preTime);

            if (devTime > 0)
            {
                mCutDownTime = mCutDownTime - devTime;
                preTime += devTime;

                if (mCutDownTime <= 0)
                {
                    Close();
                    return;
                }

                if (TimeLabel != null)
                {
                    TimeLabel.text = ((int)mCutDownTime).ToString();
                }
            }

            // Local fallback: it loses frame time each tick and closes the panel once it drops
            // below 0.
            mDetailTime -= Time.deltaTime;
            if (mDetailTime < 0)
            {
                Close();
            }
        }
    }
}
