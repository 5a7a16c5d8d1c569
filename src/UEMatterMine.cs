/*
 * A gatherable mine matter driven by its MINE_CONFIG. InitDataConfig looks up the config by TID
 * and sets the name and model path. Gift-type mines register with the homeland manager after Init.
 * CanTouch and GatherCheck judge gathering from distance, status, occupancy, tasks, league rights,
 * dungeon team rules, camp and home ownership. GatherCheck tests these in a fixed order and
 * returns the flag of the first check that fails.
 */
using UnityEngine;
using BelraVex;

public class UEMatterMine : UEMatter
{
    public enum MINE_STATUS
    {
        STATUS_UNLOCK = 0,
        STATUS_LOCKED = 1,
        STATUS_COOLING = 2,
    }

    public enum MINE_HOME_TYPE
    {
        NONE = 0,       ///< 不属于家园
        GIFT = 1,       ///< 家园采集
    }

    public UEMatterMine(UEMatterMan man) : base(man)
    { }

    public MINE_CONFIG MineConf { get; set; }
    public MINE_STATUS Status { get; set; }
    public long GatheringPlayer { get; set; }

    public override bool Init(InfoMatter info)
    {
        // The homeland manager is told about gift mines only when base Init succeeds.
        if (base.Init(info))
        {
            if (MineConf != null && MineConf.home_type == (int)MINE_HOME_TYPE.GIFT)
            {
                UEHomeLandMan man = UEGlobal.GetHomelandMan();
                if (man != null)
                {
                    man.ResetHomeGiftHigh(this);
                }
            }

            return true;
        }
        return false;
    }

    public override bool InitDataConfig(uint tid, long mid)
    {
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }

        DATA_TYPE type;
        // A missing config still lets init succeed. The mine then has no name, CanTouch returns
        // false and GatherCheck returns CHECK_NO.
        MineConf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as MINE_CONFIG;
        if (MineConf != null)
        {
            mMatterName = MineConf.name;

            if (string.IsNullOrEmpty(mMatterModelPath))
            {
                mMatterModelPath = UEGlobal.GetDataMan().GetPathByID(MineConf.file_matter);
            }
        }

        return true;
    }

    protected override void OnMatterModelLoaded(UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);

        // The born action is requested every time. PlayAction itself does nothing if the entity is
        // not loaded.
        PlayAction(UEMatterDef.MATTER_ACTION.ACT_BORN);
    }

    public override bool CanTouch()
    {
        if (MineConf == null)
        {
            return false;
        }

        float startgatherdist = MineConf.start_gather_dist;
        // Touching needs a distance strictly below start_gather_dist.
        if (DistToHost >= startgatherdist)
        {
            return false;
        }
        return true;
    }

    public override uint GatherCheck(bool keeping = false, uint checkmask = uint.MaxValue)
    {
        if (MineConf == null)
        {
            return GATHER_CHECK.CHECK_NO;
        }

        // While gathering is kept going, the limit is twice stop_gather_dist (for example 3
        // becomes 6). Otherwise it is start_gather_dist. Gift mines compare DistToHostH instead of
        // DistToHost.
        if ((checkmask & GATHER_CHECK.CHECK_DIST) > 0)
        {
            float startgatherdist = keeping ? (MineConf.stop_gather_dist * 2) : MineConf.start_gather_dist;
            if (MineConf.home_type == (int)MINE_HOME_TYPE.GIFT)
            {
                if (DistToHostH >= startgatherdist)
                {
                    return GATHER_CHECK.CHECK_DIST;
                }
            }
            else if (DistToHost >= startgatherdist)
            {
                return GATHER_CHECK.CHECK_DIST;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_STATUS) > 0)
        {
            if (Status != MINE_STATUS.STATUS_UNLOCK)
            {
                return GATHER_CHECK.CHECK_STATUS;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_OCCUPY) > 0)
        {
            if (GatheringPlayer != 0)
            {
                return GATHER_CHECK.CHECK_OCCUPY;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_TASK) > 0)
        {
            // When both task ids are set, the check passes if either task is active.
            if (MineConf.taskID > 0)
            {
                bool taskok = true;
                bool taskok2 = false;
                UEHostTask task = UEGlobal.GetHostTaskMan();
                if (task == null || task.GetActiveTaskByID(MineConf.taskID) == null)
                {
                    taskok = false;
                }

                if (MineConf.taskID2 > 0)
                {
                    taskok2 = true;
                    if (task == null || task.GetActiveTaskByID(MineConf.taskID2) == null)
                    {
                        taskok2 = false;
                    }
                }

                if (!taskok && !taskok2)
                {
                    return GATHER_CHECK.CHECK_TASK;
                }
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_LEAGUE) > 0)
        {
            if (MineConf.is_league_mine != 0)
            {
                bool leagueok = UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_DINNER_APPLY);
                if (!leagueok)
                {
                    return GATHER_CHECK.CHECK_LEAGUE;
                }
            }
        }

        // Not gated by the mask. A dungeon id that has no config returns CHECK_NO whatever mask is
        // passed.
        if (MineConf.instance_tid_when_success != 0)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            DYNAMIC_INSTANCE_CONFIG dungeon = UEDataUtil.GetDungeonConfig((uint)MineConf.instance_tid_when_success);
            if (dungeon == null)
            {
                return GATHER_CHECK.CHECK_NO;
            }

            if (dungeon.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
            {
                if ((checkmask & GATHER_CHECK.CHECK_TEAM) > 0)
                {
                    if (host == null || host.Team == null)
                    {
                        return GATHER_CHECK.CHECK_TEAM;
                    }
                }
                if ((checkmask & GATHER_CHECK.CHECK_TEAM_LEADER) > 0)
                {
                    if (host == null || host.Team == null || host.Team.GetLeaderId() != host.CID)
                    {
                        return GATHER_CHECK.CHECK_TEAM_LEADER;
                    }
                }
            }
        }

        if (MineConf.is_faction_limited > 0)
        {
            if ((checkmask & GATHER_CHECK.CHECK_BATTLE_CAMP) > 0)
            {
                bool campok = false;
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                // Passes if the host's camp mask shares any bit with any configured faction mask.
                for (int i = 0; i < MineConf.faction_conf.Length; i++)
                {
                    if ((host.CampMask & MineConf.faction_conf[i].faction_mask) > 0)
                    {
                        campok = true;
                        break;
                    }
                }
                if (!campok)
                {
                    return GATHER_CHECK.CHECK_BATTLE_CAMP;
                }
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_HOME_GIFT) > 0)
        {
            if (MineConf.home_type == (int)MINE_HOME_TYPE.GIFT)
            {
                UEHomeLandMan homeman = UEGlobal.GetHomelandMan();
                if (homeman != null)
                {
                    // The owner of the current house fails this check on gift mines.
                    if (UEGlobal.GetHostPlayerID() == homeman.CurrentHouseOwnerId)
                    {
                        return GATHER_CHECK.CHECK_HOME_GIFT;
                    }
                }
            }
        }

        return GATHER_CHECK.CHECK_OK;
    }

}
