/*
 * Passive skill backed by a class config entry, with a level set from outside. Its upgrade and
 * unlock checks read the passive skill manager, the host player, the treasure and the contribution
 * held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UESkillPassive : UESkillBase
{
    public UESkillPassive(CHARACTER_CLASS_CONFIG.PASSIVE_SKILL conf)
    {
        mConf = conf;
    }

    public override int GetSkillID()
    {
        if (mConf != null)
        {
            return mConf.skill_id;
        }
        return 0;
    }

    public override bool IsRune()
    {
        return false;
    }

    public void SetSkillLevel(int level)
    {
        this.level = level;
    }

    public override int GetSkillLevel()
    {
        return this.level;
    }

    public CHARACTER_CLASS_CONFIG.PASSIVE_SKILL GetConf()
    {
        return mConf;
    }

    /// <summary>
    /// Returns -1 without config, as do the other config readers below.
    /// </summary>
    public override int GetPreSkillID()
    {
        if (mConf != null)
        {
            return mConf.premise_skill_id;
        }
        return -1;
    }

    public override int GetPreSkillLevel()
    {
        if (UEGlobal.GetPassiveSkillMan() != null)
        {
            return UEGlobal.GetPassiveSkillMan().GetSkillLevel(GetPreSkillID());
        }
        return -1;
    }

    public override int GetNeedPreSkillLevel()
    {
        if (mConf != null)
        {
            return mConf.premise_skill_level;
        }
        return -1;
    }

    /// <summary>
    /// All of these must hold. The prerequisite level must be known and at least the required
    /// level, and the current level must be below both the host's level and GetMaxLevelLimit. Then
    /// either the money cost is non-negative and affordable, or the contribution cost is positive
    /// and strictly below the contribution held. A missing passive manager gives a prerequisite
    /// level of -1, which fails the first check.
    /// </summary>
    public override bool CanUpgrade()
    {
        CHARACTER_CLASS_CONFIG.PASSIVE_SKILL conf = GetConf();
        int preSkillLevel = GetPreSkillLevel();
        long costMoney = GetUpgradeCostMoney();
        int costContribute = GetUpgradeCostLeagueContribute();
        if (preSkillLevel >= 0
            && preSkillLevel >= GetNeedPreSkillLevel()
            && GetSkillLevel() < UEGlobal.GetHostPlayer().Level
            && GetSkillLevel() < GetMaxLevelLimit()
            && (costMoney >= 0 && UEGlobal.GetHostTreasure() != null && UEGlobal.GetHostTreasure().CheckMoney(costMoney) || costContribute > 0 && UEGlobal.GetHostUsingContribute() > costContribute)
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only a locked skill qualifies, and it also needs the host's level to reach the unlock level
    /// and every CanUpgrade condition to hold.
    /// </summary>
    public override bool CanUnlock()
    {
        if (!IsLocked())
        {
            return false;
        }

        if (UEGlobal.GetHostPlayer() != null)
        {
            return UEGlobal.GetHostPlayer().Level >= GetUnlockLevel() && CanUpgrade();
        }

        return false;
    }
        

    /// <summary>
    /// Grows with the related skill: an enhance step of 5 and a related level of 2 give 5 * (1 + 2)
    /// = 15. Returns -1 without config or manager, which blocks upgrades.
    /// </summary>
    public int GetMaxLevelLimit()
    {
        if (mConf != null && UEGlobal.GetPassiveSkillMan() != null)
        {
            return mConf.related_skill_enhance_lvl * (1 + UEGlobal.GetPassiveSkillMan().GetSkillLevel(mConf.related_skill_id));
        } 

        return -1;
    }

    //local data begin
    private CHARACTER_CLASS_CONFIG.PASSIVE_SKILL mConf;
    private int level;
}
