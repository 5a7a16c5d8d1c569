/*
 * Shows the passive skills from the passive skill manager as grid cells, each filled by its own
 * Init, and keeps the picked index in mSelect. The detail shows the name, the level against its
 * cap, the text and the upgrade cost. The upgrade button sends a learn command for the picked
 * skill, and UpdateShow and PlayUpgradeEffect let outside callers redraw the page and mark a cell.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's passive skills: one cell a skill; picking one shows its texts, level, cap and cost,
/// and upgrades it.
/// </summary>
public class DlgSkillPassive : DlgPanel
{
    public DlgSimpleGridView SkillView;
    public UILabel _name;
    public UILabel _lv;
    public UILabel _desc;
    public UILabel _costLabel;
    public DlgButton UpgradeBtn;
    public string _effectPath;

    private int mSelect = 0;

    public override void OnInit()
    {
        base.OnInit();
        SkillView.Init(OnCreateSkillCell, OnSelectSkillCell);
        UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateShow();
    }

    private static List<UESkillPassive> GetSkills()
    {
        UEPassiveSkillMan man = UEGlobal.GetPassiveSkillMan();
        // With no manager the list is empty, so the grid hides every cell and the detail stays
        // unchanged.
        return man != null ? man.GetSkills() : new List<UESkillPassive>();
    }

    private void OnCreateSkillCell(DlgGridCell cell, int index)
    {
        List<UESkillPassive> skills = GetSkills();
        DlgPassiveSkillCell skillCell = cell as DlgPassiveSkillCell;
        // Cells beyond the list, and cells that are not a DlgPassiveSkillCell, are hidden.
        if (index >= skills.Count || skillCell == null)
        {
            cell.Hide();
            return;
        }
        skillCell.Init(skills[index]);
    }

    private void OnSelectSkillCell(DlgGridCell cell, int index)
    {
        mSelect = index;
        ShowDetail();
    }

    private void ShowDetail()
    {
        List<UESkillPassive> skills = GetSkills();
        // A pick outside the list leaves the labels as they were, for example mSelect 4 after the
        // list shrank to 3 skills.
        if (mSelect < 0 || mSelect >= skills.Count)
        {
            return;
        }
        UESkillPassive skill = skills[mSelect];
        string desc, compDesc, name, attackType, actionName, position, descDetail;
        bool useDetail;
        skill.GetDesc(out desc, out compDesc, out name, out attackType, out actionName, out position, out useDetail, out descDetail);
        _name.text = name;
        _lv.text = skill.GetSkillLevel() + "/" + skill.GetMaxLevelLimit();
        _desc.text = useDetail ? descDetail : desc;
        if (_costLabel != null)
            _costLabel.text = skill.GetUpgradeCostMoney().ToString();
        // The button is enabled by CanUnlock while the skill is locked and by CanUpgrade once it
        // is learnt.
        UpgradeBtn.SetEnable(skill.IsLocked() ? skill.CanUnlock() : skill.CanUpgrade(), true);
    }

    public void UpdateShow()
    {
        SkillView.UpdateView(mSelect);
        ShowDetail();
    }

    private void OnUpgradeClick()
    {
        List<UESkillPassive> skills = GetSkills();
        if (mSelect >= 0 && mSelect < skills.Count)
        {
            UEC2SCmd.CmdLearnSkill(skills[mSelect].GetSkillID(), false, false);
        }
    }

    public void PlayUpgradeEffect(int skillId)
    {
        List<UESkillPassive> skills = GetSkills();
        for (int i = 0; i < skills.Count; i++)
        {
            DlgGridCell cell = SkillView.GetCell(i);
            // Skills are matched by id, so the effect lands on that skill's cell wherever it sits,
            // and the scan stops at the first match.
            if (skills[i].GetSkillID() == skillId && cell != null && !string.IsNullOrEmpty(_effectPath))
            {
                UEGlobal.AddUIEffect(_effectPath, cell.transform);
                break;
            }
        }
    }
}
