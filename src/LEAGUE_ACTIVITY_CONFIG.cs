/// <summary>
/// Reads the league activity settings from one binary stream: the free war window and task
/// settings, two banquet windows with their task and level-up values, the free war weekdays, a
/// purgatory weekday, banquet donation rewards, three league bosses, four KP awards and the award
/// threshold. Each WEEKDAY_TIME and LeagueBoss is created and then reads its own part of the
/// stream, so nested and outer reads share one position and must stay in this order. At the end the
/// read order differs from the declaration order: free_war_award_kp comes before
/// free_war_award_threshold.
/// </summary>
public class LEAGUE_ACTIVITY_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// Sets both the length of freewar_start_week and how many ints are read into it.
    /// </summary>
    private const int FREE_WAR_WEEKDAYS = 2;			// 周四，周日

    public class LeagueBoss
    {
        public uint mine_id;
        public uint boss_id;
        public int call_times_per_week;
        public int cost_kp;					// 每次召唤消耗的KP
        public int cost_league_repu_money;	// 每次召唤消耗的同盟建设度
        public uint guide_task_id;
        public int boss_war_time;

        /// <summary>
        /// Reads the seven boss values in declared order; the outer loop calls it three times, 21
        /// values in all.
        /// </summary>
        public void load_data( System.IO.BinaryReader br )
        {
            mine_id = br.ReadUInt32();
            boss_id = br.ReadUInt32();
            call_times_per_week = br.ReadInt32();
            cost_kp = br.ReadInt32();
		    cost_league_repu_money = br.ReadInt32();	
            guide_task_id = br.ReadUInt32();
            boss_war_time = br.ReadInt32();
        }
    }

    public WEEKDAY_TIME freewar_start_time;		// 圣域攻防战开始时间
    public WEEKDAY_TIME freewar_end_time;		// 圣域攻防战结束时间
    public int freewar_buff_task_id;                // 圣域攻防战BUFF任务id
    public int freewar_exp_task_id;             // 圣域攻防战经验任务id
    public int freewar_exp_task_deliver_interval;     // 发放圣域攻防战经验任务间隔时间（分钟）

    public WEEKDAY_TIME banquet_start_time;		// 同盟宴会开始时间
    public WEEKDAY_TIME banquet_end_time;		// 同盟宴会结束时间
    public WEEKDAY_TIME banquet_start_time1;		// 同盟宴会开始时间1
    public WEEKDAY_TIME banquet_end_time1;		// 同盟宴会结束时间1

    public int banquet_task_id;                     // 同盟宴会生效的Buff任务ID
    public int banquet_task_deliver_interval;       // 发放同盟宴会经验任务间隔（分钟）

    public uint banquet_level_max;              // 同盟宴会等级上限
    public uint banquet_levelup_cash_required;  // 升级同盟宴会消费钻石
    public float banquet_levelup_exp_enhance_ratio;   // 每级同盟宴会提升经验百分比
    public float luxurious_banquet_exp_enhance_ratio; //豪华同盟宴会提升百分比

    public int[] freewar_start_week;         //两次攻防战开始时间
    public int purgatory_war_start_weekday;     // 炼狱战开始时间
    public int banquet_donate_reputation_id;         // 宴会奖励 声望id
    public int banquet_donate_reputation_num;        // 宴会奖励 声望数量
    public int banquet_donate_exp;              // 宴会奖励 经验
    public int free_war_award_threshold;	// 攻防战最高得KP者能获得奖励的排名门槛（前N名）
    public int[] free_war_award_kp = new int[4];	// 攻防战名次奖励，为KP点数
    public LeagueBoss[] arr_league_boss = new LeagueBoss[3];

    public override void load_data( System.IO.BinaryReader br )
    {
        // Each time field gets a fresh instance before reading, so reloading never reuses an
        // earlier object.
        freewar_start_time = new WEEKDAY_TIME();
        freewar_start_time.load_data(br);
        freewar_end_time = new WEEKDAY_TIME();
        freewar_end_time.load_data(br);
        freewar_buff_task_id = br.ReadInt32();
        freewar_exp_task_id = br.ReadInt32();
        freewar_exp_task_deliver_interval = br.ReadInt32();  

        banquet_start_time = new WEEKDAY_TIME();
        banquet_start_time.load_data(br);
        banquet_end_time = new WEEKDAY_TIME();
        banquet_end_time.load_data(br);
        banquet_start_time1 = new WEEKDAY_TIME();
        banquet_start_time1.load_data(br);
        banquet_end_time1 = new WEEKDAY_TIME();
        banquet_end_time1.load_data(br);
        
        banquet_task_id = br.ReadInt32();
        banquet_task_deliver_interval = br.ReadInt32();
        
        banquet_level_max = br.ReadUInt32();
        banquet_levelup_cash_required = br.ReadUInt32();
        banquet_levelup_exp_enhance_ratio = br.ReadSingle();
        luxurious_banquet_exp_enhance_ratio = br.ReadSingle();

        // This array has no initializer and stays null until load_data runs; its length comes from
        // FREE_WAR_WEEKDAYS, which is 2.
        freewar_start_week = new int[FREE_WAR_WEEKDAYS];
        for (int i = 0; i < FREE_WAR_WEEKDAYS; i++)
            freewar_start_week[i] = br.ReadInt32();                
        purgatory_war_start_weekday = br.ReadInt32();
        
        banquet_donate_reputation_id = br.ReadInt32();
        banquet_donate_reputation_num = br.ReadInt32();
        banquet_donate_exp = br.ReadInt32();

        for (int i = 0; i < arr_league_boss.Length; i++)
        {
            arr_league_boss[i] = new LeagueBoss();
            arr_league_boss[i].load_data(br);
        }

        // The four KP awards follow the bosses and precede the threshold, although the threshold
        // is declared first.
        for( int i=0; i<free_war_award_kp.Length; ++i )
            free_war_award_kp[i] = br.ReadInt32();

        free_war_award_threshold = br.ReadInt32();
    }

}
