using UnityEngine;

/// <summary>
/// Newbie guide to a newly learnt skill (UEHelpHintMan's guided skill): a pointer at the skill
/// buttons with its hint; it shows once, then no other new skill is pointed out.
/// </summary>
public class DlgGuidNewSkillCtrl : DlgPanel
{
    public UILabel HintLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEHelpHintMan man = UEGlobal.GetHelpHintMan();
        if (HintLabel != null)
        {
            HintLabel.text = UEGlobal.GetString("GUIDE_NEW_SKILL");
        }
        if (man != null)
        {
            man.CanGuideSkill = false;
        }
    }
}
