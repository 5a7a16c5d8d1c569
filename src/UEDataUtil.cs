/*
 * Provides the client's static game data through three kinds of helpers: lazily cached getters for
 * config records with fixed ids, uncached lookups of template and config records by a caller's id,
 * and a cache of item info objects. Every record lookup passes an id and an ID_SPACE to the data
 * manager reached through UEGlobal. It then narrows the result with an as cast, so a missing
 * record or a record of another type comes back as null. Cached getters store their result in a
 * static field and query again only while that field is still null, so a failed lookup is retried
 * on every call. Item name, icon, model, quality and type queries all share one IvtrCache. String
 * marshalling helpers write length-prefixed or bare encoded bytes into octet streams and decode
 * them back.
 */
using System;
using GNET;
using gnet;
using GNET.Common;
using System.Collections.Generic;
public class UEDataUtil
{
    /// <summary>
    /// Maps item template ids to UEIvtrItem objects built once from local data, so repeated queries
    /// for the same tid reuse one object instead of recreating it.
    /// </summary>
    public class IvtrCache
    {
        /// <summary>
        /// Caps the stored entries. Once the dictionary holds this many items, new tids are still
        /// built and returned but not stored, so each later query for them builds the item again.
        /// </summary>
        public const int MAX_SIZE = 10000;
        Dictionary<uint, UEIvtrItem> itemDic;
        public IvtrCache()
        {
            itemDic = new Dictionary<uint, UEIvtrItem>();
        }

        public UEIvtrItem GetItemInfo(uint tid)
        {
            // tid is unsigned, so this test only rejects 0, and a zero id returns null without
            // touching the dictionary.
            if (tid <= 0)
                return null;

            UEIvtrItem ret;
            if (itemDic.TryGetValue(tid, out ret))
                return ret;

            // On a miss, the item is created from the tid with the fixed arguments 0, 1 and null,
            // then filled from local data before it can be stored.
            ret = UEIvtrItem.CreateItem(tid, 0, 1, null);
            // A null from CreateItem is not stored, so a tid that cannot be created is attempted
            // again on every call.
            if (ret != null)
            {
                ret.GetDetailDataFromLocal();
                // TryGetValue has just missed for this tid, so in single-threaded use Add cannot
                // hit a duplicate key, and the count check keeps the dictionary at or under
                // MAX_SIZE.
                if (itemDic.Count < MAX_SIZE)
                {
                    itemDic.Add(tid, ret);
                }
            }
            return ret;
        }
    };

    /// <summary>
    /// Fixed template ids of records in ID_SPACE_CONFIG. Each is paired with a static field below,
    /// which the matching getter fills on its first successful lookup.
    /// </summary>
    const uint SPECIAL_ID_CONFIG_TID = 57;        //定制数据

    const uint SERVANT_COMMON_CONFIG_TID = 1122;
    const uint SERVANT_UPGRADE_CONFIG_TID = 1123;

    const uint VITAL_BUY_CONFIG_TID = 1465;
    const uint VITAL_MAX_CONFIG_TID = 1464;
    const uint MONEY_LOTTERY_CONFIG_TID = 1476;
    const uint DIAMOND_LOTTERY_CONFIG_TID = 1477;

    const uint JUSTICE_LOTTERY_CONFIG_TID = 5724;
    const uint HONOR_LOTTERY_CONFIG_TID = 5725;
    const uint MOUNT_LOTTERY_CONFIG_TID = 8618;
    const uint CASH_MOUNT_LOTTERY_CONFIG_TID = 8843;
    const uint CAMPA_LOTTERY_CONFIG_TID = 10563;
    const uint CAMPB_LOTTERY_CONFIG_TID = 10564;

    const uint VIP_CONFIG_TID = 1478;
    const uint MIDAS_CONFIG_TID = 2343;
    const uint LEAGUE_CONFIG_TID = 1119;
    const uint PVP_LADDER_CONFIG_TID = 4293;
    const uint DUNGEON_TIMES_PRICE_CONFIG_TID = 2645; //  副本次数价格
    const uint PLAYER_LEVELEXP_CONFIG_TID = 385; //人物升级信息config
    const uint FATIGUE_CONFIG_TID = 5402; //疲劳度config
    const uint LEAGUE_ACTIVITY_CONFIG_TID = 5493; //帮派活动
    const uint ARNEA3V3_CONFIG_TID = 5470; //3v3竞技场
    public const uint OFFLINE_ARENA_DUNGEON_ID = 1447; //离线竞技场Dungeon

