/*
 * Shared base for skill entries, providing cost lookups and unlock and upgrade checks. Subclasses
 * supply the ID, the rune flag, the current level and the premise data, and costs are read from
 * the skill's learn record found by ID. CanUnlockOrUpgrade chooses between CanUnlock and
 * CanUpgrade depending on whether the level is 0. Affordability is checked against the host's
 * treasury and normal pack at the moment of the call.
 */
using System;
using BelraVex;
using Network.Packet.ServerPacket;

public abstract class UESkillBase
{
    public abstract int GetSkillID();
    public abstract bool IsRune(); 
    protected UESkillBase() { }

    /// <summary>
    /// All three premise getters default to -1, so the premise comparison in CanUnlock passes for
    /// subclasses that do not override them.
    /// </summary>
    public virtual int GetPreSkillID() { return -1; }
    public virtual int GetPreSkillLevel() { return -1; }
    public virtual int GetNeedPreSkillLevel() { return -1; }

    public Int64 GetUpgradeCostMoney()
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn();
        if (learn == null)
        {
            return 0;
        }

        // Cost arrays are indexed by current level minus one. Example: at level 3, upgradeMoney[2]
        // is the cost of going from 3 to 4. At level 0 the index is -1, so the result is 0.
        int index = GetSkillLevel() - 1;
        if (index >= 0 && index < learn.upgradeMoney.Length)
        {
            return learn.upgradeMoney[index];
        }

        return 0;
    }
    public int GetUnlockCostMoney()
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn();
        if (learn == null)
        {
            return 0;
        }
        return learn.init_unlock_money;

    }
    public UInt32 GetUnlockCostItemId() 
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn();
        if (learn == null)
        {
            BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
            return 0;
        }

        return (UInt32)learn.init_unlock_tool_id;
    }
    public int GetUnlockCostItemNum()
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn();
        if (learn == null)
        {
            BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
            // Returns -1 when the learn record is missing, so the item count check in CanUnlock
            // passes for any non-negative count.
            return -1;
        }

        return learn.init_unlock_tool_num;
    }
    public int GetUnlockLevel()
    {
        return UESkillUtility.GetUnlockLevel(GetSkillID());
    }
    public virtual int GetSkillLevel()
    {
        return 0;
    }
    public int GetUpgradeCostItemID()
    {
        SkillExpTypes.SKILL_LEARN learn = GetSkillLearn();
        if (learn == null)
        {
            BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
            return 0;
        }

        return learn.upgrade_tool_id;
    }
    public int GetUpgradeCostItemNum()
    {
        return UESkillUtility.GetUpgradeCostItemNum(GetSkillID(), GetSkillLevel());
    }
    public virtual bool IsUpgradeToMaxLevel()
    {
        return UESkillUtility.IsUpgradeToMaxLevel(GetSkillID(), GetSkillLevel(), UESkillUtility.UpgradeCheckType.Item);
    }

    /// <summary>
    /// A level of 0 means the skill is locked; subclasses may add further conditions.
    /// </summary>
    public virtual bool IsLocked()
    {
        return 0 == GetSkillLevel();
    }
    public virtual bool IsActived()
    {
        return false;
    } 

    public void GetDesc(out string desc, out string compDesc, out string name, out string attackType, out string actionName, out string postion, out bool useDetail, out string descDetail)
    {
        UESkill.GetDesc(GetSkillID(), GetSkillLevel(), out desc, out compDesc, out name, out attackType, out actionName, out postion,out useDetail,out descDetail);        
    }

    public SkillExpTypes.SKILL_LEARN GetSkillLearn()
    {
        return UESkillUtility.GetSkillLearn((UInt32)GetSkillID());
    }
    /// <summary>
    /// Returns false once the skill is unlocked. A check is skipped when its data source is absent:
    /// the level check when there is no host player, and the item and money checks together when
    /// there is no normal pack.
    /// </summary>
    public virtual bool CanUnlock()
    {
        if (!IsLocked())
        {
            return false;
        }

        // level
        if (UEGlobal.GetHostPlayer() != null)
        {
            if (UEGlobal.GetHostPlayer().Level < GetUnlockLevel())
            {
                return false;
            }
        }

        // item and money
        UEInventory pack_normal = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack_normal != null)
        {
            int curNum = pack_normal.GetItemTotalNum(GetUnlockCostItemId());
            if (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckMoney(GetUnlockCostMoney(),false) || curNum < GetUnlockCostItemNum())
            {
                return false;
            }
        }

        // premise skill
        if (this.GetPreSkillLevel() < this.GetNeedPreSkillLevel())
        {
            return false;
        }
        
        return true;
    }
    public virtual bool CanUpgrade()
    {
        // skill level limit 
        int curLevel = GetSkillLevel();
        int upgradeLevel = curLevel + 1;
        // The target level is rejected if it is below 1, above the skill's maximum, or above the
        // host player's level. The upgradeLevel <= curLevel test only fires when curLevel + 1
        // wraps at Int32.MaxValue. Example: at level 4, with max 10 and player level 4, level 5 is
        // rejected.
        if (upgradeLevel < 1 ||
            upgradeLevel > UESkill.GetSkillLevelMax((UInt32)GetSkillID()) ||                
            upgradeLevel <= curLevel ||
            upgradeLevel > UEGlobal.GetHostPlayerLevel())
        {
            return false;
        }

        // money
        if (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckMoney(GetUpgradeCostMoney(),false))
        {
            return false;
        }

        // item
        UEInventory pack_normal = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        // When there is no normal pack, the item check is skipped and only the level and money
        // checks apply.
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
    public bool CanUnlockOrUpgrade()
    {
        if (IsLocked())
        {
            return CanUnlock();
        }
        return CanUpgrade();
    }

    public int GetUpgradeCostLeagueContribute()
    {
        var learn = GetSkillLearn();
        if (learn == null)
        {
            return 0;
        }

        // Uses the same level-minus-one indexing as GetUpgradeCostMoney, so level 0 or an index
        // past the array end costs 0.
        int index = GetSkillLevel() - 1;
        int currentLevelCost = 0;
        if (index >= 0 && index < learn.upgradeContribute.Length)
        {
            currentLevelCost = learn.upgradeContribute[index];
        }

        return currentLevelCost;
    }
}
