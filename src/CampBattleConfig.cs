/*
 * Deserializes one camp battle configuration record from a binary stream: load_data reads every
 * field in a fixed sequence and hands off to PveRewardLevel and BuildPos, which each read their
 * own fixed-size slice from the same reader. The byte layout is set by the order of the read
 * calls, not by the order the fields are declared, so adding, removing or reordering a read shifts
 * every value after it. Array lengths come from the field initializers and decide how many entries
 * are read. If the stream runs out, BinaryReader throws EndOfStreamException partway through, and
 * the fields read before that point have already been overwritten.
 */
using System.IO;
public class CampBattleConfig : DATA_CONFIG 
{

	/// <summary>
	/// Pairs an item with an amount, taking 8 bytes on the stream; as a struct it is stored inline
	/// in its array.
	/// </summary>
	public  struct LevelAward
	{
		public int            item_id;              //物品ID
		public int            item_num;             //数量
	}



    /// <summary>
    /// Holds one reward tier with exactly four LevelAward slots, read as four consecutive (item_id,
    /// item_num) pairs, so each tier takes 32 bytes.
    /// </summary>
    public  class PveRewardLevel
	{
		public   LevelAward[]    awards = new LevelAward[4];   

		/// <summary>
		/// Each slot is first set to a zeroed struct and then filled. Because awards is an array of
		/// structs, awards[i].item_id writes into the stored element rather than into a copy.
		/// </summary>
		public void load_data(BinaryReader br)
		{
            for (int i = 0; i < awards.Length; ++i)
            {
				awards[i] = new LevelAward();
                awards[i].item_id = br.ReadInt32();
                awards[i].item_num = br.ReadInt32();
            }
        }
	}

	/// <summary>
	/// Reads two unsigned 32-bit values, campA_mailId then campB_mailId, 8 bytes in all.
	/// </summary>
	public class AwardMail
	{
		public uint         campA_mailId = 0;
        public uint         campB_mailId = 0;

        public void load_data(BinaryReader br)
        {
            campA_mailId = br.ReadUInt32();
            campB_mailId = br.ReadUInt32();
        }
	}

	/// <summary>
	/// Reads a building id and a ground position as three 32-bit ints in the order buildId, posX,
	/// posZ, 12 bytes per entry. The coordinates are integers, so no fractional position comes off
	/// the stream.
	/// </summary>
	public class BuildPos
	{
		public int          buildId;
        public int          posX;
        public int          posZ;

        public void load_data(BinaryReader br)
        {
            buildId = br.ReadInt32();
            posX = br.ReadInt32();
            posZ = br.ReadInt32();
        }
	}

    public WEEKDAY_TIME							time_start;                    //开始时间
    public WEEKDAY_TIME							time_end;  
    public int                                  time_each_battle;  
    public int                                   time_count_down;   
    public int                                   time_syn;
    public int                                    time_syn_start;
    public WEEKDAY_TIME							statement_time;
    public int                                  statement_week;
    public int                                  close_Scene_VarData;
    public float                                   res_ratio;
    public int[]                                   faction_mask = new int[2];
    public int                                    camp_battle_player_limit;
    public int                                    enter_camp_battle_radio;
    public int                                      camp_battle_min_player_threshold;
    public int                                     camp_battle_close_num;
    public int                                   limit_join_camp_param;
    public int                                   encourage_join_camp_param;
    public int                                   winner_need_pvp_point;
    public int                                   killer_gain_pvp_point;
    public int                                   tower_gain_pvp_point;
    public int                                   win_gain_score;
    public int                                   max_boss;
    public int                                  campA_boss;
    public int                                 campB_boss;
    public int                                 campA_boss_id;
    public int                                 campB_boss_id;
    public int[]                               score_monster_ids = new int[5];
    public int[]                               score_mine_ids = new int[4];
    public int                                 boos_die_score;
    public int                                 killer_gain_score;
    public int                                 assists_gain_score;
    public int                                 tower_gain_score;
    public int                                 gather_gain_score;
    public int                                 monster_gain_score;
    public int                                 killer_gain_self_score;
    public int                                 assists_gain_self_score;
    public int                                 gather_gain_self_score;
    public int                                 monster_gain_self_score;
    public int                                 killer_gain_effort;
    public int                                 assists_gain_effort;
    public int                                 gather_gain_effort;
    public int                                 monster_gain_effort;
    public int[]                                 self_score_lv = new int[5];
    public PveRewardLevel[]                         campA_lvAwards = new PveRewardLevel[5];
    public PveRewardLevel[]                         campB_lvAwards = new PveRewardLevel[5];
    public int                                    score_reward_item_num;
    public int                                    score_reward_item_id;
    public uint                                disadvantaged_camp_reward;
    public int[]                              score_camp_reward_mailIds = new int[9];
    public BuildPos[]                            campA_tower = new BuildPos[5];
    public BuildPos[]                            campB_tower = new BuildPos[5];
    public BuildPos[]                            campA_strongholds = new BuildPos[2];
    public BuildPos[]                            campB_strongholds = new BuildPos[2];


