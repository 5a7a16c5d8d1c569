/*
 * Sums the shown attack, defence, hp and fight power of every servant in the host's summon slots
 * each time the panel shows, and writes the four totals to its labels.
 */
using UnityEngine;

/// <summary>
/// The attributes the summoned servants give together: attack, defence, hp and fight power.
/// </summary>
public class DlgServantProperty : DlgPanel
{
    public UILabel _attackLabel;
    public UILabel _defenceLabel;
    public UILabel _hpLabel;
    public UILabel _powerLabel;

    public override void OnShow()
    {
        base.OnShow();
        int attack = 0, defence = 0, hp = 0, power = 0;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // The null test sits in the loop condition, so with no host servant data the loop never
        // runs and all four labels read 0; empty slots are skipped below.
        for (int i = 0; hostServant != null && i < UEServantDef.MAX_SUMMON_LOCATION; i++)
        {
            UEHostServant.ServantItem item = hostServant.GetSummonServant(i);
            if (item == null)
                continue;
            attack += item.GetShowAttack();
            defence += item.GetShowDefence();
            hp += item.GetShowHP();
            power += item.GetShowFightPower();
        }
        _attackLabel.text = attack.ToString();
        _defenceLabel.text = defence.ToString();
        _hpLabel.text = hp.ToString();
        _powerLabel.text = power.ToString();
    }
}
