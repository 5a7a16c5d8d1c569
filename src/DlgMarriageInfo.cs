/*
 * Shows the married host's partner name, marriage level and wedding kind, and a text list of the
 * couple skills. OnShow reads the partner id from the host player and the level and wedding name
 * from the marriage manager, skipping any part whose source or label is missing. DescribeSkills is
 * static and builds the skill text from every row of the marriage info table.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The married host's marriage: the partner, the marriage level and wedding kind (UEHostMarry),
/// and the couple skills (the marriage info rows).
/// </summary>
public class DlgMarriageInfo : DlgPanel
{
    public UILabel SpouseLabel;
    public UILabel LevelLabel;
    public UILabel WeddingLabel;
    public UILabel SkillLabel;

    // Each couple skill: "name: description".
    public static string DescribeSkills()
    {
        // Each row carries up to four skill name and description pairs in separate numbered
        // fields.
        List<UIDataMarriageInfo> rows = UIDataUtil.GetLstMarriageInfo();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            // The names and descriptions are gathered into parallel arrays so one loop can walk
            // all four slots.
            string[] names = new string[] { rows[i].SKillName1, rows[i].SKillName2, rows[i].SKillName3, rows[i].SKillName4 };
            string[] descs = new string[] { rows[i].SkillDesc1, rows[i].SkillDesc2, rows[i].SkillDesc3, rows[i].SkillDesc4 };
            for (int j = 0; j < names.Length; j++)
            {
                // Empty slots are skipped; a row with skills in slots 1 and 3 adds two lines, each
                // ending in a newline.
                if (!string.IsNullOrEmpty(names[j]))
                {
                    sb.Append(names[j]).Append(": ").Append(descs[j]).Append('\n');
                }
            }
        }
        return sb.ToString();
    }

    public override void OnShow()
    {
        base.OnShow();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEHostMarry marry = UEGlobal.GetHostMerry();
        if (SpouseLabel != null && host != null)
        {
            // The name is looked up from the host's SpouseId.
            SpouseLabel.text = UEGlobal.GetPlayerName(host.SpouseId, false);
        }
        if (marry != null)
        {
            if (LevelLabel != null)
            {
                LevelLabel.text = marry.GetCurMarryLv().ToString();
            }
            if (WeddingLabel != null)
            {
                WeddingLabel.text = marry.GetHostWedTypeName();
            }
        }
        if (SkillLabel != null)
        {
            SkillLabel.text = DescribeSkills();
        }
    }
}
