/*
 * Runs the bloodline-skill page: grid cell i shows blood skill i from the blood skill manager,
 * base skills and runes alike. A pick stores mSelect and fills the detail. There, one button
 * unlocks a locked skill or levels a learnt one, and the switch button is enabled only for a spare
 * rune. The switch sends the picked rune together with the rune the manager relates to it.
 * UpdateShow, PlayUpgradeEffect and the sound methods are public for outside callers.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// The bloodline skills: each stage's base skill and runes; picking one shows its texts and
/// level, and unlocks or upgrades it, or puts a spare rune in place of the one its stage uses.
/// </summary>
public class DlgSkillBlood : DlgPanel
{
    public DlgSimpleGridView SkillView;
    public UILabel _name;
    public UILabel _lv;
    public UILabel _desc;
    public UILabel _costLabel;
    public DlgButton UpgradeBtn;
    public DlgButton SwitchBtn;
    public string _effectPath;
    public string LevelUpSound;
    public string UnlockSound;

    private int mSelect = 0;

    public override void OnInit()
    {
        base.OnInit();
        SkillView.Init(OnCreateSkillCell, OnSelectSkillCell);
        UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        if (SwitchBtn != null)
            SwitchBtn.SetOnClickCallback(OnSwitchClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateShow();
    }

    private static UESkillBlood GetSkill(int index)
    {
        UESkillBloodMan man = UEGlobal.GetSkillBloodMan();
        // An index outside 0 to GetBloodSkillNum()-1 gives null, so cells past the last skill are
        // hidden.
        return man != null && index >= 0 && index < man.GetBloodSkillNum() ? man.GetBloodSkillByIndex(index) : null;
    }

    private void OnCreateSkillCell(DlgGridCell cell, int index)
    {
        UESkillBlood skill = GetSkill(index);
        if (skill == null)
        {
            cell.Hide();
            return;
        }
        UISprite icon = cell.GetCellComponent<UISprite>(0);
        if (icon != null)
        {
            UEUITools.SetSpriteName(icon, UESkill.GetIconName((uint)skill.GetSkillID()));
            icon.SetGray(skill.IsLocked());
        }
        cell.ShowRedPoint(skill.CanUnlockOrUpgrade());
    }

    private void OnSelectSkillCell(DlgGridCell cell, int index)
    {
        mSelect = index;
        ShowDetail();
    }

    private void ShowDetail()
    {
        UESkillBlood skill = GetSkill(mSelect);
        if (skill == null)
        {
            return;
        }
        string desc, compDesc, name, attackType, actionName, position, descDetail;
        bool useDetail;
        skill.GetDesc(out desc, out compDesc, out name, out attackType, out actionName, out position, out useDetail, out descDetail);
        _name.text = name;
        // The level is shown against its cap, for example 3/10.
        _lv.text = skill.GetSkillLevel() + "/" + skill.GetMaxLevelLimit();
        _desc.text = useDetail ? descDetail : desc;
        if (_costLabel != null)
            _costLabel.text = (skill.IsLocked() ? skill.GetUnlockCostMoney() : skill.GetUpgradeCostMoney()).ToString();
        // One button serves both actions, so its enabled state follows whichever action fits the
        // skill's lock state.
        UpgradeBtn.SetEnable(skill.IsLocked() ? skill.CanUnlock() : skill.CanUpgrade(), true);
        if (SwitchBtn != null)
            SwitchBtn.SetEnable(IsSpare(skill), true);
    }

    // A learnt rune that its stage does not use (UEGSS2CSpareBloodSkills)
    private static bool IsSpare(UESkillBlood skill)
    {
        // A spare rune is one that is learnt but not Active; locked runes and base skills never
        // count.
        return skill.IsRune() && !skill.IsLocked() && !skill.Active;
    }

    private void OnSwitchClick()
    {
        UESkillBlood skill = GetSkill(mSelect);
        UESkillBloodMan man = UEGlobal.GetSkillBloodMan();
        // Nothing is sent unless a session exists and the picked skill is still a spare rune.
        if (skill == null || man == null || UEGlobal.GetSession() == null || !IsSpare(skill))
        {
            return;
        }
        UEGSC2SSwitchBloodSKill cmd = new UEGSC2SSwitchBloodSKill();
        cmd.src = man.GetRelateRune((uint)skill.GetSkillID());
        cmd.to = (uint)skill.GetSkillID();
        UEGlobal.GetSession().SendGameData(cmd);
    }

    public void UpdateShow()
    {
        SkillView.UpdateView(mSelect);
        ShowDetail();
    }

    private void OnUpgradeClick()
    {
        UESkillBlood skill = GetSkill(mSelect);
        if (skill == null)
        {
            return;
        }
        // A locked skill gets the unlock command, and a learnt one gets the same learn command the
        // active page uses for upgrades.
        if (skill.IsLocked())
            UEC2SCmd.CmdUnlockSkill(skill.GetSkillID());
        else
            UEC2SCmd.CmdLearnSkill(skill.GetSkillID(), false, false);
    }

    public void PlayUpgradeEffect(int skillId)
    {
        UESkillBloodMan man = UEGlobal.GetSkillBloodMan();
        for (int i = 0; man != null && i < man.GetBloodSkillNum(); i++)
        {
            UESkillBlood skill = GetSkill(i);
            DlgGridCell cell = SkillView.GetCell(i);
            // The effect plays on the first cell whose skill id matches; an empty _effectPath
            // plays nothing.
            if (skill != null && skill.GetSkillID() == skillId && cell != null && !string.IsNullOrEmpty(_effectPath))
            {
                UEGlobal.AddUIEffect(_effectPath, cell.transform);
                break;
            }
        }
    }

    private void PlaySound(string path)
    {
        if (!string.IsNullOrEmpty(path) && BelraVexRoot.SoundMan != null)
        {
            BelraVexRoot.SoundMan.PlaySoundByType(path, UE_SOUND_TYPE.SOUND_ACTION, transform.position);
        }
    }

    public void playLevelUpSound()
    {
        PlaySound(LevelUpSound);
    }

    public void playUnlockSound()
    {
        PlaySound(UnlockSound);
    }
}
