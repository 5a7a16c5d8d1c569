/*
 * Client-side helper for the camp battle that answers questions about the two camps from the camp
 * battle config and the client special config, keeping only a little state of its own. Getters
 * return neutral fallbacks such as 0, an empty string, white or null when a config is missing.
 * Camp membership comes from the host player's CampFaction field, or from faction bit masks for
 * other players and NPCs. Award lists are built from system mail configs, with experience scaled
 * per level by a separate factor table. Remaining activity time is tracked from a server reply
 * plus the server clock.
 */
using GNET;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UECampBattleMan
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid week type.
    /// </summary>
    public  enum Week_Type_Enum
    {
        SingleWeek = 1, //单周
        DoubleWeek = 2, //双周
    }
    public  enum CAMP_ENUM
    {
        NONE_CAMP = 0,
        /// <summary>
        /// The aliases share the value 0, so every check against NONE_CAMP matches them too.
        /// </summary>
        CAMP_NULL = NONE_CAMP, CAMP_NONE = NONE_CAMP, E_NULL_CAMP = NONE_CAMP,   // the names some callers use
        CAMP_A = 1,   //A阵营
        CAMP_B = 2,   //B阵营
    }

    public  enum CAMP_PVE_AWARD_STATE
    {
        NOT_REACH,  //未达成
        CAN_GET,  //可领取
        GETTEN,   //已领取
    }

    /// <summary>
    /// Item awards use ItemId and ItemNum, while experience awards use BaseExp and ExpRatioCfgId,
    /// which GetExpByLv turns into a level-scaled amount.
    /// </summary>
    public class CampAward
    {
        public AwardType AType;   //奖励类型
        public uint ItemId;  //奖励的物品Id
        public int ItemNum; // 奖励的物品数量
        public int BaseExp; //基础经验值
        public uint ExpRatioCfgId;
    }

    public class RankAward
    {
        public int MinRank;
        public int MaxRank;
        public List<CampAward> Awards = new List<CampAward>();
    }

    /// <summary>
    /// Filled on first use by GetJoinAwards and then kept for the life of this object.
    /// </summary>
    private List<CampAward> mJoinAward;  //参加阵营奖励
    private List<CampAward> mWinAwardCampA;  //A胜利后奖励
    private List<CampAward> mWinAwardCampB; //B胜利后奖励
    private List<CampAward> mFailAwardCampA; //A失败后奖励
    private List<CampAward> mFailAwardCampB; //B失败后奖励

    private List<RankAward> mWinLeagueRankAwardCampA; //A胜利后战队排名奖励
    private List<RankAward> mWinLeagueRankAwardCampB; //Ｂ胜利后战队排名奖励
    private List<RankAward> mFailLeagueRankAwardCampA; //A失败后战队排名奖励
    private List<RankAward> mFailLeagueRankAwardCampB; //B失败后战队排名奖励

    private List<RankAward> mRoleRankAwardCampA; //A阵营角色排名奖励
    private List<RankAward> mRoleRankAwardCampB; //B阵营角色排名奖励

    /// <summary>
    /// Public per-key PVE award state; this class only declares it.
    /// </summary>
    public Dictionary<int, CAMP_PVE_AWARD_STATE> Pve_Award_State = new Dictionary<int, CAMP_PVE_AWARD_STATE>();

    /// <summary>
    /// Public boom values of the two camps, written from outside; GetMaxBoom returns a fixed 100.
    /// </summary>
    public uint CampABoom;
    public uint CampBBoom;

    /// <summary>
    /// Server time, from GetCurServStampTime, at which the activity config reply arrived;
    /// GetLeftTime measures elapsed time from it.
    /// </summary>
    private int mReceiveConfigTimeStamp;
    /// <summary>
    /// Remaining activity time as sent in that reply.
    /// </summary>
    private int mRemain_time;

    public uint GetMaxBoom()
    {
        return 100;
    }

    /// <summary>
    /// Fixed count of PVE award levels; GetPVELVAward accepts lv from 1 up to this value.
    /// </summary>
    public int GetPVEAwardLvCount()
    {
        return 5;
    }

    /// <summary>
    /// The wood, fruit and mineral getters all read the same config field res_ratio; each gives 0
    /// when the config is missing.
    /// </summary>
    public float GetWoodAddRatio()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            return config.res_ratio;
        }
        return 0.0f;
    }

    public float GetFruitAddRatio()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            return config.res_ratio;
        }
        return 0.0f;
    }

    public float GetMineralAddRatio()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            return config.res_ratio;
        }
        return 0.0f;
    }

    /// <summary>
    /// Marks the camp whose boom trails the other's by more than encourage_join_camp_param as
    /// eligible for the join award. The &gt;= guards keep the unsigned subtraction from wrapping.
    /// Example: boomA 70, boomB 40, limit 20: 30 &gt; 20, so awardB is true and awardA false. With
    /// no config both flags keep the caller's values.
    /// </summary>
    public void CanGetJoinAward(uint boomA, uint boomB,ref bool awardA, ref bool awardB)
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            int ratio_limit = config.encourage_join_camp_param;
            if (boomA >= boomB && (boomA - boomB) > ratio_limit)
            {
                awardB = true;
            }
            else
            {
                awardB = false;
            }
            if (boomB >= boomA && (boomB - boomA) > ratio_limit)
            {
                awardA = true;
            }
            else
            {
                awardA = false;
            }
        }
    }

    /// <summary>
    /// Builds the list from the disadvantaged-camp reward mail on first use. A missing config
    /// returns null and is retried on the next call; once built, even an empty list is cached.
    /// </summary>
    public List<CampAward> GetJoinAwards()
    {
        if (mJoinAward == null)
        {
            CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
            if (config == null)
            {
                return null;
            }
            mJoinAward = new List<CampAward>();

            mJoinAward = GetAwardFormMail(config.disadvantaged_camp_reward);

        }
        return mJoinAward;
    }

    /// <summary>
    /// Checks that the host is in a league and holds the camp-battle apply right, showing an error
    /// otherwise, and only then sends the join request.
    /// </summary>
    public void JoinCamp(CAMP_ENUM camp)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }
        if (UEGlobal.GetHostLeague() == null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("JOIN_CAMP_ERRO_NO_LEAGUE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CAMP_BATTLE_APPLY))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("JOIN_CAMP_ERRP_CASTE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.JoinCamp(camp);
    }

    /// <summary>
    /// The personal score is the host's Reputation entry at the CAMPBATTLE_VALUE index; the bounds
    /// check returns 0 for a missing host or an array that is too short.
    /// </summary>
    public int GetPrivateScore()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        int mask = (int)USER_PROP_KEY.CAMPBATTLE_VALUE;
        if (host != null && mask >= 0 && mask < host.Reputation.Length)
        {
            return host.Reputation[mask];
        }
        return 0;
    }

    /// <summary>
    /// The level is the index of the first threshold the score has not yet reached. With ascending
    /// thresholds [100, 300, 600]: score 50 gives 0, 250 gives 1, and 700 gives 3, the array
    /// length.
    /// </summary>
    public int GetPrivateScoreLv()
    {
        int score = GetPrivateScore();
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            for (int i = 0; i < config.self_score_lv.Length; i++)
            {
                if (score < config.self_score_lv[i])
                {
                    return i;
                }
            }
            return config.self_score_lv.Length;
        }
        return 0;
    }

    /// <summary>
    /// Takes the last entry of self_score_lv as the top score.
    /// </summary>
    public int GetMaxPrivateScore()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            return config.self_score_lv[config.self_score_lv.Length - 1];
        }
        return 0;
    }

    /// <summary>
    /// lv is 1-based and maps to index lv - 1 of the camp's level award array; an out-of-range lv,
    /// no config or no camp give null. Each entry becomes an item award.
    /// </summary>
    public List<CampAward> GetPVELVAward(int lv, CAMP_ENUM camp)
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config == null || lv <= 0 || lv > GetPVEAwardLvCount() || camp == CAMP_ENUM.NONE_CAMP)
        {
            return null;
        }
        CampBattleConfig.PveRewardLevel pveLevel = null;
        if (camp == CAMP_ENUM.CAMP_A)
        {
            pveLevel = config.campA_lvAwards[lv - 1];
        }
        else if (camp == CAMP_ENUM.CAMP_B)
        {
            pveLevel = config.campB_lvAwards[lv - 1];
        }
        List<CampAward> list = new List<CampAward>();
        for (int i = 0; i < pveLevel.awards.Length; i++)
        {
            CampAward award = new CampAward();
            award.AType = AwardType.Item;
            award.ItemId = (uint)pveLevel.awards[i].item_id;
            award.ItemNum = pveLevel.awards[i].item_num;
            list.Add(award);
        }
        return list;
    }

    /// <summary>
    /// NONE_CAMP when there is no host.
    /// </summary>
    public static CAMP_ENUM GetHostPlayerCamp()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            return player.CampFaction;
        }
        return CAMP_ENUM.NONE_CAMP;
    }

    /// <summary>
    /// Writes the camp to both the host player and the host's league, skipping each one on its own
    /// when it is null.
    /// </summary>
    public static void SetHostCamp(UEHostPlayer player, CAMP_ENUM camp)
    {
        if (player != null)
        {
            player.CampFaction = camp;
        }

        UELeague league = UEGlobal.GetHostLeague();
        if (league != null)
        {
            league.SetCamp(camp);
        }
    }

    /// <summary>
    /// True only when a world is loaded and its InstanceID equals the configured CampSceneId.
    /// </summary>
    public bool IsInCampBattleMap()
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf == null)
        {
            return false;
        }
        if (UEGlobal.GetCurWorld() != null)
        {
            return UEGlobal.GetCurWorld().InstanceID == conf.CampSceneId;
        }
        return false;
    }

    /// <summary>
    /// Picks the camp's normal or destroyed tower icon; NONE_CAMP or a missing config give an empty
    /// string.
    /// </summary>
    public string GetTowerIcon(CAMP_ENUM camp, bool isDestory)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf != null)
        {
            if (camp == CAMP_ENUM.CAMP_A)
            {
                if (isDestory)
                {
                    return conf.TowerCampADestoryIcon;
                }
                else
                {
                    return conf.TowerCampAIcon;
                }
            }
            else if (camp == CAMP_ENUM.CAMP_B)
            {
                if (isDestory)
                {
                    return conf.TowerCampBDestoryIcon;
                }
                else
                {
                    return conf.TowerCampBIcon;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Neutral strong points have their own icon; any other value or a missing config gives an
    /// empty string.
    /// </summary>
    public string GetStrongPointIcon(CAMP_ENUM camp)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        string path = string.Empty;
        if (conf != null)
        {
            switch (camp)
            {
                case CAMP_ENUM.CAMP_A:
                    path = conf.StrongPointCampAIcon;
                    break;
                case CAMP_ENUM.CAMP_B:
                    path = conf.StrongPointCampBIcon;
                    break;
                case CAMP_ENUM.NONE_CAMP:
                    path = conf.StrongPointNeutralIcon;
                    break;
            }
        }
        return path;
    }

    /// <summary>
    /// Same mapping as GetStrongPointIcon, but with the workshop icons.
    /// </summary>
    public string GetWorkShopIcon(CAMP_ENUM camp)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        string path = string.Empty;
        if (conf != null)
        {
            switch (camp)
            {
                case CAMP_ENUM.CAMP_A:
                    path = conf.WorkShopCampAIcon;
                    break;
                case CAMP_ENUM.CAMP_B:
                    path = conf.WorkShopCampBIcon;
                    break;
                case CAMP_ENUM.NONE_CAMP:
                    path = conf.WorkShopNeutralIcon;
                    break;
            }
        }
        return path;
    }

    /// <summary>
    /// Only the two camps have boss icons; NONE_CAMP gives an empty string.
    /// </summary>
    public string GetBossIcon(CAMP_ENUM camp)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        string path = string.Empty;
        if (conf != null)
        {
            switch (camp)
            {
                case CAMP_ENUM.CAMP_A:
                    path = conf.BossCampAIcon;
                    break;
                case CAMP_ENUM.CAMP_B:
                    path = conf.BossCampBIcon;
                    break;
            }
        }
        return path;
    }

    public void Tick(uint delTime)
    {

    }

    /// <summary>
    /// Tests CampMask against faction_mask[0] and then faction_mask[1]; a config with fewer than
    /// two masks gives NONE_CAMP. Camp A is tested first, so with masks [1, 2] a CampMask of 3
    /// resolves to CAMP_A.
    /// </summary>
    public static CAMP_ENUM GetElsePlayerCamp(UEElsePlayer elsePlayer)
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (elsePlayer != null && config != null && config.faction_mask.Length >= 2)
        {
            if ((elsePlayer.CampMask & config.faction_mask[0]) != 0)
            {
                return CAMP_ENUM.CAMP_A;
            }
            else if ((elsePlayer.CampMask & config.faction_mask[1]) != 0)
            {
                return CAMP_ENUM.CAMP_B;
            }
        }
        return CAMP_ENUM.NONE_CAMP;
    }

    /// <summary>
    /// Same mask test as GetElsePlayerCamp, applied to an NPC.
    /// </summary>
    public static CAMP_ENUM GetNpcCamp(UENPC npc)
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (npc != null && config != null && config.faction_mask.Length >= 2)
        {
            if ((npc.CampMask & config.faction_mask[0]) != 0)
            {
                return CAMP_ENUM.CAMP_A;
            }
            else if ((npc.CampMask & config.faction_mask[1]) != 0)
            {
                return CAMP_ENUM.CAMP_B;
            }
        }
        return CAMP_ENUM.NONE_CAMP;
    }

    /// <summary>
    /// Returns a localized name; the alias values of NONE_CAMP also get the no-camp name.
    /// </summary>
    public static string GetCampName(CAMP_ENUM camp)
    {
        if (camp == CAMP_ENUM.CAMP_A)
        {
            return UEGlobal.GetString("CAMPA_NAME");
        }
        else if (camp == CAMP_ENUM.CAMP_B)
        {
            return UEGlobal.GetString("CAMPB_NAME");
        }
        else if (camp == CAMP_ENUM.NONE_CAMP)
        {
            return UEGlobal.GetString("NOCAMP_NAME");
        }
        return string.Empty;
    }

    /// <summary>
    /// Parses the configured color string for the camp; white when the config is missing.
    /// </summary>
    public static Color32 GetCampColor(CAMP_ENUM camp)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf == null)
        {
            return Color.white;
        }
        if(camp == CAMP_ENUM.CAMP_A)
        {
            return UEUITools.CovertStringToColor(conf.CampAColor);
        }
        else if(camp == CAMP_ENUM.CAMP_B)
        {
            return UEUITools.CovertStringToColor(conf.CampBColor);
        }
        else if (camp == CAMP_ENUM.NONE_CAMP)
        {
            return UEUITools.CovertStringToColor(conf.NoCampColor);
        }
        return Color.white;
    }

    /// <summary>
    /// Stores the remaining time together with the server time of receipt; without a game object
    /// the timestamp keeps its old value.
    /// </summary>
    public void OnGetLeagueActivityConfigRe(GetLeagueActivityCfg_Re p)
    {
        mRemain_time = p.remain_time;
        if (UEGlobal.GetGame() != null)
        {
            mReceiveConfigTimeStamp = UEGlobal.GetGame().GetCurServStampTime();
        }
    }

    /// <summary>
    /// Remaining time minus the time elapsed since the reply. Example: remain_time 600 received at
    /// 1000, with server time now 1150, gives 450. The result is not clamped, so it turns negative
    /// once the period has passed; without a game object it is 0.
    /// </summary>
    public int GetLeftTime()
    {
        if (UEGlobal.GetGame() != null)
        {
            return mRemain_time - (UEGlobal.GetGame().GetCurServStampTime() - mReceiveConfigTimeStamp);
        }
        return 0;
    }

    public List<CampAward> GetWinCampReward(CAMP_ENUM camp)
    {
        return null;
    }

    public List<CampAward> GetFailCampReward(CAMP_ENUM camp)
    {
        return null;
    }

    public List<RankAward> GetWinLeagueRankAward(CAMP_ENUM camp)
    {
        return null;
    }

    public List<RankAward> GetFailLeagueRankAward(CAMP_ENUM camp)
    {
        return null;
    }

    public List<RankAward> GetRoleRankAward(CAMP_ENUM camp)
    {
        return null;
    }

    /// <summary>
    /// Makes one item award per entry with a positive item_id, then one experience award if
    /// base_exp is positive. A missing mail config yields an empty list, not null.
    /// </summary>
    private List<CampAward> GetAwardFormMail(uint mailId)
    {
        List<CampAward> list = new List<CampAward>();
        DATA_TYPE dataType;
        SYSTEM_MAIL_CONFIG mailConf = UEGlobal.GetDataMan().GetData(mailId, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;

        if (mailConf != null)
        {
            for (int i = 0; i < mailConf.items.Length; i++)
            {
                if (mailConf.items[i].item_id > 0)
                {
                    CampAward award = new CampAward();
                    award.AType = AwardType.Item;
                    award.ItemId = mailConf.items[i].item_id;
                    award.ItemNum = mailConf.items[i].item_count;
                    list.Add(award);
                }
            }
            if (mailConf.base_exp > 0)
            {
                CampAward award = new CampAward();
                award.AType = AwardType.Exp;
                award.BaseExp = mailConf.base_exp;
                award.ExpRatioCfgId = (uint)mailConf.exp_ratio_cfg_id;
                list.Add(award);
            }
        }
        return list;
    }

    /// <summary>
    /// Experience at level lv is BaseExp times task_factor[lv - 1] from the award's ratio config,
    /// truncated to int. Example: BaseExp 1000 with factor 1.5 at lv 2 gives 1500. An lv of 0 or
    /// below, a missing config or an lv beyond the factor table give 0.
    /// </summary>
    public int GetExpByLv(CampAward award, int lv)
    {
        int exp = 0;
        if (award != null && lv > 0)
        {
            DATA_TYPE dataType;
            TASK_FIX_CONFIG expConfig = UEGlobal.GetDataMan().GetData(award.ExpRatioCfgId, ID_SPACE.ID_SPACE_CONFIG, out dataType) as TASK_FIX_CONFIG;
            if (expConfig != null && (lv - 1) < expConfig.task_factor.Length)
            {
                exp = (int)(award.BaseExp * expConfig.task_factor[lv-1]);
            }
        }
        return exp;
    }

    /// <summary>
    /// Returns campA_boss or campB_boss for the camp; 0 for NONE_CAMP or a missing config.
    /// </summary>
    public int GetSceneVarDataId(CAMP_ENUM camp)
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            if (camp == CAMP_ENUM.CAMP_A)
            {
                return config.campA_boss;
            }
            else if (camp == CAMP_ENUM.CAMP_B)
            {
                return config.campB_boss;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when the config is missing.
    /// </summary>
    public int GetMaxBossVaule()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            return config.max_boss;
        }
        return 0;
    }

    /// <summary>
    /// Open when, in server local time, time_start has passed and time_end has not; false when the
    /// config is missing.
    /// </summary>
    public bool IsInOpenTime()
    {
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if (config != null)
        {
            DateTime localTime = UEGlobal.GetGame().GetServLocalTime();
            if (config.time_start.TimeIsOver(localTime) && !config.time_end.TimeIsOver(localTime))
            {
                return true;
            }
        }
        return false;
    }

    public void GetRefreshTime()
    {

    }
}
