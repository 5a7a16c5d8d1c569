/*
 * Tab cell for one passive skill. Init stores the skill, sets its icon (greyed while the skill is
 * locked) and shows the red point when the skill can be unlocked or upgraded. A click reaches the
 * base tab only for a skill with a positive id.
 */
using System;
using UnityEngine;

public class DlgPassiveSkillCell : DlgTabCell
{
    public UISprite _skillIcon;
    public UESkillPassive SkillData;


    public void Init(UESkillPassive skill)
    {
        // A null skill leaves the previous SkillData and visuals in place.
        if (skill == null) return;
        SkillData = skill;
        UEPassiveSkillMan skillMan = UEGlobal.GetPassiveSkillMan();
        if (skillMan == null)
        {
            DisableAll();
            if (_skillIcon != null)
            {
                _skillIcon.gameObject.SetActive(false);
            }
            return;
        }
        if (_skillIcon == null)
        {
            // Falls back to a child named Icon when no sprite is assigned.
            _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(this.gameObject, "Icon");
        }
        if (_skillIcon != null)
        {
            UEUITools.SetSpriteName(_skillIcon, UESkill.GetIconName((UInt32)SkillData.GetSkillID()));
            _skillIcon.SetGray(SkillData.IsLocked());
        }

       
        ShowRedPoint(SkillData.CanUnlockOrUpgrade());
    }

    void DisableAll()
    {
        ShowRedPoint(false);
    }
    
    public override void OnClickCell()
    {
        if (SkillData != null)
        {
            // A skill id of zero or less shows an error notice instead of selecting the tab.
            if (SkillData.GetSkillID() > 0)
            {
                base.OnClickCell();
            }
            else
                UEGlobal.ShowNotify("no rune", DlgTipMan.MessageType.ERROR);
                
        }
    }
}
