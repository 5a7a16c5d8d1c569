/*
 * UnlockHorInfo wraps one unlocked horcrux's id, stage, per-attribute star counts and break
 * progress, and lazily caches its stage config and attribute-open info through UEHostHorcrux.
 * GetStageType uses the star counts to decide whether the current stage can still upgrade, is
 * ready to break, or is at max. CheckUpgrade and CheckBreak gate those actions on that type plus
 * item, money, level and power checks, optionally showing an error notice. UnLockCondition reports
 * progress toward one unlock requirement, which is a count of activated horcruxes, an item count
 * or a task completion count, and CanActive compares that progress with its target.
 */
using System.Collections.Generic;

public class UnlockHorInfo
{
    public UnlockHorInfo(uint tid)
    {
        HorcruxId = tid;
        HorcruxStage = 1;
        breakPro = 0;
        // Eight star slots, all starting at zero.
        HorcruxStars = new byte[8];
    }
    private int mHorcruxStage;
    /// <summary>
    /// Cached by GetStageConfig. Only the HorcruxStage setter clears it; changing HorcruxId does
    /// not.
    /// </summary>
    private HORCRUX_STAGE_CONFIG mStageConfig;
    private List<UEHostHorcrux.ATTR_OPEN_INFO> mAttrOpenInfo;
    public uint HorcruxId;
    public byte[] HorcruxStars;
    public float breakPro;
    public uint BreakTimeStamp;

    public int HorcruxStage
    {
        get { return mHorcruxStage; }
        // Dropping the cached config makes the next GetStageConfig load the config for the new
        // stage.
        set 
        { 
            mHorcruxStage = value;
            mStageConfig = null;
        }
    }

    public HORCRUX_STAGE_CONFIG GetStageConfig()
    {
        if (mStageConfig == null)
        {
            mStageConfig = UEHostHorcrux.GetHorcruxStageConfig(HorcruxId, mHorcruxStage);
        }
        return mStageConfig;
    }

    /// <summary>
    /// Defaults to Upgrade, including when the config is missing. For example, with open items
    /// whose limits are [5,5] and stars [5,4], item 1 is below its limit, so the result is Upgrade.
    /// With stars [5,5], the result is Break if can_break is set, otherwise Max. Closed items, and
    /// items beyond the star array, are not checked.
    /// </summary>
    public UEHostHorcrux.HorcruxStageType GetStageType()
    {
        UEHostHorcrux.HorcruxStageType stageType = UEHostHorcrux.HorcruxStageType.Upgrade;
        HORCRUX_STAGE_CONFIG stageconfig = GetStageConfig();
        if (stageconfig != null)
        {
            bool isStarMax = true;
            for (int i = 0; i < stageconfig.atr_items.Length; i++)
            {
                if (stageconfig.atr_items[i].is_open
                    && i < HorcruxStars.Length
                    && HorcruxStars[i] < stageconfig.atr_items[i].upper_limit)
                {
                    isStarMax = false;
                    break;
                }
            }
            if (isStarMax)
            {
                if (stageconfig.can_break)
                {
                    stageType = UEHostHorcrux.HorcruxStageType.Break;
                }
                else
                {
                    stageType = UEHostHorcrux.HorcruxStageType.Max;
                }
            }
        }
        return stageType;
    }

