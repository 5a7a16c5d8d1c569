using UnityEngine;

/// <summary>
/// A new best rank on the offline arena ladder and the bound diamonds it gives.
/// </summary>
public class DlgArenaBestRanking : DlgPanel
{
    public UILabel RankLabel;
    public UILabel BindCashLabel;

    public void Init(int rank, int bindCash)
    {
        if (RankLabel != null)
        {
            RankLabel.text = rank.ToString();
        }
        if (BindCashLabel != null)
        {
            BindCashLabel.text = bindCash.ToString();
        }
    }
}
