using UnityEngine;

/// <summary>
/// The skill buttons of the main screen: one a shortcut button, showing the skill due on it and
/// its cool-down; a press casts it, and a combo chain shows its steps (DlgSkillSequence).
/// </summary>
public class DlgMainSkill : DlgChild
{
    public DlgButton[] SkillBtns;
    public UISprite[] SkillIcons;
    public UISprite[] CoolDownMasks;

    private bool mEnable = true;

    public override void OnInit()
    {
        base.OnInit();
        for (int i = 0; SkillBtns != null && i < SkillBtns.Length; i++)
        {
            int btnId = i;
            if (SkillBtns[i] != null)
            {
                SkillBtns[i].SetOnClickCallback(delegate() { OnSkillBtnClick(btnId); });
            }
        }
        UpdateSkillBtnState(true);
    }

    protected override void Tick()
    {
        base.Tick();
        // the skill due on a button follows the learnt skills and the combo chain
        UpdateSkillBtnState(mEnable);
        UEHostCoolTime coolTime = UEGlobal.GetCoolTimeMan();
        for (int i = 0; coolTime != null && CoolDownMasks != null && i < CoolDownMasks.Length; i++)
        {
            UESkill skill = UEGlobal.GetActiveSkillID(i);
            UEHostCoolTime.CoolTime ct = skill != null ? coolTime.GetSkillCT(skill.ID) : null;
            if (CoolDownMasks[i] != null)
            {
                CoolDownMasks[i].fillAmount = ct != null && ct.MaxTime > 0 ? (float)ct.CurTime / ct.MaxTime : 0;
            }
        }
    }

    /// <summary>
    /// Redraws each button's skill; enable false greys them all (no casting now).
    /// </summary>
    public void UpdateSkillBtnState(bool enable)
    {
        mEnable = enable;
        for (int i = 0; SkillBtns != null && i < SkillBtns.Length; i++)
        {
            UESkill skill = UEGlobal.GetActiveSkillID(i);
            if (SkillIcons != null && i < SkillIcons.Length && SkillIcons[i] != null)
            {
                UEUITools.SetSpriteName(SkillIcons[i], skill != null ? UESkill.GetIconName((uint)skill.ID) : string.Empty);
            }
            if (SkillBtns[i] != null)
            {
                SkillBtns[i].SetEnable(enable && skill != null, true);
            }
        }
    }

    private void OnSkillBtnClick(int btnId)
    {
        UESkill skill = UEGlobal.GetActiveSkillID(btnId);
        UEShortcutSkill shortcut = UEShortcutMan.Get().GetNormalSCSet().GetShortcut(btnId) as UEShortcutSkill;
        if (skill == null || shortcut == null)
        {
            return;
        }
        shortcut.Execute();
        DlgSkillSequence sequence = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (sequence != null)
        {
            sequence.ShowSkillSeq(shortcut, skill.ID);
        }
    }
}
