/*
 * Reads the arena config and writes its money and cash award tables into two labels. Each award
 * band becomes one text line listing every nonzero item by name and count. Nothing is written when
 * the config is missing.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The offline arena's daily rewards by rank: the money and the diamond reward of each rank band
/// (the arena table's awards).
/// </summary>
public class DlgArenaAwardInfo : DlgPanel
{
    public UILabel MoneyAwardLabel;
    public UILabel CashAwardLabel;

    public override void OnShow()
    {
        base.OnShow();
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config == null)
        {
            return;
        }
        if (MoneyAwardLabel != null)
        {
            MoneyAwardLabel.text = Describe(config.moneyAwards);
        }
        if (CashAwardLabel != null)
        {
            CashAwardLabel.text = Describe(config.cashAwards);
        }
    }

    /// <summary>
    /// Each band gives one line, which is empty if all its IDs are 0; an item named X with mount 2
    /// appends "X x2  ".
    /// </summary>
    static string Describe(ARENA_CONFIG.Arena_Award[] awards)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; awards != null && i < awards.Length; i++)
        {
            for (int j = 0; awards[i].awards != null && j < awards[i].awards.Length; j++)
            {
                if (awards[i].awards[j].id != 0)
                {
                    sb.Append(UEDataUtil.GetItemName((uint)awards[i].awards[j].id)).Append(" x").Append(awards[i].awards[j].mount).Append("  ");
                }
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