    /// <summary>
    /// Checks run in order: config, stage type Upgrade, required item count, then money. The first
    /// failure returns false.
    /// </summary>
    public bool CheckUpgrade(bool showNotify = false)
    {
        HORCRUX_STAGE_CONFIG stageconfig = GetStageConfig();
        if (stageconfig == null)
        {
            return false;
        }

        if (GetStageType() != UEHostHorcrux.HorcruxStageType.Upgrade)
        {
            return false;
        }
         if (stageconfig == null)
        {
            return false;
        }

        UEHostPackSet mPackSet = UEGlobal.GetHostPackSet();
        if (mPackSet == null) {
            return false;
        }
        if(mPackSet.GetItemNum(stageconfig.up_need_item_id) < stageconfig.up_need_item_num)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HORCRUX_UPGRADE_ERR_ITEM"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        UEHostTreasure mHostTreasure = UEGlobal.GetHostTreasure();
        // showNotify is passed on, so the money check decides about its own notice.
        if (!mHostTreasure.CheckMoney(stageconfig.up_need_glod, showNotify))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks run in order: can_break, stage type Break, player level, fight power, break item
    /// count, then money. Only the first failing check is reported, so at most one of this method's
    /// notices appears per call.
    /// </summary>
    public bool CheckBreak(bool showNotify = false) 
    {
        HORCRUX_STAGE_CONFIG stageconfig = GetStageConfig();
        if (stageconfig == null)
        {
            return false;
        }
        
        if (!stageconfig.can_break)
        {
            return false;
        }

        if (GetStageType() != UEHostHorcrux.HorcruxStageType.Break)
        {
            return false;
        }

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }

        if (stageconfig.break_next_req_level > player.Level)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HORCRUX_BREAK_ERRO_LV"), stageconfig.break_next_req_level), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        if (stageconfig.break_next_req_power > player.FightPower)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HORCRUX_BREAK_ERRO_POWER"), stageconfig.break_next_req_power), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        UEHostPackSet mPackSet = UEGlobal.GetHostPackSet();
        if (mPackSet == null)
        {
            return false;
        }
        if (mPackSet.GetItemNum(stageconfig.break_next_need_item_id) < stageconfig.break_next_need_item_num)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HORCRUX_BREAK_ERRO_ITEM"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        UEHostTreasure mHostTreasure = UEGlobal.GetHostTreasure();
        if (!mHostTreasure.CheckMoney(stageconfig.break_next_need_money, showNotify))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Loaded on the first call and kept for the life of the object; stage changes do not clear it.
    /// </summary>
    public List<UEHostHorcrux.ATTR_OPEN_INFO> GetAttrOpenInfo()
    {
        if (mAttrOpenInfo == null)
        {
            mAttrOpenInfo = UEHostHorcrux.GetHorcruxAttrOpenInfo(HorcruxId);
        }
        return mAttrOpenInfo;
    }
}


/// <summary>
/// UType selects which pair of fields GetProgress reads: activeHorcruxNum, ItemId with itemNum, or
/// TaskId with TaskNum.
/// </summary>
public class UnLockCondition
{
    public UEHostHorcrux.UnlockConditionType UType;
    public uint TaskId;
    public int TaskNum;
    public uint TaskDesc;
    public uint ItemId;
    public int itemNum;

    public int activeHorcruxNum;

    public bool CanActive()
    {
        // Both values start at 0, so a target of 0, or a UType not handled in GetProgress, makes
        // this return true.
        int cur = 0;
        int max = 0;
        GetProgress(ref cur, ref max);
        if (cur >= max)
        {
            return true;
        }
        return false;
    }

    public void GetProgress(ref int cur, ref int max)
    {
        switch (UType)
        {
            case UEHostHorcrux.UnlockConditionType.horcruxNum:
                {
                    cur = GetActiveHorcrux();
                    max = activeHorcruxNum;
                    break;
                }
            case UEHostHorcrux.UnlockConditionType.item:
                {
                    cur = GetItemNum();
                    max = itemNum;
                    break;
                }
            case UEHostHorcrux.UnlockConditionType.task:
                {
                    cur = GetTaskPro();
                    max = TaskNum;
                    break;
                }
        }
    }

    /// <summary>
    /// Returns 0 when the host task manager or the task template is missing; otherwise returns the
    /// host's completion count for TaskId.
    /// </summary>
    private int GetTaskPro()
    {
        UEHostTask mUEHostTask = UEGlobal.GetHostTaskMan();
        if (mUEHostTask == null)
        {
            return 0;
        }
        
        UETaskDef.UETask mUETask = UEGlobal.GetTaskMan().GetTaskTempByID(TaskId);
        if (mUETask == null)
        {
            return 0;
        }
        int totoalComplete = mUEHostTask.GetTaskCompleteCount(TaskId);

        return totoalComplete;
    }

    private int GetItemNum()
    {
        UEHostPackSet mHostPackSet = UEGlobal.GetHostPackSet();
        if (mHostPackSet != null)
        {
            return mHostPackSet.GetItemNum(ItemId);
        }
        return 0;
    }

    /// <summary>
    /// Counts the unlocked entries whose stage has reached their config's activeStage. For example,
    /// stages [3,1] against an activeStage of 2 for both give 1. Entries without a config are not
    /// counted.
    /// </summary>
    private int GetActiveHorcrux()
    {
        int num = 0;
        UEHostHorcrux mHostHorcruxMan = UEGlobal.GetHostHorcruxMan();
        if (mHostHorcruxMan != null)
        {
            for (int i = 0; i < mHostHorcruxMan.UnlockHorList.Count; i++)
            {
                HORCRUX_CONFIG mConfig = UEHostHorcrux.GetHorcruxConfig(mHostHorcruxMan.UnlockHorList[i].HorcruxId);
                if (mConfig != null
                    && mHostHorcruxMan.UnlockHorList[i].HorcruxStage >= mConfig.activeStage)
                {
                    num += 1;
                }
            }
        }
        return num;
    }
}
