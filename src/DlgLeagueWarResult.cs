/*
 * Shows the outcome of a free league war. SetResult fills experience, score and kp once, while the
 * winner's league name is re-read from the league manager on every Tick.
 */
using UnityEngine;

public class DlgLeagueWarResult : DlgPanel
{
    public UILabel LeagueName;
    public UILabel Exp;
    public UILabel Score;
    public UILabel Kp;

    public DlgButton ExistBtn;

    UEGSS2CLeagueFreeWarResult mCmd;

    public override void OnInit()
    {
        base.OnInit();
        if (ExistBtn != null)
        {
            ExistBtn.SetOnClickCallback(Close);
        }
    }

    public void SetResult(UEGSS2CLeagueFreeWarResult cmd)
    {
        mCmd = cmd;
        // A null result leaves the labels unset and stops Tick from writing the league name.
        if (mCmd == null)
            return;

        if (Exp != null)
        {
            Exp.text = mCmd.exp.ToString();
        }

        if (Score != null)
        {
            Score.text = mCmd.score.ToString();
        }

        if (Kp != null)
        {
            Kp.text = mCmd.kp.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (LeagueName != null && mCmd != null&&UEGlobal.GetLeagueMan() != null)
        {
            LeagueName.text = UEGlobal.GetLeagueMan().GetLeagueName(mCmd.winner);
        }
    }

}
