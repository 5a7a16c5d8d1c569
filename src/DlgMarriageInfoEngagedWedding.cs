using System.Text;
using UnityEngine;

/// <summary>
/// The two wedding kinds: size, cost, invitation cost and the reputation reward of each (the
/// marriage table's weddings).
/// </summary>
public class DlgMarriageInfoEngagedWedding : DlgPanel
{
    public UILabel WeddingLabel;

    public override void OnShow()
    {
        base.OnShow();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (config == null || WeddingLabel == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < config.weddings.Length; i++)
        {
            MARRIED_CONFIG.wedding w = config.weddings[i];
            if (w == null)
            {
                continue;
            }
            sb.Append(UEGlobal.GetString("MARRY_WEDDING_TYPE_" + i)).Append(": ").Append(w.size).Append(' ').Append(w.cost_num).Append(' ')
                .Append(w.invitation_cost).Append(' ').Append(w.award_repu_num).Append('\n');
        }
        WeddingLabel.text = sb.ToString();
    }
}
