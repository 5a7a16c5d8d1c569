using System;
using UnityEngine;

/// <summary>
/// Skill learning rules read from SkillExpTypes.SKILL_LEARN.
/// </summary>
public class UESkillUtility
{
    // Which cost decides whether a skill can still be upgraded
    public enum UpgradeCheckType
    {
        Item = 0,
        Money,
        LeagueRepu,
    }

    public static SkillExpTypes.SKILL_LEARN GetSkillLearn(uint id)
    {
        return SkillExpTypes.GetLearn(id);
    }

    // Host level the skill unlocks at; 0 when it has no learn record
    public static int GetUnlockLevel(int id)
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn((uint)id);
        return learn != null ? learn.unlock_level : 0;
    }

    /// <summary>
    /// Items the upgrade from level costs; 0 at level 0 or past the table.
    /// </summary>
    public static int GetUpgradeCostItemNum(int id, int level)
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn((uint)id);
        if (learn == null)
        {
            return 0;
        }
        int index = level - 1;
        if (index >= 0 && index < learn.upgrade_tool_num.Length)
        {
            return learn.upgrade_tool_num[index];
        }
        return 0;
    }

    /// <summary>
    /// Max when the level reached the learn record's max or the table has no cost of that kind for
    /// the next upgrade.
    /// </summary>
    public static bool IsUpgradeToMaxLevel(int id, int level, UpgradeCheckType type)
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn((uint)id);
        if (learn == null)
        {
            return true;
        }
        if (level >= learn.max_level)
        {
            return true;
        }
        int index = level - 1;
        if (index < 0)
        {
            return false;
        }
        int[] costs = learn.upgrade_tool_num;
        if (type == UpgradeCheckType.Money)
        {
            costs = learn.upgradeMoney;
        }
        else if (type == UpgradeCheckType.LeagueRepu)
        {
            costs = learn.upgradeContribute;
        }
        return index >= costs.Length || costs[index] <= 0;
    }
}
