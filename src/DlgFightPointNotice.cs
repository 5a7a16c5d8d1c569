/*
 * Lists each fight power difference the power manager holds as one localized line when the panel
 * shows, then counts ShowTime seconds down in Tick and closes itself at zero. The text is rebuilt
 * on every show, so the label reflects the manager's list at that moment.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Which parts of the host's fight power changed and by how much (UEFightPowerMan's differences).
/// </summary>
public class DlgFightPointNotice : DlgPanel
{
    public UILabel DiffLabel;
    public float ShowTime = 3.0f;

    private float mLeftTime = 0;

    public override void OnShow()
    {
        base.OnShow();
        UEFightPowerMan man = UEGlobal.GetFightPowerMan();
        StringBuilder sb = new StringBuilder();
        if (man != null)
        {
            List<KeyValuePair<UEFightPowerMan.FPType, int>> diffs = man.FPDifferList;
            for (int i = 0; i < diffs.Count; i++)
            {
                // Zero and positive values get an explicit plus and negative values print their
                // own minus, so 120 gives " +120" and -30 gives " -30".
                sb.Append(UEGlobal.GetString("FIGHT_POWER_" + diffs[i].Key)).Append(diffs[i].Value >= 0 ? " +" : " ").Append(diffs[i].Value).Append('\n');
            }
        }
        if (DiffLabel != null)
        {
            DiffLabel.text = sb.ToString();
        }
        mLeftTime = ShowTime;
    }

    protected override void Tick()
    {
        base.Tick();
        // A ShowTime of zero or less never starts the countdown, so the panel does not close
        // itself.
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