	public override void load_data(BinaryReader br)
	{
		// Each WEEKDAY_TIME is newly created and parses itself from the same reader. Its byte
		// width is whatever its own load_data reads, and every read after it depends on that
		// width.
		time_start = new WEEKDAY_TIME();
		time_start.load_data(br);
        time_end = new WEEKDAY_TIME();
        time_end.load_data(br);
        time_each_battle = br.ReadInt32();
        time_count_down = br.ReadInt32();
        time_syn = br.ReadInt32();
        time_syn_start = br.ReadInt32();
        statement_time = new WEEKDAY_TIME();
        statement_time.load_data(br);
        statement_week = br.ReadInt32();
        close_Scene_VarData = br.ReadInt32();
        // ReadSingle takes 4 bytes, the same as ReadInt32, but this slot interprets those bytes as
        // an IEEE 754 float instead of an integer.
        res_ratio = br.ReadSingle();
        // The int arrays are allocated once by their initializers and overwritten in place, so a
        // second call to load_data reuses them. Their lengths (2 here, then 5, 4, 5 and 9 below)
        // fix how many values are read.
        for (int i = 0; i < faction_mask.Length; ++i)
        {
            faction_mask[i] = br.ReadInt32();
        }
        camp_battle_player_limit = br.ReadInt32();
        enter_camp_battle_radio = br.ReadInt32();
        camp_battle_min_player_threshold = br.ReadInt32();
        camp_battle_close_num = br.ReadInt32();
        limit_join_camp_param = br.ReadInt32();
        encourage_join_camp_param = br.ReadInt32();
        winner_need_pvp_point = br.ReadInt32();
        killer_gain_pvp_point = br.ReadInt32();
        tower_gain_pvp_point = br.ReadInt32();
        win_gain_score = br.ReadInt32();
        max_boss= br.ReadInt32();
        campA_boss = br.ReadInt32();
        campB_boss = br.ReadInt32();
        campA_boss_id = br.ReadInt32();
        campB_boss_id = br.ReadInt32();
        // Reads five monster ids and then four mine ids, 36 bytes together, before the score
        // block.
        for (int i = 0; i < score_monster_ids.Length; ++i)
        {
            score_monster_ids[i] = br.ReadInt32();
        }
        for (int i = 0; i < score_mine_ids.Length; ++i)
        {
            score_mine_ids[i] = br.ReadInt32();
        }
        // Fourteen ints follow in a fixed sequence: boos_die_score and five camp score gains, then
        // four self score gains, then four effort gains. Swapping any two reads silently exchanges
        // their values.
        boos_die_score = br.ReadInt32();
        killer_gain_score= br.ReadInt32();
        assists_gain_score = br.ReadInt32();
        tower_gain_score = br.ReadInt32();
        gather_gain_score = br.ReadInt32();
        monster_gain_score = br.ReadInt32();
        killer_gain_self_score = br.ReadInt32();
        assists_gain_self_score = br.ReadInt32();
        gather_gain_self_score = br.ReadInt32();
        monster_gain_self_score = br.ReadInt32();
        killer_gain_effort = br.ReadInt32();
        assists_gain_effort = br.ReadInt32();
        gather_gain_effort = br.ReadInt32();
        monster_gain_effort = br.ReadInt32();
        for (int i = 0; i < self_score_lv.Length; ++i)
        {
            self_score_lv[i] = br.ReadInt32();
        }
        // The item count is read before the item id here, the reverse of their declaration order.
        score_reward_item_num = br.ReadInt32();
        score_reward_item_id = br.ReadInt32();
        disadvantaged_camp_reward = br.ReadUInt32();
        // These nine mail ids come before the reward tiers on the stream, even though the tier
        // arrays are declared earlier in the class.
        for (int i = 0; i < score_camp_reward_mailIds.Length; ++i)
        {
            score_camp_reward_mailIds[i] = br.ReadInt32();
        }
        // Reads five tiers per camp at 32 bytes each, 320 bytes for both camps: all of campA's
        // tiers first, then all of campB's.
        for (int i = 0; i < campA_lvAwards.Length; ++i)
        {
            campA_lvAwards[i] = new PveRewardLevel();
            campA_lvAwards[i].load_data(br);
        }
        for (int i = 0; i < campB_lvAwards.Length; ++i)
        {
            campB_lvAwards[i] = new PveRewardLevel();
            campB_lvAwards[i].load_data(br);
        }
        // Tower and stronghold positions close the record: 5 + 5 + 2 + 2 BuildPos entries at 12
        // bytes each, 168 bytes in all. Each entry is a new object that replaces any left from an
        // earlier load.
        for (int i = 0; i < campA_tower.Length; ++i)
        {
            campA_tower[i] = new BuildPos();
            campA_tower[i].load_data(br);
        }
        for (int i = 0; i < campB_tower.Length; ++i)
        {
            campB_tower[i] = new BuildPos();
            campB_tower[i].load_data(br);
        }
        for (int i = 0; i < campA_strongholds.Length; ++i)
        {
            campA_strongholds[i] = new BuildPos();
            campA_strongholds[i].load_data(br);
        }
        for (int i = 0; i < campB_strongholds.Length; ++i)
        {
            campB_strongholds[i] = new BuildPos();
            campB_strongholds[i].load_data(br);
        }
	}
}
