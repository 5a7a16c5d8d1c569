/*
 * Skill shown in one rune slot of a branch; its id and level are worked out on each call from the
 * rune manager and the host's skills, not stored. Non-rune slots always report their base skill.
 * Rune slots move through a chain of follow-up skills as each earlier one reaches max level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UESkillRune : UESkillBase
{
    public UESkillRune()
    {
    }

    public void SetRuneSkill(RuneSkill runeSkill)
    {
        mRuneSkill = runeSkill;
    }

    public void SetIsRune(bool isRune)
    {
        this.mIsRune = isRune;
    }

    /// <summary>
    /// A missing rune manager counts as locked and not active.
    /// </summary>
    public override bool IsLocked()
    {
        return UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().IsSkillLocked(branch, GetDefaultSkillID()) : true;
    }

    public override bool IsActived()
    {
        return UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().IsRuneActived(branch, GetDefaultSkillID(), skillType) : false;
    }

    /// <summary>
    /// The base skill's level comes from the branch data; a follow-up skill's level comes from the
    /// host's learned skills.
    /// </summary>
    public override int GetSkillLevel()
    {
        int skillId = GetSkillID();
        if (skillId == GetDefaultSkillID())
        {
            return UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillLevel(branch, skillId) : 0;
        }
        else
        {
            return UEGlobal.GetHostUserSkill() != null ? UEGlobal.GetHostUserSkill().GetSkillLevel(skillId) : 0;
        }
    }

    /// <summary>
    /// With post skills [A, B, C] and a maxed base skill: if A is not maxed it returns A; if A is
    /// maxed but B is not it returns B; if A and B are maxed it returns C, since the last entry is
    /// returned without a max check. Missing managers, no post skills or an unmaxed base skill
    /// return the base id.
    /// </summary>
    public override int GetSkillID()
    {
        int defaultSkillId = GetDefaultSkillID();

        if (!IsRune())
        {
            return defaultSkillId;
        }

        if (UEGlobal.GetSkillRuneMan() == null || UEGlobal.GetHostUserSkill() == null)
        {
            return defaultSkillId;
        }

        if (mRuneSkill.postSkillIDs == null || mRuneSkill.postSkillIDs.Length == 0)
        {
            return defaultSkillId;
        }

        //当前必须基础技能满级才有符文技能
        if (!UESkillUtility.IsUpgradeToMaxLevel(defaultSkillId, UEGlobal.GetSkillRuneMan().GetSkillLevel(branch, defaultSkillId), UESkillUtility.UpgradeCheckType.Item))
        {
            return defaultSkillId;
        }

        for (int i = 0; i < mRuneSkill.postSkillIDs.Length; i++)
        {
            if (i == mRuneSkill.postSkillIDs.Length - 1)
            {
                return mRuneSkill.postSkillIDs[i];
            }

            //非最后一个符文技能不满级，返回。
            if (!UESkillUtility.IsUpgradeToMaxLevel(mRuneSkill.postSkillIDs[i], UEGlobal.GetHostUserSkill().GetSkillLevel(mRuneSkill.postSkillIDs[i]), UESkillUtility.UpgradeCheckType.Item))
            {
                return mRuneSkill.postSkillIDs[i];
            }
        }

        //不能运行到这一行
        return defaultSkillId;
    }

    /// <summary>
    /// The first skill cell is the base skill; returns 0 when no rune skill or cells are set.
    /// </summary>
    public int GetDefaultSkillID()
    {
        if (mRuneSkill != null && mRuneSkill.skillCellList != null && mRuneSkill.skillCellList.Count > 0)
        {
            return mRuneSkill.skillCellList[0].skillId;
        }
        return 0;
    }

    public override bool IsRune()
    {
        return mIsRune;
    }

    /// <summary>
    /// btnId, skillType and runePos are filled in by BranchSkillData from the slot index.
    /// </summary>
    public int btnId = 0;
    public int skillType = 0;
    public int runePos = 0;
    private bool mIsRune = false;
    public int branch = 0;
    private RuneSkill mRuneSkill = null;

}
