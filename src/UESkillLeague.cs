/*
 * Skill entry for a league skill, built from a league config entry, with its level set from
 * outside. It changes the base rules: the skill also counts as locked while the host lacks the
 * configured buff, and CanUnlock always returns false. Upgrading is gated by league contribution
 * and the league skill level limit instead of money and player level.
 */
using System;

public class UESkillLeague : UESkillBase
{
    private int mLevel;
    private LEAGUE_CONFIG.league_skill mLeagueSkillConf;

    public UESkillLeague(LEAGUE_CONFIG.league_skill league_skill)
    {
        mLeagueSkillConf = league_skill;
    }

    public override int GetSkillID()
    {
        if (mLeagueSkillConf != null)
        {
            return (int)mLeagueSkillConf.skill_id;
        }
        return 0;
    }

    public override bool IsRune()
    {
        return false;
    }
    public override int GetSkillLevel()
    {
        return mLevel;
    }

    public void SetSkillLevel(int skillLevel)
    {
        mLevel = skillLevel;
    }

    public bool IsActive()
    {
        return false;
    }

    /// <summary>
    /// Falls back to Int32.MaxValue when there is no league manager, so this limit then never
    /// blocks an upgrade.
    /// </summary>
    public int GetMaxLevelLimit()
    {
        if (UEGlobal.GetSkillLeagueMan() != null)
        {
            return UEGlobal.GetSkillLeagueMan().GetLeagueSkillLevelLimit();
        }
        return Int32.MaxValue;
    }

    public LEAGUE_CASTES GetNeedLeagueCaste()
    {
        if (mLeagueSkillConf != null)
        {
            return (LEAGUE_CASTES)mLeagueSkillConf.require_league_caste;
        }
        return LEAGUE_CASTES.CASTE_RESERVE;
    }

    public UInt32 GetActiveBuffID()
    {
        if (mLeagueSkillConf != null)
        {
            return mLeagueSkillConf.buff_id;
        }
        return 0;
    }

    /// <summary>
    /// A skill at level 0 is locked; otherwise it is locked while the host lacks the skill's buff,
    /// and it reads as unlocked when there is no host player.
    /// </summary>
    public override bool IsLocked()
    {
        if (base.IsLocked())
        {
            return true;
        }

        if (UEGlobal.GetHostPlayer() != null)
        {
            return !UEGlobal.GetHostPlayer().DoHaveBuff(GetActiveBuffID());
        }
        return false;
    }

    public override bool CanUnlock()
    {
        return false;
    }

    /// <summary>
    /// True when upgrading from the current level requires a positive number of items.
    /// </summary>
    public bool IsBreak()
    {
        return GetUpgradeCostItemNum() > 0;
    }
    public override bool CanUpgrade()
    {
        // skill level limit 
        int curLevel = GetSkillLevel();
        int upgradeLevel = curLevel + 1;
        if (upgradeLevel < 1
            || upgradeLevel > UESkill.GetSkillLevelMax((UInt32)GetSkillID())
            || upgradeLevel <= curLevel
            || upgradeLevel > GetMaxLevelLimit()
            )
        {
            return false;
        }

        // money
        if (UEGlobal.GetHostUsingContribute() < GetUpgradeCostLeagueContribute())
        {
            return false;
        }

        // item
        UEInventory pack_normal = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack_normal != null)
        {
            int curNum = pack_normal.GetItemTotalNum((UInt32)GetUpgradeCostItemID());
            if (curNum < GetUpgradeCostItemNum())
            {
                return false;
            }
        }

        return true;
    }

    public override bool IsUpgradeToMaxLevel()
    {
        return UESkillUtility.IsUpgradeToMaxLevel(GetSkillID(), GetSkillLevel(), UESkillUtility.UpgradeCheckType.LeagueRepu);
    }
}
