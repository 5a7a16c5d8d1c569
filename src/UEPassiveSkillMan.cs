using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's passive skills: the ones of its profession (CHARACTER_CLASS_CONFIG.passive_skill),
/// with the levels the skill data and learn replies give.
/// </summary>
public class UEPassiveSkillMan
{
    private CHARACTER_CLASS_CONFIG mConf = null;
    private List<UESkillPassive> mSkills = new List<UESkillPassive>();

    public bool Init()
    {
        mSkills.Clear();
        return true;
    }

    private void InitSkills()
    {
        mSkills.Clear();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        mConf = host != null ? UEDataUtil.GetCharacterClassConfig(host.Profession) : null;
        if (mConf == null)
        {
            return;
        }
        for (int i = 0; i < mConf.passive_skill.Length; i++)
        {
            if (mConf.passive_skill[i] != null && mConf.passive_skill[i].skill_id > 0)
            {
                mSkills.Add(new UESkillPassive(mConf.passive_skill[i]));
            }
        }
    }

    /// <summary>
    /// The host's skill data: every passive skill of the profession gets its level, 0 if absent.
    /// </summary>
    public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
    {
        InitSkills();
        for (int i = 0; data != null && i < data.Length; i++)
        {
            UESkillPassive skill = GetSkillByID(data[i].idSkill);
            if (skill != null)
            {
                skill.SetSkillLevel(data[i].level);
            }
        }
    }

    public void LearnSkillRe(int skillID, int level)
    {
        UESkillPassive skill = GetSkillByID(skillID);
        if (skill != null)
        {
            skill.SetSkillLevel(level);
        }
    }

    public UESkillPassive GetSkillByID(int skillID)
    {
        for (int i = 0; i < mSkills.Count; i++)
        {
            if (mSkills[i].GetSkillID() == skillID)
            {
                return mSkills[i];
            }
        }
        return null;
    }

    public List<UESkillPassive> GetSkills()
    {
        return mSkills;
    }

    // -1 when the host has no such passive skill
    public int GetSkillLevel(int skillID)
    {
        UESkillPassive skill = GetSkillByID(skillID);
        return skill != null ? skill.GetSkillLevel() : -1;
    }

    /// <summary>
    /// Whether some passive skill can be upgraded while lagging the host level by more than offLv.
    /// </summary>
    public bool CheckPassiveSkillUpGrade(int offLv)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return false;
        }
        for (int i = 0; i < mSkills.Count; i++)
        {
            UESkillPassive skill = mSkills[i];
            if (skill.GetSkillLevel() + offLv < host.Level && (skill.IsLocked() ? skill.CanUnlock() : skill.CanUpgrade()))
            {
                return true;
            }
        }
        return false;
    }
}
