/*
 * Static entry points that send analytics events and profile records. Each sender looks up
 * GrowthyService through ServiceManager and returns silently if either lookup yields null. It then
 * builds a log object, calls trackCustomizedEvent with a category string, and immediately calls
 * flushCustomizedEvents so every event is pushed on its own. The dungeon, arena and battle helpers
 * turn server result messages into a UEPlayEndParam and send it through SendGrowthyPlayEndEvent,
 * and they only do so when UEDistrictConf.IsSouthEastMobileControl() is true. The three profile
 * senders use sendProfile instead of track and flush.
 */
using System.Text;
using Trident;

public class UEGrowthyMan
{
    /// <summary>
    /// 发送一条社交类的日志
    /// </summary>
    /// <param name="rsn">社交原因</param>
    public static void SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN rsn, string mid = "")
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;
        // The mid argument is not copied into the log, so FRN_MID stays unset.
        UEGrowthySocialLog _event = new UEGrowthySocialLog();
        _event.SocialType = rsn;
        _growthyService.trackCustomizedEvent(_event.GetSendStr(), "SOCIAL");
        _growthyService.flushCustomizedEvents();
    }

    /// <summary>
    /// 发送一个成就事件
    /// </summary>
    public static void SendGrowthyAchievementEvent(GROWTHY_ACHIEVEMENT_TAG tag, GROWTHY_ACHIEVEMENT_CAT cat, string name,uint id)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;
        UEGrowthyAchievementLog _event = new UEGrowthyAchievementLog(tag);
        _event.LCat = cat;
        _event.Name = name;
        _event.ID = id.ToString();
        _growthyService.trackCustomizedEvent(_event.GetSendStr(), "ACHIEVEMENT");
        _growthyService.flushCustomizedEvents();
    }

    /// <summary>
    /// 发送一个拍卖事件
    /// </summary>
    public static void SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG tag, int itemid = 0, string itemname = "",int itemprice = 0)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;
        UEGrowthyAuctionLog _event = new UEGrowthyAuctionLog(tag);
        // Both parts are required, e.g. id 1005 with name "Sword" gives "1005_Sword"; a zero id or
        // empty name sends an empty item name.
        if (itemid != 0 && !string.IsNullOrEmpty(itemname))
            _event.ItemName = itemid + "_" + itemname;
        else
            _event.ItemName = string.Empty;
        _event.ItemPrice = itemprice;
        // Auction and guild events share the "SPECIFIC" category and differ only in the log type
        // built.
        _growthyService.trackCustomizedEvent(_event.GetSendStr(), "SPECIFIC");
        _growthyService.flushCustomizedEvents();
    }

    /// <summary>
    /// 发送一个公会事件
    /// </summary>
    public static void SendGrowthyGuildEvent(GROWTHY_GUILD_TAG tag, long guildid = 0, short guildlevel = 0)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;
        UEGrowthyGuildLog _event = new UEGrowthyGuildLog(tag, guildid, guildlevel );
        _growthyService.trackCustomizedEvent(_event.GetSendStr(), "SPECIFIC");
        _growthyService.flushCustomizedEvents();
    }


    /// <summary>
    /// 发送一个玩法结果事件
    /// </summary>
    /// <param name="param">玩法结果的参数</param>
    public static void SendGrowthyPlayEndEvent(UEPlayEndParam param)
    {
        // param is a struct passed by value, so the fields filled below change only this copy and
        // never the caller's variable.
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;

        //填充副本信息
        UEDungeon _dungeon = UEGlobal.GetDungeon();
        // In a dungeon the template id becomes PID and the difficulty text becomes STR2, with the
        // "NORMAL" localized string used when that text is empty. Outside a dungeon, STR2 is
        // "COMMON" and PID keeps whatever the caller set.
        if (_dungeon != null)
        {
            param.PID = _dungeon.CurTemplID.ToString();
            param.STR2 = _dungeon.GetDifficultyStr((UEDungeon.DUNGEON_GRADE)_dungeon.GetCurDungeonDifficult());
            if (string.IsNullOrEmpty(param.STR2)) param.STR2 = UEGlobal.GetString("NORMAL");
        }
        else  //非副本也有的关于玩法的玩家相关客户端信息统计，比如PVP等
        {
            param.STR2 = "COMMON";
        }

        //填充玩家信息
        UEHostPlayer _player = UEGlobal.GetHostPlayer();
        if (_player != null)
        {
            param.ULVS = _player.PlayerLevelBeginDungeon.ToString();
            param.STR3 = _player.Profession.ToString();
        }

        //填充公会信息
        UELeague _league = UEGlobal.GetHostLeague();
        // A guild id supplied by the caller takes priority; the host league fills PGID only when
        // it is empty.
        if (_league != null && string.IsNullOrEmpty(param.PGID))
        {
            param.PGID = _league.GetId().ToString();
        }

        // IREP is forced to "N" for every play-end event, overriding any caller value.
        param.IREP = "N";
        UEGrowthyPlayEndLog _event = new UEGrowthyPlayEndLog(param);
        _growthyService.trackCustomizedEvent(_event.GetSendStr(),"PLAYEND");
        _growthyService.flushCustomizedEvents();
    }

    /// <summary>
    /// 发送一个物品消耗添加事件
    /// </summary>
    /// <param name="param">物品的参数</param>
    public static void SendGrowthyItemEvent(UEItemParam param)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;

        UEGrowthyItemLog _event = new UEGrowthyItemLog(param);
        _growthyService.trackCustomizedEvent(_event.GetSendStr(), "ITEM");
        _growthyService.flushCustomizedEvents();
    }

    /// <summary>
    /// 发送3v3副本战斗结束事件
    /// </summary>
    /// <param name="gs">服务器传来的战斗结果</param>
    public static void Send3V3DungeonEvent(UEGSS2CArenaResult gs)
    {
        // Finds the host player's faction in the result list. If the host is not listed, myFaction
        // stays 0 and that value is still compared with win_faction.
        if (gs == null || !UEDistrictConf.IsSouthEastMobileControl()) return;
        byte myFaction = 0;//阵营
        for (int i = 0; i < gs.info.Length; i++)
        {
            if (gs.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                myFaction = gs.info[i].battle_faction;
                break;
            }
        }
        UEPlayEndParam param = new UEPlayEndParam();
        param.ULV = UEGlobal.GetHostPlayerLevel().ToString();
        param.PlayedStage = UEDungeon.DUNGEON_TYPE.ARENA3V3.ToString();
        GROWTHY_PLAYEND_PWIN win = myFaction == (byte)gs.win_faction ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE;
        param.Win = win;
        param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
        param.Mod = GROWTHY_PLAYEND_GMOD.EVENT;
        UEGrowthyMan.SendGrowthyPlayEndEvent(param);
    }

    /// <summary>
    /// 发送单人和团队副本战斗结束事件
    /// </summary>
    public static void SendSingleDungeonEvent(UEGSS2CInstanceGrade cmd, DYNAMIC_INSTANCE_CONFIG cfg)
    {
        // SCR clamps negative grades to 0. In the non-tutorial branch grade 3 maps to A_RANK,
        // grade 2 to B_RANK and anything else to C_RANK, while Win is LOSE only for grade 0 or
        // below; e.g. grade 1 is a WIN with C_RANK.
        if (cmd == null || cfg == null || !UEDistrictConf.IsSouthEastMobileControl()) return;
        UEPlayEndParam param = new UEPlayEndParam();
        param.PTM = cmd.used_time;
        param.EXPR = cmd.exp;
        param.GOLD = cmd.first_money;
        param.ULV = UEGlobal.GetHostPlayerLevel().ToString();
        param.SCR = cmd.grade > 0 ? cmd.grade : 0;
        // Tutorial runs set neither Win nor WinDtl, so both keep their default enum value.
        if (cfg.type == (int)UEDungeon.DUNGEON_TYPE.NEWBIE)//教学副本的处理方式不一样
        {
            param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
            param.Mod = GROWTHY_PLAYEND_GMOD.TUTORIAL;
            param.PlayedStage = UEDungeon.DUNGEON_TYPE.NEWBIE.ToString();
        }
        else
        {
            GROWTHY_PLAYEND_PWIN_DTL winDtl = cmd.grade == 3 ? GROWTHY_PLAYEND_PWIN_DTL.A_RANK : cmd.grade == 2 ? GROWTHY_PLAYEND_PWIN_DTL.B_RANK : GROWTHY_PLAYEND_PWIN_DTL.C_RANK;
            // Any dungeon type other than SINGLE or NEWBIE is reported as TEAM.
            string type = cfg.type == (int)UEDungeon.DUNGEON_TYPE.SINGLE ? UEDungeon.DUNGEON_TYPE.SINGLE.ToString() : UEDungeon.DUNGEON_TYPE.TEAM.ToString();
            GROWTHY_PLAYEND_PWIN win = cmd.grade <= 0 ? GROWTHY_PLAYEND_PWIN.LOSE : GROWTHY_PLAYEND_PWIN.WIN;
            param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
            param.Mod = GROWTHY_PLAYEND_GMOD.DUNGEUN;
            param.PlayedStage = type;
            param.WinDtl = winDtl;
            param.Win = win;
        }
        UEGrowthyMan.SendGrowthyPlayEndEvent(param);
    }

    /// <summary>
    /// 发送战场战斗结束事件
    /// </summary>
    public static void SendBattleDungeonEvent(UEGSS2CBattleResult cmd)
    {
        if (cmd == null || !UEDistrictConf.IsSouthEastMobileControl()) return;
        byte myFaction = 0;//阵营
        long exp = 0;
        // Experience is read from the host's own result entry, stays 0 if the host is absent, and
        // is narrowed from long to int when it is sent.
        for (int i = 0; i < cmd.info.Length; i++)
        {
            if (cmd.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                myFaction = cmd.info[i].battle_faction;
                exp = cmd.info[i].exp;
                break;
            }
        }
        string type = UEDungeon.DUNGEON_TYPE.BATTLE.ToString();
        GROWTHY_PLAYEND_PWIN win = myFaction == (byte)cmd.win_faction ? GROWTHY_PLAYEND_PWIN.WIN : GROWTHY_PLAYEND_PWIN.LOSE;
        UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam()
        {
            ULV = UEGlobal.GetHostPlayerLevel().ToString(),
            PlayedStage = UEDungeon.DUNGEON_TYPE.BATTLE.ToString(),
            Win = win,
            EXPR = (int)exp,
            LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
            Mod = GROWTHY_PLAYEND_GMOD.EVENT
        });
    }

    /// <summary>
    /// 发送混战
    /// </summary>
    public static void SendChaosBattleDungeonEvent(GROWTHY_PLAYEND_PWIN win,UEDungeon.DUNGEON_TYPE type)
    {
        // The caller decides win or loss and the stage type; no experience, score or rank is sent.
        if(!UEDistrictConf.IsSouthEastMobileControl()) return;
        UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam()
        {
            ULV = UEGlobal.GetHostPlayerLevel().ToString(),
            PlayedStage = type.ToString(),
            Win = win,
            LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString(),
            Mod = GROWTHY_PLAYEND_GMOD.EVENT
        });
    }

    /// <summary>
    /// 发送用户信息日志
    /// </summary>
    public static void SendUserInfo()
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;

        // A new log object is created on each call so the constructor reads current wallet and
        // friend counts.
        UEGrowthyUserInfoLog userInfoLog = new UEGrowthyUserInfoLog();
        
        _growthyService.sendProfile(userInfoLog.GetGrowthyUserInfoStr(),true);
    }

    /// <summary>
    /// 发送用户角色信息日志
    /// </summary>
    public static void SendUserCharInfo(GROWTHY_USERCHAR_STAT state)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;

        UEGrowthyUserInfoLog userInfoLog = new UEGrowthyUserInfoLog();
        // The character list is built from the current host player; it is empty if no player is
        // loaded.
        _growthyService.sendProfile(userInfoLog.GetGrowthyCharStr(state),true);
    }

    /// <summary>
    /// 发送用户物品信息日志
    /// </summary>
    public static void SendUserItemInfo(GROWTHY_USERITEM_CLASS itemClass, GROWTHY_USERITEM_STATETYPE itemState, string itemID, string itemLevel)
    {
        ServiceManager _serviceMan = ServiceManager.getInstance();
        if (_serviceMan == null) return;
        GrowthyService _growthyService = _serviceMan.getService<GrowthyService>(ServiceType.ServiceGrowthy);
        if (_growthyService == null) return;

        UEGrowthyUserInfoLog userInfoLog = new UEGrowthyUserInfoLog();
        // Sends one item record with count 1; only the EQUIP state attaches the host player id.
        _growthyService.sendProfile(userInfoLog.GetGrowthyItemStr(itemClass, itemState, itemID, itemLevel), true);
    }
}
