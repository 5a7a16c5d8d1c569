/*
 * Lists the fighters of a starting 3v3 fight in two labels by faction and counts the given seconds
 * down each frame, closing at zero. The countdown starts only when UpdataInfo is called; until
 * then Tick does nothing.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The start of a 3v3 arena fight: both sides' fighters (name, level) and the countdown.
/// </summary>
public class DlgArena3V3Start : DlgPanel
{
    public UILabel[] SideLabels = new UILabel[2];
    public UILabel CountDownLabel;

    private float mCountDown = 0;

    public void UpdataInfo(UEGSS2CArenaStart.battle_info[] infos, int countDown)
    {
        StringBuilder[] sides = new StringBuilder[] { new StringBuilder(), new StringBuilder() };
        for (int i = 0; infos != null && i < infos.Length; i++)
        {
            // Faction 0 goes to the first label and every other faction value goes to the second.
            int side = infos[i].battle_faction == 0 ? 0 : 1;
            sides[side].Append(infos[i].name).Append(" Lv.").Append(infos[i].level).Append('\n');
        }
        for (int i = 0; SideLabels != null && i < SideLabels.Length && i < sides.Length; i++)
        {
            if (SideLabels[i] != null)
            {
                SideLabels[i].text = sides[i].ToString();
            }
        }
        mCountDown = countDown;
    }

    protected override void Tick()
    {
        base.Tick();
        // With the countdown at zero, either never set or already finished, Tick stays idle and
        // the dialog does not close itself.
        if (mCountDown <= 0)
        {
            return;
        }
        mCountDown -= Time.deltaTime;
        if (CountDownLabel != null)
        {
            // Rounds up, so 2.3 seconds left shows 3, and the frame that closes the dialog shows
            // 0.
            CountDownLabel.text = Mathf.CeilToInt(Mathf.Max(0, mCountDown)).ToString();
        }
        if (mCountDown <= 0)
        {
            Close();
        }
    }
}
