/*
 * Builds an achievement log string by appending three key-value pairs to the base log's text. Each
 * key and each value is passed through GetQuotationMark, and the two are joined by a colon.
 */
using System.Text;

/// <summary>
/// Achievement log: the category, name and id of the achievement.
/// </summary>
public class UEGrowthyAchievementLog : UEGrowthyLog
{
    public UEGrowthyAchievementLog(GROWTHY_ACHIEVEMENT_TAG tag)
    {
        mLTag = tag.ToString();
    }

    public GROWTHY_ACHIEVEMENT_CAT LCat { get; set; }
    public string Name { get; set; }
    public string ID { get; set; }

    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(LCat.ToString()) + ",");
        sb.Append(GetQuotationMark("L_NM") + ":" + GetQuotationMark(Name) + ",");
        // The last pair has no trailing comma, so it closes the appended list.
        sb.Append(GetQuotationMark("L_ID") + ":" + GetQuotationMark(ID));
        return sb.ToString();
    }
}
