/*
 * On each showing, builds one text line per 3v3 award row and puts the whole text into one label.
 * Each line has the row name, the left item's name, and the right item's name when its ID is
 * nonzero.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The 3v3 arena's rewards: each reward row (the 3v3 award rows) with its items.
/// </summary>
public class DlgArena3V3Award : DlgPanel
{
    public UILabel AwardLabel;

    public override void OnShow()
    {
        base.OnShow();
        List<UIDataAward3v3Main> rows = UIDataUtil.GetLstAward3v3Main();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            sb.Append(rows[i].name).Append(": ").Append(UEDataUtil.GetItemName((uint)rows[i].leftTid));
            // With a rightTid of 0 the line ends after the left item, for example "Row: ItemA".
            if (rows[i].rightTid != 0)
            {
                sb.Append(", ").Append(UEDataUtil.GetItemName((uint)rows[i].rightTid));
            }
            sb.Append('\n');
        }
        if (AwardLabel != null)
        {
            AwardLabel.text = sb.ToString();
        }
    }
}
