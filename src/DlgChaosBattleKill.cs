/*
 * Shows the killer and victim names from a chaos war info command. It closes itself SHOW_TIME
 * seconds after the last Refresh, and each Refresh restarts that timer.
 */
using UnityEngine;

/// <summary>
/// A kill notice in a fight (chaos war, arena): who killed whom; it goes after SHOW_TIME.
/// </summary>
public class DlgChaosBattleKill : DlgPanel
{
    public const float SHOW_TIME = 2.5f;

    public UILabel KillerLabel;
    public UILabel VictimLabel;

    private float mLeftTime = 0;

    public void Refresh(UEGSCmd info)
    {
        UEGSS2CChaosWarInfo chaos = info as UEGSS2CChaosWarInfo;
        if (chaos != null)
        {
            // Commands of any other type keep the old names but still restart the timer.
            SetNames(chaos.killerInfo.name, chaos.victimInfo.name);
        }
        mLeftTime = SHOW_TIME;
    }

    void SetNames(string killer, string victim)
    {
        if (KillerLabel != null)
        {
            KillerLabel.text = killer;
        }
        if (VictimLabel != null)
        {
            VictimLabel.text = victim;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Before any Refresh the time is 0, so the panel does not close itself.
        if (mLeftTime > 0)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                Close();
            }
        }
    }
}
