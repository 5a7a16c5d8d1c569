/*
 * Lists an equipment's addon attributes, merged across its addon packs by UEGlobal, one formatted
 * line per merged type. A null equipment closes the panel, and so does a click outside it.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The extra (addon) attributes of an equipment, merged by type.
/// </summary>
public class DlgEquipHoverPropPreview : DlgPanel
{
    public UILabel _nameLabel;
    public UILabel _propLabel;

    public void ShowEquip(UEIvtrEquip equip)
    {
        if (equip == null)
        {
            Close();
            return;
        }
        if (_nameLabel != null)
        {
            _nameLabel.text = equip.GetNameWithColor();
        }
        List<UEIvtrEquip.AddonProp> props = UEGlobal.GetAddonPropsMergedByAddonPackIDs(equip.AddonPacks);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < props.Count; i++)
        {
            // Float values are shown as percent with at most two decimals: 0.125 becomes 12.5% and
            // 0.1 becomes 10%.
            string value = props[i].isInt ? props[i].intValue.ToString() : (props[i].floatValue * 100).ToString("0.##") + "%";
            sb.Append(string.Format(UEGlobal.GetString("EQUIP_ADDON_PROP_" + props[i].type), value)).Append('\n');
        }
        if (_propLabel != null)
        {
            _propLabel.text = sb.ToString();
        }
    }

    protected override void OnClickOuterArea()
    {
        Close();
    }
}
