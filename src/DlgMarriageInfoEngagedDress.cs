using UnityEngine;

/// <summary>
/// The wedding dress the couple wears at the wedding (the marriage table's dress), shown on a
/// preview of the host.
/// </summary>
public class DlgMarriageInfoEngagedDress : DlgPanel
{
    public UILabel DressLabel;
    public DlgSkinDemoPlayer Preview;

    public override void OnShow()
    {
        base.OnShow();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (config == null)
        {
            return;
        }
        if (DressLabel != null)
        {
            DressLabel.text = UEDataUtil.GetItemName((uint)config.marry_dressId);
        }
        if (Preview != null)
        {
            Preview.Init(config.marry_dressId);
        }
    }
}
