/*
 * Shows one servant skill: it sets the icon from the skill id, then finds the row with the same
 * tid in the servant-skill list and formats its use and comparison texts with their numbers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A servant skill shown large: icon, name and its texts (the servantSkill table).
/// </summary>
public class DlgServantSkillInfo : DlgPanel
{
    public UISprite _icon;
    public UILabel _nameLabel;
    public UILabel _useDescLabel;
    public UILabel _compDescLabel;

    public void ShowSkill(uint skillId)
    {
        if (_icon != null)
            UEUITools.SetSpriteName(_icon, UESkill.GetIconName(skillId));
        List<UIDataServantSkill> rows = UIDataUtil.GetLstServantSkill();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].tid == skillId)
            {
                _nameLabel.text = rows[i].name;
                _useDescLabel.text = string.Format(rows[i].useDesc, rows[i].descNum);
                if (_compDescLabel != null)
                    _compDescLabel.text = string.Format(rows[i].compDesc, rows[i].compDescNum);
                return;
            }
        }
        // When no row matches, only the name and use text are blanked; the comparison label and
        // the icon keep what they held.
        _nameLabel.text = string.Empty;
        _useDescLabel.text = string.Empty;
    }

    protected override void OnClickOuterArea()
    {
        Close();
    }
}
