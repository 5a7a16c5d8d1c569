using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Fight power advice, opened after a death, a failed dungeon or a lost match: for the host's
/// level (the fight power helper rows), each part's power against the power advised, weakest
/// first, so the player knows what to raise.
/// </summary>
public class DlgFightPower : DlgPanel
{
    public UILabel ReasonLabel;
    public UILabel AdviceLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEFightPowerMan man = UEGlobal.GetFightPowerMan();
        if (ReasonLabel != null && man != null)
        {
            ReasonLabel.text = UEGlobal.GetString("FIGHT_POWER_REASON_" + man.CurOpenType);
        }
        UIDataFPHelper row = GetRow(UEGlobal.GetHostPlayerLevel());
        if (AdviceLabel == null || row == null || man == null)
        {
            return;
        }
        List<KeyValuePair<UEFightPowerMan.FPType, float>> shares = new List<KeyValuePair<UEFightPowerMan.FPType, float>>();
        AddShare(shares, man, UEFightPowerMan.FPType.EQUIP, row.equipFP);
        AddShare(shares, man, UEFightPowerMan.FPType.SKILL, row.skillFP);
        AddShare(shares, man, UEFightPowerMan.FPType.SERVANT, row.servantFP);
        AddShare(shares, man, UEFightPowerMan.FPType.MOUNT, row.mountFP);
        AddShare(shares, man, UEFightPowerMan.FPType.WING, row.wingFP);
        shares.Sort(delegate(KeyValuePair<UEFightPowerMan.FPType, float> a, KeyValuePair<UEFightPowerMan.FPType, float> b) { return a.Value.CompareTo(b.Value); });
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < shares.Count; i++)
        {
            sb.Append(UEGlobal.GetString("FIGHT_POWER_" + shares[i].Key)).Append(' ').Append(Mathf.RoundToInt(shares[i].Value * 100)).Append("%\n");
        }
        AdviceLabel.text = sb.ToString();
    }

    // The row of the highest level not above the host's.
    static UIDataFPHelper GetRow(int level)
    {
        List<UIDataFPHelper> rows = UIDataUtil.GetLstFPHelper();
        UIDataFPHelper best = null;
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].level <= level && (best == null || rows[i].level > best.level))
            {
                best = rows[i];
            }
        }
        return best;
    }

    static void AddShare(List<KeyValuePair<UEFightPowerMan.FPType, float>> shares, UEFightPowerMan man, UEFightPowerMan.FPType type, int advised)
    {
        int power;
        man.mFightPower.TryGetValue(type, out power);
        shares.Add(new KeyValuePair<UEFightPowerMan.FPType, float>(type, advised > 0 ? (float)power / advised : 1.0f));
    }
}
