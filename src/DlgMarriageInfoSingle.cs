using UnityEngine;

/// <summary>
/// Marriage for a single host: what an engagement asks (level and the engagement item, from the
/// marriage table) and the couple skills a marriage brings (the marriage info rows).
/// </summary>
public class DlgMarriageInfoSingle : DlgPanel
{
    public UILabel NeedLabel;
    public UILabel SkillLabel;

    public override void OnShow()
    {
        base.OnShow();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (NeedLabel != null && config != null)
        {
            NeedLabel.text = string.Format(UEGlobal.GetString("MARRY_ENGAGE_NEED"), config.engage_role_lv, UEDataUtil.GetItemName((uint)config.engage_item_id), config.engage_item_num);
        }
        if (SkillLabel != null)
        {
            SkillLabel.text = DlgMarriageInfo.DescribeSkills();
        }
    }
}