    private static SPECIAL_ID_CONFIG mSpecialIDConf;
    private static ENEMY_FACTION_CONFIG mEnemyFactionConf;
    /// <summary>
    /// One slot per profession index. GetCharacterClassConfig accepts only 1 to 5, so slot 0 is
    /// never filled.
    /// </summary>
    private static CHARACTER_CLASS_CONFIG[] mArrayCharClassConf = new CHARACTER_CLASS_CONFIG[6];

    private static SERVANT_COMMNON_CONFIG mServantCommonConf;
    private static SERVANT_LEVELEXP_CONFIG mServantLevelExpConf;

    private static VITAL_BUY_CONFIG mVitalBuyConf;
    private static LEVEL_VITAL_MAX_CONFIG mVitalMaxConf;
    private static LOTTERY_CONFIG mMoneyLotteryConf;
    private static LOTTERY_CONFIG mDiamondLotteryConf;
    private static LOTTERY_CONFIG mJusticeLotteryConf;
    private static LOTTERY_CONFIG mHonorLotteryConf;
    private static LOTTERY_CONFIG mMountLotteryConf;
    private static LOTTERY_CONFIG mCashMountLotteryConf;
    private static LOTTERY_CONFIG mCampALotteryConf;
    private static LOTTERY_CONFIG mCampBLotteryConf;
    private static LEAGUE_CONFIG mLeagueConf;
    private static PVPLADDER_CONFIG mPVPLadderConf;
    private static DUNGEON_TIMES_PRICE_CONFIG mDungeonTimesPriceConf;
    private static PLAYER_LEVELEXP_CONFIG mPlayerLevelExpConfig;
    private static FATIGUE_CONFIG mFatigueConfig;
    private static LEAGUE_ACTIVITY_CONFIG mLeagueActivityConfig;
    private static ARENA_CONFIG mArenaConfig;
    private static BLOOD_ARENA_CONFIG mBloodArenaConfig;
    /// <summary>
    /// Shared by GetIvrtInfo and through it by the drop model, icon, quality, type and name
    /// helpers.
    /// </summary>
    private static IvtrCache cache = new IvtrCache();
    private static ENHANCE_LEVEL_LIMIT_CONFIG mEnhanceLevelConfig;
    private static PROMOTION_AWARD_CONFIG mPromotionAwardConfig;
    private static MARRIED_CONFIG mMarryConfig;
    private static REPUTATION_CONFIG mReputationConfig;
    private static ServerProgressConfig mSerProgressConfig;
    private static CampBattleConfig mCampBattleConfig;
    private static SERVANT_REFINE_CONFIG mServantRefineConfig;
    public const uint ENHANCE_LEVEL_LIMIT_CONFIG_ID = 447;
    public const uint PROMOTION_AWARD_CONFIG_ID = 7228;
    public const uint MARRY_CONFIG_ID = 8157;
    public const uint REPUTATION_CONFIG_ID = 2584;
    public const uint SERVER_PROGRESS_ID = 8578;//全区推进配置
    public const uint CAMP_BATTLE_ID = 8970;//三军对决
    public const uint BLOOD_ARENA_CONFIG_TID = 9672;
    public const uint SERVANT_REFINE_CONFIG_TID = 9723;
    private static WIPEOUT_WEEK_TASK_CONFIG mWipeoutWeekTaskConfig;
    public const uint WIPEOUT_WEEK_TASK_CONFIG_TID = 10229; //快速完成周常
    /// <summary>
    /// GetFlowerInfos builds this list once and returns the same instance on every later call.
    /// </summary>
    private static List<FlowerInfo> msFlowerInfos;


