/*
 * Client-side dungeon state: it keeps per-dungeon daily run counts, per-difficulty reset counts
 * and star grades sent by the server, tracks which dungeon the host is in, and runs a countdown
 * that ends the dungeon view when it expires. Server data arrives through OnDataReceived,
 * SetInstanceStarMap, OnEnterDungeon and SetBattleResultDPSInfo, which fill the maps and fields
 * that the Check methods read later. CheckRegister runs the single checks in a fixed order and
 * returns the first failure. AutoMatchDungeon drains a queue of dungeons by running CheckRegister
 * on each one and handing passing ones to a team platform. Tick must run each frame to drive both
 * timers, and auto-match choices persist in PlayerPrefs as comma-separated id lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary> 副本及服务器下发副本状态类 </summary>
public class UEDungeon
{
    /// <summary>
    /// Milliseconds per second; it sets the period of the one-second counter and converts countdown
    /// milliseconds into whole seconds.
    /// </summary>
    public const int EVERY_SECOND_COUNTER = 1000; 

    /// <summary>
    /// PlayerPrefs keys that hold the selected and removed auto-match dungeon ids as
    /// comma-separated text.
    /// </summary>
    private const string AUTOMATCH_SELECT_KEY = "AUTOMATCHSELECT";
    private const string AUTOMATCH_DELETE_KEY = "AUTOMATCHDELETE";
    /// <summary> 副本开放时间类型 </summary>
    public enum DUNGEON_OPEN_TIME_TYPE
    {
        TIME_INVALID, //无效
        TIME_DATE, //某日
        TIME_MONTH, //某月
        TIME_WEEK, //某星期
        TIME_DAY, //每天   
    };

    /// <summary>
    /// Values match the type field of DYNAMIC_INSTANCE_CONFIG, which GetDungeonType and the
    /// register checks cast straight to this enum.
    /// </summary>
    public enum DUNGEON_TYPE
    {
        ERROR = -1,
        SINGLE = 0,//单人副本
        TEAM = 1,//团本
        NEWBIE = 2,//新手副本
        TASK = 3,//国家任务副本
        LEAGUE = 4,//帮派（联盟）副本
        PVP = 5,//守卫
        ARENA3V3 = 6,//3v3
        BATTLE = 7,//圣殿争夺
        CHAOS_WAR = 8,//混战
        HOME_HOUSE = 9, //家园
        BLOODARENA = 10,//血战
        COUNT,   	
        /// <summary>
        /// Aliases share the underlying values above, so NULL equals ERROR (-1) and DUNG_BLOOD
        /// equals BLOODARENA (10); a switch can't list both an alias and its target as separate
        /// cases.
        /// </summary>
        NULL = ERROR, NORMAL = SINGLE, DUNG_TEAM = TEAM, DUNG_PARA = ARENA3V3, DUNG_BATTLE = BATTLE, DUNG_CHAORS_WAR = CHAOS_WAR, DUNG_BLOOD = BLOODARENA,   // the names some callers use
    }
    /// <summary>
    /// Matches the difficulty field of dungeon configs and is the key of the reset-time map; DEFULT
    /// (0) marks a dungeon with no difficulty, which cannot be reset and gets no difficulty suffix
    /// in its name.
    /// </summary>
    public enum DUNGEON_GRADE
    {
        DUNGEON_GRADE_DEFULT = 0,
        DUNGEON_GRADE_COMMON = 1,   //简单

        DUNGEON_GRADE_HARD = 2,    //英雄本

        DUNGEON_GRADE_HELL = 3,     //地狱本

        DUNGEON_GRADE_INFERNO = 4,  // 魔界副本
    }
    //参与战斗后获得的数据
    public class BattleInfo
    {
        public long	 roleid;		//玩家ID
        public byte  prof;		    //玩家职业
        public byte  gender;	    //玩家性别
        public long damage;//伤害
        public BattleInfo()
        {

        }
    }
    //战场/混战的当前信息
    public class DungeonCounter
    {
        public int dailyCounter;//当日已经进行了该副本的次数
        public int dailyMaxCounter;//当日最大可以进行的副本的次数

        public DungeonCounter()
        {
            dailyCounter = 0;
            dailyMaxCounter = 0;
        }
    }

    /// <summary>
    /// The stay counter starts paused with a 10000 ms default period, so Tick ignores it until
    /// SetCounterInfo or SetCounterInfoByTime unpauses it and sets the real period.
    /// </summary>
    public UEDungeon()
    {
        mStayCounter = new UECounter();
        mStayCounter.period = 10000;
        mStayCounter.pause = true;
        
        mSecondCounter = new UECounter();
        mSecondCounter.period = EVERY_SECOND_COUNTER;
        mSecondCounter.Reset(false);

        mMapDungeonTimes = new Dictionary<uint, DungeonCounter>();
        mMapDifficultyResetTimes = new Dictionary<int, int>();
        mMapInstanceIDStarNum = new Dictionary<uint, int>();

        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;

        // -1 can never equal a computed seconds value, so the first one-second tick after a
        // countdown starts always pushes text to the dialog.
        mLastToStringTime = -1;
    }

    static int mWaitRegisteTimeOut = 1000;

    /// <summary>
    /// After this, GetDailyCounter still works because it null-checks its map, but OnDataReceived,
    /// GetDifficultyResetTime and the star methods use their maps directly and would throw.
    /// </summary>
    public void Release()
    {
        battleInfos = null;
        mMapDungeonTimes = null;
        mMapDifficultyResetTimes = null;
        mMapInstanceIDStarNum = null;
    }

    /// <summary> 初始化副本数据 </summary>
    public bool Init()
    {
        // Fills the nested dungeon lists from UI data; nothing else in this class reads
        // LstsDungeon.
        LstsDungeon = UIDataUtil.GetLstDungeons();

        return true;
    }
    public List<List<UIDataDungeon>> LstsDungeon { get; set; }
    /// <summary>
    /// Set back to true on OnEnterDungeon and EndDungeon, so each dungeon visit starts with both
    /// flags reset.
    /// </summary>
    public bool is_FastTween_First_Play { get; set; }
    public bool is_dyingTween_First_Play { get; set; }
    /// <summary> ticker the data of dungeon</summary>  
    public void Tick(uint deltaTime)
    {
        uint realTimer = UEGlobal.GetRealTickTime();
        // The countdown runs only while unpaused; it is unpaused by SetCounterInfo and
        // SetCounterInfoByTime and paused again by EndDungeon.
        if (!mStayCounter.pause)
        {
            // When the counter reaches its period the dungeon view ends, and that tick skips the
            // per-second text update.
            if(mStayCounter.IncCounter(realTimer))
            {
                EndDungeon();
            }
            else
            {
                // The second counter fires once per 1000 ms of real time and is reset by hand, so
                // the seconds display updates about once per second.
                if(mSecondCounter.IncCounter(realTimer))
                {
                    mSecondCounter.Reset(false);
                    // Whole seconds left use integer division; for example a 10000 ms period with
                    // 3500 ms elapsed gives 6500 / 1000 = 6.
                    uint leftTime = (mStayCounter.period - mStayCounter.counter) / EVERY_SECOND_COUNTER;
                    // Skips the string formatting and dialog calls when the seconds value is
                    // unchanged since the last push.
                    if(mLastToStringTime != leftTime)
                    {
                        mLastToStringTime = (int)leftTime;
                        string str = UIUtility.TimeToString2((int)leftTime, true);
                        // The countdown text goes to whichever result dialog matches the current
                        // dungeon type: BATTLE and CHAOS_WAR have their own dialogs, and every
                        // other type uses the generic instance result dialog.
                        if (GetDungeonType() == DUNGEON_TYPE.BATTLE)
                        {
                            DlgBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgBattleResult>();
                            if (dlg != null)
                            {
                                dlg.SetCounterInfo(str);
                            }
                        }
                        else if (GetDungeonType() == DUNGEON_TYPE.CHAOS_WAR)
                        {
                            DlgChaosBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattleResult>();
                            if (dlg != null)
                            {
                                dlg.SetCounterInfo(str);
                            }
                        }
                        else
                        {
                            DlgInstanceResult dlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceResult>();
                            if (dlg != null)
                            {
                                dlg.SetCounterInfo(str);
                            }
                        }
                    }
                }
            }
        }

        // UsedTime is in seconds: each tick adds real milliseconds times 0.001, and only while the
        // host is inside an instance with a nonzero countdown from OnEnterDungeon.
        if(UEPlayerUtil.IsHostInInstance())
        {
            if (CountDownTime > 0)
            {
                UsedTime += realTimer * 0.001f;
            }        
        }
    }

    public void Clear()
    {
  
    }
    // new battle info
    public uint LastTemplID;//离开的副本tmplid，为了处理对身上dps的显示合理性
    public uint CurTemplID;//进入的副本tmplid，每次退出的时候，需要设为0  表示不再当前副本中
    public uint CountDownTime;//副本倒计时front to back
    public uint DyingTimes; //死亡次数
    public float UsedTime;  //停留在副本时间
    /// <summary>
    /// Copied from the server in SetBattleResultDPSInfo, unlike UsedTime, which is counted locally.
    /// </summary>
    public int used_time_Battle;   //圣殿争夺和混战 副本持续时间
    
    public short count;      //圣殿争夺和混战 参与玩家的数量
    public long allDamage;//所有人的总伤害
    public List<BattleInfo> battleInfos;//战斗记录 圣殿争夺 混战 的一些记录信息
    //--------------end of battle info
   

    /// <summary> global和dialog分离，不然没有global就不能供界面显示 </summary>
    public void SetBattleResultDPSInfo(UEGSS2CInstanceBattleInfo cmd)
    {
        count = cmd.count;
        used_time_Battle = cmd.used_time;
        battleInfos = new List<BattleInfo>();
        allDamage = 0;

        long myDamage = 0;
        // Reads exactly count entries from the message, so the message must hold at least that
        // many battleInfos.
        for (int i = 0; i < count; i++)
        {
            BattleInfo info = new BattleInfo();
            info.damage = cmd.battleInfos[i].damage;
            info.prof   = cmd.battleInfos[i].prof;
            info.roleid = cmd.battleInfos[i].roleid;
            info.gender = cmd.battleInfos[i].gender;

            allDamage += info.damage;
            battleInfos.Add(info);

            // If the host has no entry, myDamage stays 0 and the reported ratio is 0.
            long playerid = UEGlobal.GetHostPlayerID();
            if (cmd.battleInfos[i].roleid == playerid)
            {
                myDamage = cmd.battleInfos[i].damage;
            }
        }

        DlgInstanceTime battleDialog = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
        if(battleDialog != null)
        {
            // A zero total is handled apart to avoid dividing by zero; in that branch
            // RealDamageRatio is left unchanged.
            if (allDamage == 0)
            {
                battleDialog.UpdateDamageRatio(0);
            }
            else
            {
                // RealDamageRatio is stored only when the dialog exists and damage is nonzero; the
                // cast truncates, so 33.3 becomes 33.
                RealDamageRatio = (int)(myDamage * 100.0f / allDamage);

                battleDialog.UpdateDamageRatio(RealDamageRatio);
            }
        }
    }
    public int RealDamageRatio;

    /// <summary>
    /// Sorts by damage, highest first; battleInfos must already be filled by
    /// SetBattleResultDPSInfo, or it is null.
    /// </summary>
    public void SortBattleInfo()
    {
        battleInfos.Sort(sortBattleInfo);
    }
    /// <summary>
    /// Descending comparison: a larger damage returns -1 so it sorts first, and equal damage
    /// returns 0, which leaves the order of ties open because List.Sort is not stable.
    /// </summary>
    int sortBattleInfo(BattleInfo a, BattleInfo b)
    {
        if (a.damage > b.damage)
        {
            return -1;
        }
        else if (a.damage < b.damage)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary> 设置副本信息以供计时 </summary>	
    public void SetCounterInfoByTime(bool needCounter, uint staytime)
    {
        if (!needCounter)
        {
            return;
        }
        // The period is set before Reset so the restart counts against the new length.
        mStayCounter.period = staytime;
        mStayCounter.Reset(false);
        mStayCounter.pause  = false;
        mSecondCounter.Reset(false);
    }

    /// <summary> 设置副本信息以供计时 </summary>	
    public void SetCounterInfo(bool needCounter, uint tempID)
    {
        if (!needCounter)
        {
            return;
        }
    
        // Setting CurTemplID here is what makes GetDungeonType, and so the dialog choice in Tick,
        // refer to this dungeon.
        CurTemplID = tempID;//只有倒计时才需要判断是否处于副本中，但是对于圣殿争夺这类没有倒计时的显示的副本，我们需要额外的变量
        //获取当前副本
        DYNAMIC_INSTANCE_CONFIG instance = UEDataUtil.GetDungeonConfig(CurTemplID);
        if (instance != null)
        {
            // Seconds become milliseconds; for example 15 becomes 15000. With no config the
            // previous period is kept.
            mStayCounter.period = instance.count_down_on_finish * EVERY_SECOND_COUNTER;
        }
        
        // Both counters restart together so the first per-second update comes one second after the
        // countdown starts.
        mStayCounter.Reset(false);
        mStayCounter.pause  = false;
        mSecondCounter.Reset(false);

    }

    /// <summary> 获取当前副本类型 </summary>
    public DUNGEON_TYPE GetDungeonType()
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(CurTemplID);
        if (config != null)
        {
            return (DUNGEON_TYPE)config.type;
        }
        return DUNGEON_TYPE.ERROR;
    }

    /// <summary> 获取副本计数 </summary>
    public DungeonCounter GetDailyCounter(uint templId)
    {
        // templId is unsigned, so this rejects only 0, and callers then get null.
        if (templId <= 0)
        {
            return null;
        }
        DungeonCounter temp = null;
        if(mMapDungeonTimes != null && mMapDungeonTimes.TryGetValue(templId, out temp))
        {
            return temp;
        }
        temp = new DungeonCounter();
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(templId);
        // With no config the fresh counter stays 0 of 0, which CheckDungeonCount treats as no runs
        // left.
        if (config != null)
        {
            temp.dailyMaxCounter = (int)config.daily_limit;
        }

        return temp;
    }



    /// <summary> 根据难度获取副本重置次数</summary>	
    public int GetDifficultyResetTime(int difficulty)
    {
        int ret = -1;
        // TryGetValue overwrites ret with 0 on a miss, so an unknown difficulty returns 0, not -1.
        mMapDifficultyResetTimes.TryGetValue(difficulty, out ret);
        return ret;
    }

    /// <summary>
    /// Looks up the reset allowance for the host's VIP level; common and hard share one buy-times
    /// value, hell and inferno have their own, and any other difficulty or a missing VIP config
    /// gives 0.
    /// </summary>
    public int GetDifficultyMaxResetTime(int difficulty)
    {
        int ret = 0;

        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config != null)
        {
            // A missing VIP info counts as level 0, and a level past the end of level_conf leaves
            // the result at 0.
            int vipLevel = (UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0);
            if (vipLevel < config.level_conf.Length)
            {
                if (difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_COMMON || difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_HARD)
                {
                    ret = config.level_conf[vipLevel].max_dungeon_buy_times;
                }
                else if (difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_HELL)
                {
                    ret = config.level_conf[vipLevel].hell_instance_reset_time;
                }
                else if (difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
                {
                    ret = config.level_conf[vipLevel].inferno_instance_reset_time;
                }

            }
        }
        
        return ret;

    }

    /// <summary> 收到副本数据刷新副本计数，抛出副本数据刷新消息以刷新副本界面 </summary>	
    public void OnDataReceived(UEGSS2CPlayerInstanceTimesData data)
    {
        for (int i = 0; i < data.count1; i++)
        {
            DungeonCounter temp;
            if(!mMapDungeonTimes.TryGetValue(data.InstTimes[i].instance_tid, out temp))
            {
                temp = new DungeonCounter();
                mMapDungeonTimes.Add(data.InstTimes[i].instance_tid, temp);
            }

            temp.dailyCounter = data.InstTimes[i].daily_times;
            // The daily limit is read again from config on every update, so this line needs a
            // config for each reported instance id.
            temp.dailyMaxCounter = (int)UEDataUtil.GetDungeonConfig(data.InstTimes[i].instance_tid).daily_limit;            
        }

        // Insert or overwrite, so a later entry for the same difficulty in one message replaces an
        // earlier one.
        for(int i = 0; i < data.count2; i++)
        {
            int temp;
            if(!mMapDifficultyResetTimes.TryGetValue(data.ResetTimes[i].difficulty, out temp))
            {
                mMapDifficultyResetTimes.Add(data.ResetTimes[i].difficulty, data.ResetTimes[i].reset_times);
            }
            else
            {
                mMapDifficultyResetTimes[data.ResetTimes[i].difficulty] = data.ResetTimes[i].reset_times;
            }            
        }
		
		//刷新副本界面
		DlgDungeon dungeonDlg = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
		// Refreshes only a dialog that exists and is visible; otherwise the new counts are read
		// the next time the dialog draws.
		if(dungeonDlg != null && dungeonDlg.gameObject.activeSelf)
		{
			//刷新体力显示
			if(dungeonDlg._vitalLabel != null && UEGlobal.GetHostTreasure() != null)
			{
				dungeonDlg._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
			}			
			//刷新当前副本状态
			DlgDungeonCell curSel = dungeonDlg.GetCurrentSelectCell();
			if(curSel != null)
				curSel.UpdateUI();		
		}
    }

    /// <summary> 进入副本后做相应的计数处理 </summary>	
    public void OnEnterDungeon(int templId, uint countDownTime, uint usedTime, uint dyingTimes)
    {
        // Must run before CurTemplID is overwritten, so LastTemplID holds the dungeon just left.
        LastTemplID = CurTemplID;
        CurTemplID = (uint)templId;
        CountDownTime = countDownTime;
        DyingTimes = dyingTimes;
        // The server's used time is taken as seconds, matching the unit that Tick adds to it.
        UsedTime = usedTime;
        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;
        RealDamageRatio = 0;

        if (UEGlobal.GetHostPlayer() != null)
        {
            UEGlobal.GetHostPlayer().RecordPlayerLevel();
        }
    
    }

    /// <summary>
    /// Insert or overwrite of star grades keyed by instance id; entries not in the message keep
    /// their old grades.
    /// </summary>
    public void SetInstanceStarMap(UEGSS2CPlayerInstanceGradesData data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.count; ++i)
        {
            int temp;
            if (!mMapInstanceIDStarNum.TryGetValue(data.grades[i].instance_tid, out temp))
            {
                mMapInstanceIDStarNum.Add(data.grades[i].instance_tid, data.grades[i].grade);
            }
            else
            {
                mMapInstanceIDStarNum[data.grades[i].instance_tid] = data.grades[i].grade;
            }
        }
    }

    /// <summary> 根据副本id查找相应的副本数量 </summary>	
    public int GetStarByInstanceID(int iInstanceID)
    {
        int ret;
        mMapInstanceIDStarNum.TryGetValue((uint)iInstanceID, out ret);
        return ret;
    }

    /// <summary> 结束副本 </summary>	
    public void EndDungeon()
    {
        mStayCounter.pause = true;
        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;

        DlgInstanceResult resultDlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceResult>();
        if (resultDlg != null)
            resultDlg.Close();

        DlgArenaResult arenaResultDlg = UEGlobal.GetUIMan().GetDialog<DlgArenaResult>();
        if (arenaResultDlg != null)
            arenaResultDlg.Close();

        DlgArenaBestRanking arenaBestDlg = UEGlobal.GetUIMan().GetDialog<DlgArenaBestRanking>();
        if (arenaBestDlg != null)
            arenaBestDlg.Close();

        if (battleInfos != null)
        {
            // Clears the list in place instead of setting it to null, so SortBattleInfo after this
            // sorts an empty list.
            battleInfos.Clear();
        }
    }

    /// <summary>
    /// Returns the cash price of the given reset number, which starts at 1, for a difficulty; for
    /// example times 2 reads price_conf[1]. It returns 0 for the default difficulty, a missing
    /// config, or times outside 1 to price_conf.Length.
    /// </summary>
    public int GetResetPrice(DUNGEON_GRADE difficult, int times)
    {
        SPECIAL_ID_CONFIG specialCfg = UEDataUtil.GetSpecialIDConfig();
        int ret = 0;
        if (specialCfg != null)
        {
            DUNGEON_TIMES_PRICE_CONFIG priceCfg = null;
            DATA_TYPE datatype;
            // Each difficulty maps to its own price table id in the special id config; the as-cast
            // leaves priceCfg null when the data is not a DUNGEON_TIMES_PRICE_CONFIG.
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_COMMON)
            {
                priceCfg = UEGlobal.GetDataMan().GetData((uint)specialCfg.reset_normal_instanc_cash_tid, 
                    ID_SPACE.ID_SPACE_CONFIG, out datatype) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_HARD)
            {
                priceCfg = UEGlobal.GetDataMan().GetData((uint)specialCfg.reset_hero_instance_cash_tid, 
                    ID_SPACE.ID_SPACE_CONFIG, out datatype) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_HELL)
            {
                priceCfg = UEGlobal.GetDataMan().GetData((uint)specialCfg.reset_hell_instance_cash_tid, 
                    ID_SPACE.ID_SPACE_CONFIG, out datatype) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
            {
                priceCfg = UEGlobal.GetDataMan().GetData((uint)specialCfg.reset_inferno_instance_cash_tid, 
                    ID_SPACE.ID_SPACE_CONFIG, out datatype) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (priceCfg != null)
            {
                if (times > 0 && times <= priceCfg.price_conf.Length)
                {
                    ret = priceCfg.price_conf[times - 1];
                }
            }
        }
        return ret;
    }
    /// <summary> 根据难度获取副本类型名</summary>	
    public string GetDifficultyStr(DUNGEON_GRADE difficulty)
    {
        if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_COMMON)
        {
            return UEGlobal.GetString("NORMAL");
        }
        if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_HARD)
        {
            return UEGlobal.GetString("HARD");
        }
        if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_HELL)
        {
            return UEGlobal.GetString("HELL");
        }
        if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
        {
            return UEGlobal.GetString("INFERNO");
        }
        return string.Empty;
    }

    /// <summary> 根据副本获取副本类型名</summary>	
    public string GetNameWithDiffculty(DYNAMIC_INSTANCE_CONFIG config)
    {
        if (config == null)
        {
            return string.Empty;
        }
        if(config.difficulty != (int)DUNGEON_GRADE.DUNGEON_GRADE_DEFULT)
        {
            if (config.type == (int)DUNGEON_TYPE.SINGLE || config.type == (int)DUNGEON_TYPE.TEAM)
            {
                return string.Format(UEGlobal.GetString("TEAM_MATCH_DIFFICULT_NAME"), config.name, 
                    GetDifficultyStr((DUNGEON_GRADE)config.difficulty));
            }            
        }
        return config.name;
    }
    /// <summary> 副本重置</summary>	
    public bool CheckDungeonReset(uint dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(dungeonId);
        //按照服务器的策略，需要判断获取到DYNAMIC_INSTANCE_CONFIG结构数据
        //而这种模板数据，在其他地方都但会判空处理，就当做出错了
        if (config == null || config.difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_DEFULT)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_RESET_ERRO"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        // The config check above means dungeonId has a config, so this returns either the stored
        // counter or a fresh one.
        DungeonCounter counter = GetDailyCounter(dungeonId);
        // A reset is offered only after the daily runs are used up; this failure shows no notice
        // even when showNotify is set.
        if (counter.dailyCounter < counter.dailyMaxCounter)
        {
            return false;
        }

        // A difficulty with no server data counts as 0 resets used, so with a max of 0 the check
        // still fails.
        int curCount = GetDifficultyResetTime(config.difficulty);
        int maxCount = GetDifficultyMaxResetTime(config.difficulty);
        if (curCount >= maxCount)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_NUM"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        //这里其实并没有检测策划书中那个钱不够的情况，但是实际上跟上面这个判断是一样的
        //但是从程序员的角度看，对新手知道花费的钱不够，跟 钱不够 是不同的的 
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return false;
        }
        // The price is for the next reset: with 1 reset used it asks for reset 2, which is
        // price_conf[1].
        long price = GetResetPrice((DUNGEON_GRADE)config.difficulty, GetDifficultyResetTime(config.difficulty) + 1);
        long needCash = 0;
        // CheckCash gets the showNotify flag, so any shortfall message comes from it and not from
        // here.
        if(!treasure.CheckCash(price, ref needCash, true, showNotify))
        {
            return false;
        }
        return true;
    }

    /// <summary> 检查进入副本的状态是否符合条件=</summary>	
    public bool CheckDungeonEnterState(int dungeonId, bool showNotify)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }
        //绑定模式检查
        if(player.BindMode != UEPlayerDef.BIND_MODE.BINDMODE_FIGHT)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_BIND_MODE_ERROR"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        //路径飞行中检查
        UEHostState curSt = player.FSM.curState as UEHostState;
        if (curSt.idState == STATE_ID.STATE_PATHMOVE)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_PATH_MOVE_ERROR"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        return true;
    }

    /// <summary> 检查玩家的血量状态是否满足副本要求</summary>	
    public bool CheckDungeonVital(uint dungeonId, bool showNotify)
    {
        // Id overload; it always allows the buy-vital pop-up when showNotify is set.
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(dungeonId);

        return CheckDungeonVital(config, showNotify, true);
    }

    /// <summary>
    /// Fails only when the dungeon's wipeout config asks for more vital than the host has; a
    /// missing wipeout config or treasure lets it pass.
    /// </summary>
    public bool CheckDungeonVital(DYNAMIC_INSTANCE_CONFIG config, bool showNotify, bool popUp)
    {
        if (config == null)
        {
            return false;
        }
        COPY_WIPEOUT_CONFIG copyWipeoutConfig = UEDataUtil.GetDungeonWipeoutConfig(config.copy_wipeout_id);
        //这里需要最后判断，原因是如果扣体力不成功，当前消耗物品，消耗千红的操作都不应该生效，如果当前上下文允许弹框，则弹框让玩家快速购买体力
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (copyWipeoutConfig != null && treasure != null && copyWipeoutConfig.require_vital > treasure.CurVital)
        {
            if (showNotify)
            {
                // popUp picks between a yes/no box that leads to buying vital through
                // CallbackVital and a plain error notice.
                if (popUp)
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("BUY_VITAL"), GetNameWithDiffculty(config)), string.Empty, CallbackVital, null, null, null, false, false, false);
                }
                else
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_ERRO_NOT_VITAL"), GetNameWithDiffculty(config)), DlgTipMan.MessageType.ERROR, false);
                }
            }
            return false;
        }

        return true;
    }

    /// <summary> 检查玩家消耗物品是否满足副本需求</summary>	
    public bool CheckDungeonTicket(uint dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(dungeonId);

        return CheckDungeonTicket(config, showNotify);
    }

    /// <summary>
    /// Fails only when the premise item is known to the item data and the host holds fewer than it
    /// needs; with no premise item, or an item id the data can't resolve, it passes.
    /// </summary>
    public bool CheckDungeonTicket(DYNAMIC_INSTANCE_CONFIG config, bool showNotify)
    {
        if (config == null)
        {
            return false;
        }

        if(config.premise_item != null)
        {            
			// With no pack set the owned count is 0, so a known required item then fails the
			// check.
			int ticketCount = (UEGlobal.GetHostPackSet()==null?0:UEGlobal.GetHostPackSet().GetItemNum((uint)config.premise_item.id, true));
            
            //特意搭造了一个tid，为的是方便通过id直接可以找到item的名称
            UEIvtrItem item = UEDataUtil.GetIvrtInfo((uint)config.premise_item.id);
            //未找到或不够需求的物品 这种方式需要服务器下发DYNAMIC_INSTANCE_CONFIG并且填充正确
            if (item != null && config.premise_item.count > ticketCount)
            {
                if (showNotify)
            	{
                    UEGlobal.ShowNotify(
                        string.Format(UEGlobal.GetString("NOT_ENOUGH_PREMISE"), 
                        item.Name, config.premise_item.count, GetNameWithDiffculty(config)), 
                        DlgTipMan.MessageType.ERROR, false);
		        }	        
		        return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Callback of the buy-vital box: only the OK button opens the vital purchase dialog; every
    /// other button does nothing.
    /// </summary>
    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
        }
    }

    /// <summary> 检查玩家是否到达副本开放等级，转职以及副本种类等信息 </summary>
	public bool CheckDungeonOpen(int dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        return CheckDungeonOpen(config, showNotify);
    }

    /// <summary>
    /// Checks the config's level field against the host level, then that every premise dungeon has
    /// enough stars.
    /// </summary>
    public bool CheckDungeonOpen(DYNAMIC_INSTANCE_CONFIG config, bool showNotify)
    {
        if (config == null)
        {
            return false;
        }

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        // The comparison uses config.level, while the notice text shows min_player_level.
        if (config.level > player.Level)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(
                        string.Format(UEGlobal.GetString("DUNGEON_ERRO_MIN_LEVEL_SELF"),
                        GetNameWithDiffculty(config), (config.min_player_level)),
                        DlgTipMan.MessageType.ERROR, false);
            }
                
            return false;
        }
        //粗略策略，不再判断玩家的身份转职了
        bool isReached = false;
        string notifyStr = string.Empty;
        PreDungeonStarReach(config, ref isReached, ref notifyStr);
        if (!isReached)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        return true;
    }

    public bool CheckDungeonInOpenTime(uint dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(dungeonId);

        return CheckDungeonInOpenTime(config, showNotify);
    }

    /// <summary>
    /// Asks UETimeUtil whether the server's local time is inside the config's open times; a
    /// leftTime of 0 gives the closed notice, and any other value gives a not-yet-open notice with
    /// that time formatted.
    /// </summary>
    public bool CheckDungeonInOpenTime(DYNAMIC_INSTANCE_CONFIG config, bool showNotify)
    {
        // With no game object the check fails quietly, since no server time is available.
        if (UEGlobal.GetGame() == null)
        {
            return false;
        }
        DateTime date = UEGlobal.GetGame().GetServLocalTime();

        int leftTime = 0;
        bool inOpenTime = UETimeUtil.InOpenTime(date, config.openTimes, ref leftTime);
        if (!inOpenTime && showNotify)
        {
            if (leftTime == 0)
            {
                UEGlobal.ShowNotify(
                    string.Format(UEGlobal.GetString("DUNGEON_ERRO_TIME_CLOSE"),
                    GetNameWithDiffculty(config)),
                    DlgTipMan.MessageType.ERROR, false);
            }
            else
            {
                
                string str = UIUtility.TimeToString2(leftTime, true);
                UEGlobal.ShowNotify(
                    string.Format(UEGlobal.GetString("DUNGEON_ERRO_TIME_NOT_OPEN"),
                    GetNameWithDiffculty(config), str), DlgTipMan.MessageType.ERROR, false);
            }

        }
        return inOpenTime;
    }

    /// <summary> 判断玩家是否到达副本前置需求副本的相应的得分 </summary>	
    public void PreDungeonStarReach(int dungeonId, ref bool isReached, ref string notifyStr)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        if (config != null)
        {
            PreDungeonStarReach(config, ref isReached, ref notifyStr);
        }        
    }

    /// <summary>
    /// Sets isReached true, then walks the premise dungeons in order and fails on the first one
    /// with fewer stars than its score; for example a needed score of 3 with 2 stars stored fails.
    /// </summary>
    public void PreDungeonStarReach(DYNAMIC_INSTANCE_CONFIG config, ref bool isReached, ref string notifyStr)
    {
        if(config == null)
        {
            return;
        }
        isReached = true;
        if(config.premise_dungeon != null)
        {
            for(int i = 0; i < config.premise_dungeon.Length; ++i)
            {
                // A premise id of 0 marks an empty slot and is skipped.
                if (config.premise_dungeon[i].premise_dungeon_id != 0)
                {
                    DYNAMIC_INSTANCE_CONFIG preInstance = UEDataUtil.GetDungeonConfig((uint)config.premise_dungeon[i].premise_dungeon_id);
                    if (preInstance != null)
                    {
                        // The message is rewritten for each premise that has a config, so after a
                        // failure it names the premise that failed, as long as that premise has a
                        // config.
                        notifyStr = string.Format(UEGlobal.GetString("TEAM_PRE_INSTANCE_STAR_LESS"), GetNameWithDiffculty(config), GetNameWithDiffculty(preInstance));
                    }
                    // An instance the server never graded counts as 0 stars, so any positive score
                    // requirement fails.
                    int starNum = GetStarByInstanceID(config.premise_dungeon[i].premise_dungeon_id);
                    if (starNum < config.premise_dungeon[i].premise_dungeon_score)
                    {
                        isReached = false;
                        break;
                    }
                }
            }
        }
    }

    /// <summary> 检查玩家等级是否在副本之余可以之内 </summary>	
    public bool CheckDungeonLv(DYNAMIC_INSTANCE_CONFIG config, bool showNotify)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
		if(config == null || player == null)
			return false;
        string notifyStr = string.Empty;
        if (player.Level < config.min_player_level)
        {
            if (showNotify)
            {                
                notifyStr = string.Format(UEGlobal.GetString("DUNGEON_ERRO_MIN_LEVEL_SELF"), GetNameWithDiffculty(config), config.min_player_level);
                UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR, false);
            }
            
            return false;
        }
        if (config.max_player_level > 0 && player.Level > config.max_player_level)
        {
            if (showNotify)
            {
                notifyStr = string.Format(UEGlobal.GetString("DUNGEON_ERRO_MAX_LEVEL_SELF"), GetNameWithDiffculty(config), config.max_player_level);
                UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        //只针对组队操作的情况
        //注意队长操作的时候，只需要队友做注册操作之前检查，不需要队长本身检查一次
        //点击副本进入确认-》队员确认-》队长倒计时确定->队长移动到指定地点
        if(config.type == (int)DUNGEON_TYPE.TEAM || //组队
            config.type == (int)DUNGEON_TYPE.ARENA3V3 ||//3v3
            config.type == (int)DUNGEON_TYPE.BLOODARENA)//血战
        {
            // Without a team, team-type dungeons check only the host.
            if (player.Team != null)
            {
                for(int i = 0; i < player.Team.memberList.Count; i++)
                {
                    if(player.Team.memberList[i].level < config.min_player_level)
                    {
                        if (showNotify)
                        {                            
                            notifyStr = string.Format(UEGlobal.GetString("DUNGEON_ERRO_MIN_LEVEL_MEMBER"), player.Team.memberList[i].name.getString("UNICODE"), GetNameWithDiffculty(config), config.min_player_level);
                            UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR, false);
                        }
                        // Stops at the first member outside the range, so only that member is
                        // named in the notice.
                        return false;
                    }
                    if (config.max_player_level > 0 && player.Team.memberList[i].level > config.max_player_level)
                    {
                        if (showNotify)
                        {
                            notifyStr = string.Format(UEGlobal.GetString("DUNGEON_ERRO_MAX_LEVEL_MEMBER"), player.Team.memberList[i].name.getString("UNICODE"), GetNameWithDiffculty(config), config.max_player_level);
                            UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR, false);
                        }
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary> 检查副本是否足够可用，等级够，上次地图达成，转职达成，时间达成等 </summary>	
    public bool CheckDungeonCount(uint dungeonId, bool showNotify)
    {
        DungeonCounter counter = GetDailyCounter(dungeonId);
        if(counter.dailyCounter >= counter.dailyMaxCounter)
        {
            return false;
        }
        
        return true;
    }
    /// <summary> 副本注册前检查</summary>
    public DUNGEON_REGISTE_RESULT CheckRegister(uint dungeonId, bool showNotify = true, bool popBuyVital = true)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(dungeonId);
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        
		if(config == null || player == null)
			return DUNGEON_REGISTE_RESULT.OTHER;
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_ERRO_IN_DUNGEON"), DlgTipMan.MessageType.ERROR,false);
            return DUNGEON_REGISTE_RESULT.IN_DUNGEON;
        }

        if (player.IsInParade())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_ERRO_PARADE"), DlgTipMan.MessageType.ERROR, false);
            return DUNGEON_REGISTE_RESULT.OTHER;
        }

        // For leader-registered types a team member who is not the leader is refused; a player
        // without a team may register.
        if (GetDungeonReisterType((DUNGEON_TYPE)config.type) == DUNGEON_REGISTE_TYPE.SINGE_LEADER &&
            player.Team != null && player.Team.GetLeaderId() != player.CID)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(
                    string.Format(UEGlobal.GetString("DUNGEON_ERRO_LEADER_CAN"), 
                    GetNameWithDiffculty(config)), DlgTipMan.MessageType.ERROR, false);
            }
            return DUNGEON_REGISTE_RESULT.ONLY_LEADER;
        }

        if (!CheckDungeonOpen(config, showNotify))
        {           
            return DUNGEON_REGISTE_RESULT.NO_OPEN;
        }

        if (!CheckDungeonInOpenTime(config, showNotify))
        {
            return DUNGEON_REGISTE_RESULT.NOT_INT_OPEN_TIME;
        }

        //这个判断目前来看已经没有用了，策划书中不再需要此需求，最低等级也用策划书中的最小等级代替了
        if (!CheckDungeonLv(config, showNotify))
        {
            return DUNGEON_REGISTE_RESULT.ERRO_LV;
        }

        //注意 消耗物品可能会引起的弹框问题---> 例如普通副本设置成了绑定优先 弹出框让玩家可以购买绑定物品，替代物品什么的
        //此外体力的检测也可能会意图弹框，这确实是一件可能不划算的事情
        if (dungeonId == 6779u)
        {
            if (!CheckDungeonTicket(config, false) && !CheckDungeonVital(config, showNotify, popBuyVital))
            {
                return DUNGEON_REGISTE_RESULT.VITAL_NOT_ENOUGH;
            }
        }
        else
        {
            if (!CheckDungeonTicket(config ,showNotify))
            {
                return DUNGEON_REGISTE_RESULT.TICKET_NOT_ENOUGH;
            }

            if (!CheckDungeonVital(config, showNotify, popBuyVital))
            {
                return DUNGEON_REGISTE_RESULT.VITAL_NOT_ENOUGH;
            }
        }

        // Uses config.id, not dungeonId, so the counter is looked up by the config's own id.
        if (!CheckDungeonCount(config.id, showNotify))
        {
            return DUNGEON_REGISTE_RESULT.DAILY_COUNTER_NOT_ENOUGH;
        }

        UEHostInteratorMan interatorMan = UEGlobal.GetHostInteratorMan();
        // A missing interactor manager counts like an active PvP interaction, and either one
        // blocks only SINGLE dungeons.
        if(interatorMan == null || interatorMan.IsInPVPInteraction())
        {
            if (config.type == (int)DUNGEON_TYPE.SINGLE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_ERRO_PVP"), DlgTipMan.MessageType.ERROR, false);
                return DUNGEON_REGISTE_RESULT.OTHER;
            }
        }

        return DUNGEON_REGISTE_RESULT.REGISTE_OK;    
    }
    /// <summary>
    /// Results of CheckRegister; REGISTE_OK is the only pass value, and AutoMatchDungeon also
    /// treats DAILY_COUNTER_NOT_ENOUGH on its own.
    /// </summary>
    public enum DUNGEON_REGISTE_RESULT
    {
        REGISTE_OK,
        IN_DUNGEON, 
        ONLY_LEADER,
        ERRO_LV,
        NO_OPEN,
        NOT_INT_OPEN_TIME,
        TICKET_NOT_ENOUGH,
        VITAL_NOT_ENOUGH,
        DAILY_COUNTER_NOT_ENOUGH,
        OTHER,    
    }    
    public enum DUNGEON_REGISTE_TYPE
    {
        SINGE, 
        SINGE_LEADER,
    }
    /// <summary>
    /// TEAM, ARENA3V3 and BLOODARENA are registered by the team leader; every other type registers
    /// per player.
    /// </summary>
    public DUNGEON_REGISTE_TYPE GetDungeonReisterType(DUNGEON_TYPE dungeonType)
    {
        if ( dungeonType == DUNGEON_TYPE.TEAM || 
            dungeonType == DUNGEON_TYPE.ARENA3V3 ||
            dungeonType == DUNGEON_TYPE.BLOODARENA)
        {
            return DUNGEON_REGISTE_TYPE.SINGE_LEADER;
        }
        return DUNGEON_REGISTE_TYPE.SINGE;
    }
    /// <summary> 将需要排队的副本加入到准备注册的池子中</summary>
    public void AddAutoMatchDungeon(uint dungeonId, DUNGEON_TYPE type)
    {
        if (mWaitRegisteDic == null)
        {
            mWaitRegisteDic = new Dictionary<uint, DUNGEON_TYPE>();
        }
        if (!mWaitRegisteDic.ContainsKey(dungeonId))
        {
            mWaitRegisteDic[dungeonId] = type;
        }
    }
    /// <summary> 将需要排队的副本从准备注册的池子中去除</summary>	
    public void ReduceAutoMathDungeon(uint dungeonId)
    {
        if (mWaitRegisteDic != null && mWaitRegisteDic.ContainsKey(dungeonId))
        {
            mWaitRegisteDic.Remove(dungeonId);
        }
    }

    /// <summary> 自动注册机制，根据各个副本的检测，找出可以执行副本检测的平台进行注册
    /// 目前的自动匹配只有四个检测，等级，名次，和副本类型相关的自定义检测，普通副本的红包优先
    /// 除去自定义检测，等级和名次，普通副本红包优先，这三个检测会一并重新执行
    ///     </summary>	
    public void AutoMatchDungeon()
    {
        if(mWaitRegisteDic != null && mWaitRegisteDic.Count > 0)
        {
            Dictionary<uint, DUNGEON_TYPE>.Enumerator itr = mWaitRegisteDic.GetEnumerator();
            itr.MoveNext();
            // showNotify true with popBuyVital false, so failures show notices but never the
            // buy-vital box during auto-match.
            DUNGEON_REGISTE_RESULT ret = CheckRegister(itr.Current.Key, true, false);
            if (ret == DUNGEON_REGISTE_RESULT.REGISTE_OK)
            { 
                UETeamPlatformBaseMan platform = UETeamPlatformBaseMan.GetTeamPlatformManByDungeon(itr.Current.Value);
                // When the type has no platform the entry stays queued and nothing else happens on
                // this call.
                if (platform != null)
                {
                    //Dictionary.TryGetValue先检查回调，起到过滤检测的作用
                    if(platform.RegisterContain(itr.Current.Key))
                    {
                        // The removal happens before the recursive call, which builds a new
                        // enumerator over the changed dictionary.
                        mWaitRegisteDic.Remove(itr.Current.Key);
                        AutoMatchDungeon();
                    }
                    else
                    {
                        platform.DoRegister(itr.Current.Key);
                    }
                }
            }
            //各种因为状态变化比较快的检测是不会重试进行的
            else
            {
                // Only a used-up daily count gets its own notice here; other failures rely on the
                // notices CheckRegister already showed, and every failed entry is dropped without
                // retry.
                if (ret == DUNGEON_REGISTE_RESULT.DAILY_COUNTER_NOT_ENOUGH)
                {
                    DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(itr.Current.Key);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_COUNT_LIMTI"), GetNameWithDiffculty(config)), DlgTipMan.MessageType.ERROR, false);
                }
                mWaitRegisteDic.Remove(itr.Current.Key);
                AutoMatchDungeon();
            }
        }
    }

    /// <summary> 获取当前副本的难度</summary>	
    public int GetCurDungeonDifficult()
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(CurTemplID);
        if(config != null)
        {
            return config.difficulty;
        }
        return -1;
    }


    /// <summary> 通过副本类型，得到相应的icon资源名</summary>	
    public static string GetDungeonIcon(UEDungeon.DUNGEON_TYPE dungeonType, bool isRandom)
    {
        if (isRandom)
        {
            return "menu_random_ico";
        }

        string strIcon = string.Empty;
        switch(dungeonType)
        {
            case DUNGEON_TYPE.TASK:
                strIcon = "menu_leftblock_activity_btn_fg";
                break;
            case DUNGEON_TYPE.TEAM:
                strIcon = "menu_rightblock_dungeon_btn_fg";
                break;
            case DUNGEON_TYPE.ARENA3V3:
                strIcon = "menu_rightblock_pvp_btn_fg";
                break;
            case DUNGEON_TYPE.BATTLE:
                strIcon = "menu_rightblock_pvp_btn_fg";
                break;
            case DUNGEON_TYPE.CHAOS_WAR:
                strIcon = "menu_rightblock_pvp_btn_fg";
                break;
            case DUNGEON_TYPE.BLOODARENA:
                strIcon = "menu_rightblock_pvp_btn_fg";
                break;
        }
        return strIcon;
    }

    /// <summary>
    /// Queue for AutoMatchDungeon, created on first add and keyed by dungeon id.
    /// </summary>
    private Dictionary<uint, DUNGEON_TYPE> mWaitRegisteDic;

    /// <summary>
    /// Server-reported daily run counts per dungeon template id, filled by OnDataReceived.
    /// </summary>
    private Dictionary<uint, DungeonCounter> mMapDungeonTimes;
    /// <summary>
    /// Resets used per difficulty value, keyed like DUNGEON_GRADE.
    /// </summary>
    private Dictionary<int, int> mMapDifficultyResetTimes;
    private Dictionary<uint, int> mMapInstanceIDStarNum; //保存副本id与星级，当进入相应副本难度的时候右下角那个框需要知道星级

    /// <summary>
    /// Countdown toward EndDungeon; its period is in milliseconds.
    /// </summary>
    private UECounter mStayCounter;
    /// <summary>
    /// Fires once per second to refresh the countdown text.
    /// </summary>
    private UECounter mSecondCounter;

    private int mLastToStringTime = -1; 

    /// <summary>
    /// Lazily loaded from PlayerPrefs by the Get methods below and written back only by
    /// SetAutoMatchPref.
    /// </summary>
    private List<uint> mAutoMatch_SelectIds;
    private List<uint> mAutoMatch_DeleteIds;

    /// <summary> 记录玩家在自动匹配中选中的副本 </summary>
    public void AddAutoMatchSelectPref(uint dungeonId)
    {
        if (mAutoMatch_SelectIds == null)
        {
            // Loads the stored list first, so the new id is added to the saved selections instead
            // of replacing them.
            GetAutoMatchSelectPref();
        }
        if (!mAutoMatch_SelectIds.Contains(dungeonId))
        {
            mAutoMatch_SelectIds.Add(dungeonId);
        }
        if (mAutoMatch_DeleteIds == null)
        {
            GetAutoMatchDeletePref();
        }
        if (mAutoMatch_DeleteIds.Contains(dungeonId))
        {
            mAutoMatch_DeleteIds.Remove(dungeonId);
        }
    }

    /// <summary> 移除玩家在自动匹配中选中的副本 </summary>
    public void ReduceAutoDeletePref(uint dungeonId)
    {
        if (mAutoMatch_SelectIds == null)
        {
            GetAutoMatchSelectPref();
        }
        if (mAutoMatch_SelectIds.Contains(dungeonId))
        {
            mAutoMatch_SelectIds.Remove(dungeonId);
        }
        if (mAutoMatch_DeleteIds == null)
        {
            GetAutoMatchDeletePref();
        }
        if (!mAutoMatch_DeleteIds.Contains(dungeonId))
        {
            mAutoMatch_DeleteIds.Add(dungeonId);
        }
    }

    /// <summary>
    /// Loads the list once from PlayerPrefs and then returns the same cached list, so callers that
    /// change it change the cached state.
    /// </summary>
    public List<uint> GetAutoMatchSelectPref()
    {
        if (mAutoMatch_SelectIds == null)
        {
            mAutoMatch_SelectIds = new List<uint>();
            if (PlayerPrefs.HasKey(AUTOMATCH_SELECT_KEY))
            {
                string strs = PlayerPrefs.GetString(AUTOMATCH_SELECT_KEY, string.Empty);
                // Pieces that don't parse as unsigned integers are skipped, so an empty stored
                // string gives an empty list.
                string[] strArray = strs.Split(',');
                for (int i = 0; i < strArray.Length; ++i)
                {
                    uint temp = 0;
                    if (uint.TryParse(strArray[i], out temp))
                    {
                        mAutoMatch_SelectIds.Add(temp);
                    }
                }
            }
        }
        return mAutoMatch_SelectIds;
    }

    /// <summary>
    /// Same lazy load as the selected list, from the removed-ids key.
    /// </summary>
    public List<uint> GetAutoMatchDeletePref()
    {
        if (mAutoMatch_DeleteIds == null)
        {
            mAutoMatch_DeleteIds = new List<uint>();
            if (PlayerPrefs.HasKey(AUTOMATCH_DELETE_KEY))
            {
                string strs = PlayerPrefs.GetString(AUTOMATCH_DELETE_KEY, string.Empty);
                string[] strArray = strs.Split(',');
                for (int i = 0; i < strArray.Length; ++i)
                {
                    uint temp = 0;
                    if (uint.TryParse(strArray[i], out temp))
                    {
                        mAutoMatch_DeleteIds.Add(temp);
                    }
                }
            }
        }
        return mAutoMatch_DeleteIds;
    }

    /// <summary>
    /// Writes each loaded list as comma-separated ids, for example [101, 205] as "101,205". A list
    /// that was never loaded is not written, so its stored value stays as it was, and an empty list
    /// writes an empty string.
    /// </summary>
    public void SetAutoMatchPref()
    {
        string strSelect = string.Empty;
        if (mAutoMatch_SelectIds != null)
        {
            for (int i = 0; i < mAutoMatch_SelectIds.Count; ++i)
            {
                if (i == mAutoMatch_SelectIds.Count - 1)
                {
                    strSelect += mAutoMatch_SelectIds[i].ToString();
                }
                else
                {
                    strSelect += mAutoMatch_SelectIds[i].ToString() + ",";
                }
            }
            PlayerPrefs.SetString(AUTOMATCH_SELECT_KEY, strSelect);
        }

        string strDelete = string.Empty;
        if (mAutoMatch_DeleteIds != null)
        {
            for (int i = 0; i < mAutoMatch_DeleteIds.Count; ++i)
            {
                if (i == mAutoMatch_DeleteIds.Count - 1)
                {
                    strDelete += mAutoMatch_DeleteIds[i].ToString();
                }
                else
                {
                    strDelete += mAutoMatch_DeleteIds[i].ToString() + ",";
                }
            }
            PlayerPrefs.SetString(AUTOMATCH_DELETE_KEY, strDelete);
        }
    }
}
