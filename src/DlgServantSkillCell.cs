/*
 * A grid cell that shows one servant skill's icon and unlock level, and on a click opens
 * DlgServantSkillInfo with that skill's id.
 */
using UnityEngine;

/// <summary>
/// One skill of a servant: its icon and the level it unlocks at; a press shows it large.
/// </summary>
public class DlgServantSkillCell : DlgGridCell
{
    public UISprite _icon;
    public UILabel _reqLevelLabel;

    private SERVANT_CONFIG.SERVANT_SKILL mSkill;

    public override void OnInit()
    {
        base.OnInit();
        SetOnClickCallback(OnCellClick);
    }

    /// <summary>
    /// A null skill blanks the icon and label and leaves mSkill null, so OnCellClick then does
    /// nothing.
    /// </summary>
    public void InitSkill(SERVANT_CONFIG.SERVANT_SKILL skill)
    {
        mSkill = skill;
        if (_icon != null)
            UEUITools.SetSpriteName(_icon, skill != null ? UESkill.GetIconName(skill.skill_id) : string.Empty);
        if (_reqLevelLabel != null)
            _reqLevelLabel.text = skill != null ? string.Format(UEGlobal.GetString("SERVANT_SKILL_REQ_LEVEL"), skill.active_req_level) : string.Empty;
    }

    private void OnCellClick()
    {
        if (mSkill == null)
        {
            return;
        }
        DlgServantSkillInfo dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantSkillInfo>(false);
        if (dlg != null)
        {
            dlg.ShowSkill(mSkill.skill_id);
        }
    }
}