    /// <summary>
    /// This getter and the others in this first group query only while their field is null, store
    /// whatever the as cast yields, and return it. They call GetDataMan() without first testing it
    /// for null.
    /// </summary>
    public static PVPLADDER_CONFIG GetPVPLadderConfig()
    {
        if (mPVPLadderConf == null)
        {
            DATA_TYPE dt;
            mPVPLadderConf = UEGlobal.GetDataMan().GetData(PVP_LADDER_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as PVPLADDER_CONFIG;
        }
        return mPVPLadderConf;
    }
    public static LEAGUE_CONFIG GetLeagueConfig()
    {
        if (mLeagueConf == null)
        {
            DATA_TYPE dt;
            mLeagueConf = UEGlobal.GetDataMan().GetData(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LEAGUE_CONFIG;
        }
        return mLeagueConf;
    }
    public static SPECIAL_ID_CONFIG GetSpecialIDConfig()
    {
        if (mSpecialIDConf == null)
        {
            DATA_TYPE dt;
            mSpecialIDConf = UEGlobal.GetDataMan().GetData(SPECIAL_ID_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SPECIAL_ID_CONFIG;
        }
        return mSpecialIDConf;
    }

    /// <summary>
    /// The id of a class config is not fixed. It is read from character_class_conf_id[prof] in the
    /// special-id config, so that config must load first. If it is null, the slot stays empty and
    /// the next call tries again. For example, prof 3 reads character_class_conf_id[3] and caches
    /// the result in slot 3; prof 0 or 6 returns null at once.
    /// </summary>
    public static CHARACTER_CLASS_CONFIG GetCharacterClassConfig(int prof)
    {
        if (prof <= 0 || prof >= 6)
        {
            return null;
        }
        if (mArrayCharClassConf[prof] == null)
        {
            SPECIAL_ID_CONFIG specConfig = GetSpecialIDConfig();
            if (specConfig != null)
            {
                DATA_TYPE dt;
                mArrayCharClassConf[prof] = UEGlobal.GetDataMan().GetData(specConfig.character_class_conf_id[prof], ID_SPACE.ID_SPACE_CONFIG, out dt) as CHARACTER_CLASS_CONFIG;
            }
        }

        return mArrayCharClassConf[prof];
    }
    /// <summary>
    /// The enemy faction config is resolved indirectly through enemy_faction_conf_id in the
    /// special-id config. While the special-id config is missing, this returns null and caches
    /// nothing.
    /// </summary>
    public static ENEMY_FACTION_CONFIG GetEnemyFactionConfig()
    {
        if (mEnemyFactionConf == null)
        {
            SPECIAL_ID_CONFIG conf = GetSpecialIDConfig();
            if (conf != null)
            {
                DATA_TYPE dt;
                mEnemyFactionConf = UEGlobal.GetDataMan().GetData(conf.enemy_faction_conf_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as ENEMY_FACTION_CONFIG;
            }

        }
        return mEnemyFactionConf;
    }
    /// <summary>
    /// The servant field and its config type use the spelling SERVANT_COMMNON_CONFIG, which must
    /// match the declared type for the as cast to succeed.
    /// </summary>
    public static SERVANT_COMMNON_CONFIG GetServantCommonConfig()
    {
        if (mServantCommonConf == null)
        {
            DATA_TYPE dt;
            mServantCommonConf = UEGlobal.GetDataMan().GetData(SERVANT_COMMON_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_COMMNON_CONFIG;
        }
        return mServantCommonConf;
    }
    public static SERVANT_LEVELEXP_CONFIG GetServantLevelExpConfig()
    {
        if (mServantLevelExpConf == null)
        {
            DATA_TYPE dt;
            mServantLevelExpConf = UEGlobal.GetDataMan().GetData(SERVANT_UPGRADE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_LEVELEXP_CONFIG;
        }
        return mServantLevelExpConf;
    }
    public static VITAL_BUY_CONFIG GetVitalBuyConfig()
    {
        if (mVitalBuyConf == null)
        {
            DATA_TYPE dt;
            mVitalBuyConf = UEGlobal.GetDataMan().GetData(VITAL_BUY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as VITAL_BUY_CONFIG;
        }
        return mVitalBuyConf;
    }
    public static LEVEL_VITAL_MAX_CONFIG GetVitalMaxConfig()
    {
        if (mVitalMaxConf == null)
        {
            DATA_TYPE dt;
            mVitalMaxConf = UEGlobal.GetDataMan().GetData(VITAL_MAX_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LEVEL_VITAL_MAX_CONFIG;
        }
        return mVitalMaxConf;
    }
    /// <summary>
    /// The lottery getters share the type LOTTERY_CONFIG, so each one differs only in its fixed id
    /// and its own cache field. Mixing up the ids would hand back another lottery's table without
    /// any type error.
    /// </summary>
    public static LOTTERY_CONFIG GetMoneyLotteryConfig()
    {
        if (mMoneyLotteryConf == null)
        {
            DATA_TYPE dt;
            mMoneyLotteryConf = UEGlobal.GetDataMan().GetData(MONEY_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mMoneyLotteryConf;
    }
    public static LOTTERY_CONFIG GetDiamondLotteryConfig()
    {
        if (mDiamondLotteryConf == null)
        {
            DATA_TYPE dt;
            mDiamondLotteryConf = UEGlobal.GetDataMan().GetData(DIAMOND_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mDiamondLotteryConf;
    }
    public static LOTTERY_CONFIG GetJusticeLotteryConfig()
    {
        if (mJusticeLotteryConf == null)
        {
            DATA_TYPE dt;
            mJusticeLotteryConf = UEGlobal.GetDataMan().GetData(JUSTICE_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mJusticeLotteryConf;
    }
    public static LOTTERY_CONFIG GetHonorLotteryConfig()
    {
        if (mHonorLotteryConf == null)
        {
            DATA_TYPE dt;
            mHonorLotteryConf = UEGlobal.GetDataMan().GetData(HONOR_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mHonorLotteryConf;
    }
    public static LOTTERY_CONFIG GetMountLotteryConfig()
    {
        if (mMountLotteryConf == null)
        {
            DATA_TYPE dt;
            mMountLotteryConf = UEGlobal.GetDataMan().GetData(MOUNT_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mMountLotteryConf;
    }
    public static LOTTERY_CONFIG GetCashMountLotteryConfig()
    {
        if (mCashMountLotteryConf == null)
        {
            DATA_TYPE dt;
            mCashMountLotteryConf = UEGlobal.GetDataMan().GetData(CASH_MOUNT_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
        }
        return mCashMountLotteryConf;
    }
    
   
	public static LOTTERY_CONFIG GetCampALotteryConfig()
	{
		if (mCampALotteryConf == null)
		{
			DATA_TYPE dt;
			mCampALotteryConf = UEGlobal.GetDataMan().GetData(CAMPA_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
		}
		return mCampALotteryConf;
	}
	public static LOTTERY_CONFIG GetCampBLotteryConfig()
	{
		if (mCampBLotteryConf == null)
		{
			DATA_TYPE dt;
			mCampBLotteryConf = UEGlobal.GetDataMan().GetData(CAMPB_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LOTTERY_CONFIG;
		}
		return mCampBLotteryConf;
	}
    
    //装备模板
    public static EQUIPMENT_ESSENCE GetEquipEssence(uint tid)
    {
        // Per-id lookups like this one are not cached. They require both a successful cast and the
        // DATA_TYPE reported through dt, so a record tagged with another type still yields null.
        // Id 0 short-circuits to null. This one reaches the data manager through the game object's
        // DataMan and searches ID_SPACE_ESSENCE, not the config space.
        if (tid == 0) return null;
        DATA_TYPE dt;
        EQUIPMENT_ESSENCE ess = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as EQUIPMENT_ESSENCE;
        if (ess != null && dt == DATA_TYPE.DT_EQUIPMENT_ESSENCE)
        {
            return ess;
        }
        return null;
    }

    //宝石
    public static GEM_ESSENCE GetGemEssence(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        GEM_ESSENCE ess = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as GEM_ESSENCE;
        if (ess != null && dt == DATA_TYPE.DT_GEM_ESSENCE)
        {
            return ess;
        }
        return null;
    }

    //坐骑装备模板
    public static MOUNT_EQUIP_ESSENCE GetMountEquipEssence(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        // Same essence-space lookup as the gem and equipment ones, accepting only records tagged
        // DT_MOUNT_EQUIP_ESSENCE.
        MOUNT_EQUIP_ESSENCE ess = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MOUNT_EQUIP_ESSENCE;
        if (ess != null && dt == DATA_TYPE.DT_MOUNT_EQUIP_ESSENCE)
        {
            return ess;
        }
        return null;
    }

    //坐骑装备强化
    public static MOUNT_EQUIP_UPGRADE_CONFIG GetMountEquipUpgradeTable(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        // Unlike the essence lookups above, upgrade tables are searched in ID_SPACE_CONFIG,
        // although the game object's DataMan is still used.
        MOUNT_EQUIP_UPGRADE_CONFIG ess = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_UPGRADE_CONFIG;
        if (ess != null && dt == DATA_TYPE.DT_MOUNT_EQUIP_UPGRADE_CONFIG)
        {
            return ess;
        }
        return null;
    }

    //路线配置
    public static PATH_MOVE_CONFIG GetPathMoveConfig(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        // From here on, the per-id lookups use UEGlobal.GetDataMan() but keep the same zero-id
        // guard and DATA_TYPE check.
        PATH_MOVE_CONFIG pmc = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as PATH_MOVE_CONFIG;
        if (pmc != null && dt == DATA_TYPE.DT_PATH_MOVE_CONFIG)
        {
            return pmc;
        }
        return null;
    }

    //坐骑配置
    public static MOUNT_CONFIG GetMountConfig(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        MOUNT_CONFIG mc = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
        if (mc != null && dt == DATA_TYPE.DT_MOUNT_CONFIG)
        {
            return mc;
        }
        return null;
    }


    //坐骑升阶配置
    public static MOUNT_STAGE_CONFIG GetMountStageConfig(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        MOUNT_STAGE_CONFIG msc = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_STAGE_CONFIG;
        if (msc != null && dt == DATA_TYPE.DT_MOUNT_STAGE_CONFIG)
        {
            return msc;
        }
        return null;
    }

    //坐骑升星配置
    public static MOUNT_STAR_CONFIG GetMountStarConfig(int tid)
    {
        // The id arrives signed and is cast to uint for the lookup, and only 0 is filtered before
        // that.
        if (tid == 0) return null;
        DATA_TYPE dt;
        MOUNT_STAR_CONFIG msc = UEGlobal.GetDataMan().GetData((uint)tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_STAR_CONFIG;
        if (msc != null && dt == DATA_TYPE.DT_MOUNT_STAR_CONFIG)
        {
            return msc;
        }
        return null;
    }
    //点石成金
    public static MIDAS_CONFIG GetMidasConfig()
    {
        // Fetched again on every call rather than cached in a field, but validated by DATA_TYPE
        // like the per-id lookups.
        DATA_TYPE dt;
        MIDAS_CONFIG midasConfig = UEGlobal.GetDataMan().GetData(MIDAS_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MIDAS_CONFIG;
        if (midasConfig != null && dt == DATA_TYPE.DT_MIDAS_CONFIG)
        {
            return midasConfig;
        }
        return null;
    }
	
	//VIP配置
    public static VIP_CONFIG GetVipConfig()
    {
        // Same uncached, type-checked fetch as GetMidasConfig, keyed by VIP_CONFIG_TID.
        DATA_TYPE dt;
        VIP_CONFIG vipConfig = UEGlobal.GetDataMan().GetData(VIP_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as VIP_CONFIG;
        if (vipConfig != null && dt == DATA_TYPE.DT_VIP_CONFIG)
        {
            return vipConfig;
        }
        return null;
    }

	//副本配置
	public static DYNAMIC_INSTANCE_CONFIG GetDungeonConfig(uint templId)
	{
		// No zero-id guard here: templId goes straight to the data manager, and only a matching
		// cast plus the DT_DYNAMIC_INSTANCE_CONFIG tag produce a result.
		DATA_TYPE dt;
		DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEGlobal.GetDataMan().GetData(templId , ID_SPACE.ID_SPACE_CONFIG, out dt) as DYNAMIC_INSTANCE_CONFIG;
		if (dungeonConfig != null && dt == DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG)
		{
			return dungeonConfig;
		}
		return null;
	}

	//扫荡配置
	public static COPY_WIPEOUT_CONFIG GetDungeonWipeoutConfig(uint templId)
	{
		DATA_TYPE dt;
		// Shares the dungeon template id space, but accepts only records tagged
		// DT_COPY_WIPEOUT_CONFIG, so the same templId can yield a dungeon config from one method
		// and null from the other.
		COPY_WIPEOUT_CONFIG dungeonConfig = UEGlobal.GetDataMan().GetData(templId , ID_SPACE.ID_SPACE_CONFIG, out dt) as COPY_WIPEOUT_CONFIG;
		if (dungeonConfig != null && dt == DATA_TYPE.DT_COPY_WIPEOUT_CONFIG)
		{
			return dungeonConfig;
		}
		return null;
	}
    //人物等级
    public static PLAYER_LEVELEXP_CONFIG GetPlayerLevelExpConfig()
    {
        // From here the cached getters also test GetDataMan() for null. Calls made while it is
        // null return null and leave the field empty for a later retry.
        if (mPlayerLevelExpConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mPlayerLevelExpConfig = UEGlobal.GetDataMan().GetData(PLAYER_LEVELEXP_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as PLAYER_LEVELEXP_CONFIG;
        }
        return mPlayerLevelExpConfig;
    }
	
	//翅膀配置
    public static WING_CONFIG GetWingConfig(uint tid)
    {
        // Wing ids are checked against DT_WING_CONFIG. GetWingQuenchingConfig builds on this
        // result.
        if (tid == 0) return null;
        DATA_TYPE dt;
        WING_CONFIG wc = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as WING_CONFIG;
        if (wc != null && dt == DATA_TYPE.DT_WING_CONFIG)
        {
            return wc;
        }
        return null;
    }

    //翅膀淬炼
    public static WING_QUENCHING_CONFIG GetWingQuenchingConfig(uint WingId)
    {
        // Two-step lookup: the wing's own config supplies quenching_tid, which names the quenching
        // record. A missing wing, or a quenching record of another type, gives null.
        if (WingId == 0) return null;
        WING_CONFIG wc = GetWingConfig(WingId);
        if (wc == null)
            return null;

        DATA_TYPE dt;
        WING_QUENCHING_CONFIG wqc = UEGlobal.GetDataMan().GetData(wc.quenching_tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as WING_QUENCHING_CONFIG;
        if (wqc != null && dt == DATA_TYPE.DT_WING_QUENCHING_CONFIG)
        {
            return wqc;
        }
        return null;
    }

    //翅膀升级
    public static WING_UPGRADE_CONFIG GetWingUpgradeConfig(uint tid)
    {
        if (tid == 0) return null;
        DATA_TYPE dt;
        // Uncached and type-checked like GetWingConfig, but keyed by the upgrade record's own id
        // rather than a wing id.
        WING_UPGRADE_CONFIG wuc = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as WING_UPGRADE_CONFIG;
        if (wuc != null && dt == DATA_TYPE.DT_WING_UPGRADE_CONFIG)
        {
            return wuc;
        }
        return null;
    }
    //疲劳度等级
    public static FATIGUE_CONFIG GetFatigueConfig()
    {
        if (mFatigueConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mFatigueConfig = UEGlobal.GetDataMan().GetData(FATIGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as FATIGUE_CONFIG;
        }
        return mFatigueConfig;
    }
    //帮派活动配置
    public static LEAGUE_ACTIVITY_CONFIG GetLeagueActivityConfig()
    {
        if (mLeagueActivityConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mLeagueActivityConfig = UEGlobal.GetDataMan().GetData(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as LEAGUE_ACTIVITY_CONFIG;
        }
        return mLeagueActivityConfig;
    }
//3v3竞技场
    public static ARENA_CONFIG GetArenaConfig()
    {
        if (mArenaConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mArenaConfig = UEGlobal.GetDataMan().GetData(ARNEA3V3_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as ARENA_CONFIG;
        }
        return mArenaConfig;
    }
    //血色竞技场
    public static BLOOD_ARENA_CONFIG GetBloodArenaConfig()
    {
        if (mBloodArenaConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mBloodArenaConfig = UEGlobal.GetDataMan().GetData(BLOOD_ARENA_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as BLOOD_ARENA_CONFIG;
        }
        return mBloodArenaConfig;
    }
    //强化上限
    public static ENHANCE_LEVEL_LIMIT_CONFIG GetEnhanceLevelConfig()
    {
        // Loaded once by ENHANCE_LEVEL_LIMIT_CONFIG_ID, and stays null until both the data manager
        // exists and the cast succeeds.
        if (mEnhanceLevelConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mEnhanceLevelConfig = UEGlobal.GetDataMan().GetData(ENHANCE_LEVEL_LIMIT_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as ENHANCE_LEVEL_LIMIT_CONFIG;
        }
        return mEnhanceLevelConfig;
    }

    //三转奖励
    public static PROMOTION_AWARD_CONFIG GetPromotionAwardConfig()
    {
        if (mPromotionAwardConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mPromotionAwardConfig = UEGlobal.GetDataMan().GetData(PROMOTION_AWARD_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as PROMOTION_AWARD_CONFIG;
        }
        return mPromotionAwardConfig;
    }

    //结婚特权
    public static MARRIED_CONFIG GetMarryConfig()
    {
        if (mMarryConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mMarryConfig = UEGlobal.GetDataMan().GetData(MARRY_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MARRIED_CONFIG;
        }
        return mMarryConfig;
    }
    //声望配置
    public static REPUTATION_CONFIG GetReputationConfig()
    {
        if (mReputationConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mReputationConfig = UEGlobal.GetDataMan().GetData(REPUTATION_CONFIG_ID,ID_SPACE.ID_SPACE_CONFIG,out dt) as REPUTATION_CONFIG;
        }
        return mReputationConfig;
    }

    //全区推进配置
    public static ServerProgressConfig GetServerProgressConfig() {
        if(mSerProgressConfig == null && UEGlobal.GetDataMan() != null) {
            DATA_TYPE dt;
            mSerProgressConfig = UEGlobal.GetDataMan().GetData(SERVER_PROGRESS_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as ServerProgressConfig;
        }
        return mSerProgressConfig;
    }
    //阵营战数据
    public static CampBattleConfig GetCampBattleConfig()
    {
        if (mCampBattleConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mCampBattleConfig = UEGlobal.GetDataMan().GetData(CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as CampBattleConfig;
        }
        return mCampBattleConfig;
    }

    //战魂穿刺数据
    public static SERVANT_REFINE_CONFIG GetServantRefineConfig()
    {
        if (mServantRefineConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mServantRefineConfig = UEGlobal.GetDataMan().GetData(SERVANT_REFINE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_REFINE_CONFIG;
        }
        return mServantRefineConfig;
    }

    /// <summary>
    /// Same guarded lazy pattern, keyed by WIPEOUT_WEEK_TASK_CONFIG_TID.
    /// </summary>
    public static WIPEOUT_WEEK_TASK_CONFIG GetWipeoutWeekTaskConfig()
    {
        if (mWipeoutWeekTaskConfig == null && UEGlobal.GetDataMan() != null)
        {
            DATA_TYPE dt;
            mWipeoutWeekTaskConfig = UEGlobal.GetDataMan().GetData(WIPEOUT_WEEK_TASK_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as WIPEOUT_WEEK_TASK_CONFIG;
        }
        return mWipeoutWeekTaskConfig;
    }

    /// <summary>
    /// Entry point to the shared item cache. Returns null for tid 0 or for an item that cannot be
    /// created.
    /// </summary>
    public static UEIvtrItem GetIvrtInfo(uint tid)
    {
        UEIvtrItem info = cache.GetItemInfo(tid);
        return info;
    }


    public static string GetDropSound(uint tid) { return null; }
    public static string GetPickSound(uint tid) { return null; }
    public static string GetDropModel(uint tid)
    {
        // An unknown item yields an empty string rather than null. The icon and name helpers below
        // do the same, and the quality and type helpers return 0.
        UEIvtrItem info = GetIvrtInfo(tid);
        return info != null ? info.GetDropModel() : string.Empty;
    }

    public static string GetFileIcon(uint tid)
    {
        UEIvtrItem info = GetIvrtInfo(tid);
        return info != null ? info.GetIconName() : string.Empty;
    }

    // 根据物品的tid来获取它的颜色级别
    public static int GetItemQuality(uint tid)
    {
        UEIvtrItem info = GetIvrtInfo(tid);
        return info != null ? info.Quality : 0;
    }

    // 根据物品的tid来物品的类型
    public static uint GetProcType(uint tid)
    {
        UEIvtrItem info = GetIvrtInfo(tid);
        return info != null ? info.ProcType : 0;
    }

    // 根据物品的tid来获取物品的名称
    public static string GetItemName(uint tid)
    {
        UEIvtrItem info = GetIvrtInfo(tid);
        return info != null ? info.Name : string.Empty;
    }



    /// <summary>
    /// Appends str to an existing stream in the encoding named "UNICODE", treating null as empty.
    /// With marshalSize true, the length of the encoded buffer is marshalled first; this is a byte
    /// count, not a character count. Each byte is then pushed in order. Without the prefix the
    /// bytes stand alone, and a reader has to know their length some other way.
    /// </summary>
    public static void MarshalString(string str, ref OctetsStreamLE os, bool marshalSize = true)
    {
        if (str == null)
        {
            str = string.Empty;
        }

        Octets os0 = Octets.wrap(str, "UNICODE");
        byte[] buf = os0.buffer;
        if (marshalSize)
        {
            os.marshal(buf.Length);
        }
        for (int i = 0; i <buf.Length; i++)
        {
            os.push_back(buf[i]);
        }
    }

    /// <summary>
    /// Same layout as MarshalString, but encoded with "UTF8". Bytes written here should be read
    /// back with UnmarshalStringByUTF8, not with UnmarshalString.
    /// </summary>
    public static void MarshalStringUTF8(string str, ref OctetsStreamLE os, bool marshalSize = true)
    {
        if(str == null)
        {
            str = string.Empty;
        }
        Octets os0 = Octets.wrap(str, "UTF8");
        byte[] buff = os0.buffer;
        if(marshalSize)
        {
            os.marshal(buff.Length);
        }
        for(int i = 0; i < buff.Length;++i)
        {
            os.push_back(buff[i]);
        }

    }
 
    /// <summary>
    /// Builds a fresh stream and writes the string into it, with its length prefix unless
    /// marshalSize is false.
    /// </summary>
    public static OctetsStreamLE MarshalString(string str, bool marshalSize = true)
    {
        OctetsStreamLE os = new OctetsStreamLE();
        MarshalString(str, ref os, marshalSize);
        return os;
    }

    /// <summary>
    /// Decodes the whole Octets with "UNICODE", the encoding MarshalString writes.
    /// </summary>
    public static string UnmarshalString(Octets os)
    {
        return os.getString("UNICODE");
    }

    public static string UnmarshalStringByUTF8(Octets os)
    {
        return os.getString("UTF-8");
    }

    /// <summary>
    /// Builds a new OctetsStreamLE whose contents are replaced with os.getBytes(). A null input
    /// gives null, not an empty stream.
    /// </summary>
    public static OctetsStreamLE ConvertOctetsToLE(Octets os)
    {
        if(os != null)
        {
            OctetsStreamLE oos = new OctetsStreamLE();
            oos.replace(os.getBytes());
            return oos;
        }
        return null;
    }

    /// <summary>
    /// Rounds a player level down to a multiple of 20 through integer division, and turns a result
    /// of 0 into 1. For example, 47 gives 47 / 20 = 2, times 20 = 40; 15 gives 0, which becomes 1;
    /// 60 stays 60.
    /// </summary>
    public static int GetEquipLvByPlayerLv(int playerLv)
    {      
        int sub = 20;
        int lv = playerLv / sub * sub;
        if(lv == 0)
        {
            lv = 1;
        }
        return lv;
    
    
    }

    //获取鲜花信息
    public static  List<FlowerInfo> GetFlowerInfos()
    {
        // On the first call, creates one FlowerInfo per entry of the special-id config's
        // send_flowers, copying flowerNum in order. The list is then reused, so changes a caller
        // makes to it are seen by every caller.
        if (msFlowerInfos == null)
        {
            List<FlowerInfo> infos = new List<FlowerInfo>();
            for(int i =0; i<GetSpecialIDConfig().send_flowers.Length;++i){
                FlowerInfo info = new FlowerInfo();
                info.flowerNum = GetSpecialIDConfig().send_flowers[i];
                infos.Add(info);
            }
            msFlowerInfos = infos;
        }
        return msFlowerInfos;
    }

    #region 私人花园

    /// <summary>
    /// Home ids follow the same fixed-id, lazily cached pattern as the rest of the class.
    /// </summary>
    public const uint HOME_VISIT_CONFIG_TID = 10433;
    public const uint HOME_COMFORT_CONFIG_TID = 10483;

    private static HOME_VISIT_CONFIG mHomeVisitConfig;

    private static HOME_COMFORT_CONFIG mHomeComfortConfig;

    //获取私人花园库房配置
    public static HOME_VISIT_CONFIG GetHomeVistConfig() {
        if(mHomeVisitConfig == null && UEGlobal.GetDataMan() != null) {
            DATA_TYPE dt;
            mHomeVisitConfig = UEGlobal.GetDataMan().GetData(HOME_VISIT_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as HOME_VISIT_CONFIG;
        }
        return mHomeVisitConfig;
    }

    //获取家园家具套装属性
    public static FURNITURE_SUITE_CONFIG GetHomeFurnitureSuitConfig(uint suitTid) {
        // Furniture suite and upgrade lookups take the id from the caller, are not cached, and
        // check only the cast, not DATA_TYPE. They return null while the data manager is null.
        FURNITURE_SUITE_CONFIG config = null;
        if(UEGlobal.GetDataMan() != null) {
            DATA_TYPE dt;
            config = UEGlobal.GetDataMan().GetData(suitTid,ID_SPACE.ID_SPACE_CONFIG,out dt) as FURNITURE_SUITE_CONFIG;
        }
        return config;
    }

    //获取家园舒适度等级限制配置
    public static HOME_COMFORT_CONFIG GetHomeComfortConfig() {
        if(mHomeComfortConfig == null && UEGlobal.GetDataMan() != null) {
            DATA_TYPE dt;
            mHomeComfortConfig = UEGlobal.GetDataMan().GetData(HOME_COMFORT_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out dt) as HOME_COMFORT_CONFIG;
        }
        return mHomeComfortConfig;
    }

    //获取家具升级配置
    public static FURNITURE_UPGRADE_CONFIG GetHomeFurnitureUpGradeConfig(uint  upgradeTid) {
        // Same uncached, cast-only lookup as the suite config, keyed by the upgrade id.
        FURNITURE_UPGRADE_CONFIG config = null;
        if(UEGlobal.GetDataMan() != null) {
            DATA_TYPE dt;
            config = UEGlobal.GetDataMan().GetData(upgradeTid,ID_SPACE.ID_SPACE_CONFIG,out dt) as FURNITURE_UPGRADE_CONFIG;
        }
        return config;
    }
    #endregion
}
