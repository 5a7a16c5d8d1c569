/*
 * On each showing, writes the chaos war award table into one label with one line per threshold.
 * Each line holds the war item and its count, then the extra item and its count when that item is
 * set.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The chaos war's rewards: for each score threshold, the war items and the item it gives (the
/// chaos war table).
/// </summary>
public class DlgChaosBattleAward : DlgPanel
{
    public UILabel AwardLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEChaorsWarMan man = UEGlobal.GetChaorsWarMan();
        CHAOS_WAR_CONFIG config = man != null ? man.GetChaorsWarConfig() : null;
        // A missing config or label leaves the text as it was.
        if (config == null || AwardLabel == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < config.awardInfos.Length; i++)
        {
            CHAOS_WAR_CONFIG.AwardInfo award = config.awardInfos[i];
            // Thresholds of 0 or below are skipped, so only positive thresholds get a line.
            if (award.threshold <= 0)
            {
                continue;
            }
            // A threshold of 100 giving 5 war items produces "100: <war item> x5".
            sb.Append(award.threshold).Append(": ").Append(UEDataUtil.GetItemName((uint)config.chaos_war_item_tid)).Append(" x").Append(award.award_chaos_war_item_num);
            if (award.award_item_tid != 0)
            {
                sb.Append(", ").Append(UEDataUtil.GetItemName((uint)award.award_item_tid)).Append(" x").Append(award.award_item_num);
            }
            sb.Append('\n');
        }
        AwardLabel.text = sb.ToString();
    }
}
