/*
 * Loads one instance definition from a binary stream in a single pass over a fixed read order.
 * Scalar ids, flags and floats come first, with a WEEKDAY_TIME block read in among them. Then come
 * nested records that each read themselves: premise dungeons, a premise item, evaluation entries
 * and evaluate records. After them come the first three-star rewards, four five-slot monster ratio
 * tables and four OPEN_TIME blocks. Every nested object is created during loading, so those array
 * slots stay null until load_data has run. Changing a read type, an array length or the place of a
 * call shifts every later value.
 */
using System.IO;

public class DYNAMIC_INSTANCE_CONFIG:DATA_CONFIG
{
	public int type;
	public int difficulty;
	public int level_mode;
	public int id_instance;
	public int league_occupy_inst_id;
	public uint level;
	public uint auto_modify_level;
	public uint enter_no_loading;
	public uint leave_no_loading;
	public float born_valid_radius;
	public uint can_ride;
	public uint can_fly;

	public int resurrect_wait_seconds;
	public int start_battle_wait_seconds;
	public uint force_dead_leave_inst;
	public int last_seconds;
	public uint win_kill_monster_id;
	public int create_control_id;
	public uint born_place_monster_id;
	public uint resurrent_place_monster_id;
	public uint commander_monster_id;
	public uint auto_task;
	public uint task_on_first_enter;
	public uint count_down_on_finish;
	public uint dungeon_type;
	public int min_team_members;
	public int max_team_members;
	public uint daily_limit;
	public int shared_copy_id;
	public uint copy_wipeout_id;
	/// <summary>
	/// Read by WEEKDAY_TIME's own load_data, so its byte width decides the offset of everything
	/// from min_player_level onward.
	/// </summary>
	public WEEKDAY_TIME daily_limit_reset_time;
	public int min_player_level;
	public int max_player_level;
	public int min_vital_req;
	public int min_fight_value;

	/// <summary>
	/// Nested reader that takes 8 bytes: dungeon id, then score.
	/// </summary>
	public class PremiseDungeon
	{
		public int premise_dungeon_id;       
		public int premise_dungeon_score;    
		public void load_data(BinaryReader br)
		{
			premise_dungeon_id = br.ReadInt32();
			premise_dungeon_score = br.ReadInt32();
		}
	}
	public PremiseDungeon[] premise_dungeon = new PremiseDungeon[2];

	/// <summary>
	/// Three consecutive 4-byte integers, 12 bytes, read once for the single premise_item.
	/// </summary>
	public class PremiseItem
	{
		public int id;
		public int count;
		public int cost;
		public void load_data(BinaryReader br)
		{
			id = br.ReadInt32();
			count = br.ReadInt32();
			cost = br.ReadInt32();
		}
	}
	public PremiseItem premise_item;

	public int eva_dying_times;
	public int eva_time_limit;
	/// <summary>
	/// Eight bytes per entry; eva_entry holds two, each read as type then parameter.
	/// </summary>
	public class EvaEntry
	{
		public int eva_type;
		public int eva_param;
		public void load_data(BinaryReader br)
		{
			eva_type = br.ReadInt32();
			eva_param = br.ReadInt32();
		}
	}
	public EvaEntry[] eva_entry = new EvaEntry[2];

	/// <summary>
	/// Values for eva_type; loading copies the stored integer and does not map it to this enum.
	/// </summary>
	public enum InstanceStarEvaType
	{
		INSTANCE_STAR_EVA_DYING_TIMES		                    = 0,	//死亡次数
		INSTANCE_STAR_EVA_TIME_LIMIT										= 1,	//时间限制
		INSTANCE_STAR_EVA_HURT		                                = 2,	//承受伤害
	}
	//副本评价经验与金钱奖励
	public class InstanceEvaluate
	{
		public int eva_exp;
		public int eva_money;
		public struct eva_item
		{
			public int eva_item_tid;
			public int eva_item_count;
		}
		public eva_item[] evaItems = new eva_item[3];
		/// <summary>
		/// Reads 32 bytes: experience, money, then three item id and count pairs. The pairs are
		/// filled in place because eva_item is a struct.
		/// </summary>
		public void load_data(System.IO.BinaryReader br)
		{
			eva_exp = br.ReadInt32();
			eva_money = br.ReadInt32();
			for (int i = 0; i < evaItems.Length; i ++)
			{
				evaItems[i].eva_item_tid = br.ReadInt32();
				evaItems[i].eva_item_count = br.ReadInt32();
			}
		}
	}
	/// <summary>
	/// Three records of 32 bytes each, 96 bytes together, each created fresh during loading.
	/// </summary>
	public InstanceEvaluate[] instance_evaluate = new InstanceEvaluate[3];

	//副本首次获得三星奖励物品列表
	public class RewardItem
	{
		public uint tid;
		public int count;
	}
	/// <summary>
	/// RewardItem is a class, so load_data creates each of the three slots and fills it with an id
	/// then a count, 24 bytes in all.
	/// </summary>
	public RewardItem[] first_3star_reward_item = new RewardItem[3];
	public int first_3star_reward_bind_cash;
	public int first_3star_reward_bind_money;
	public struct	TimeStruct
	{
		public int year;
		public int month;
		public int day;
		public int hour;
		public int min;
		public int wday;
	}
	public uint is_relink;
	/// <summary>
	/// The four ratio arrays are read back to back, five floats each, in the order damage, defense,
	/// hp, bp: 80 bytes.
	/// </summary>
	public float[] monster_damage_ratio = new float[5];
	public float[] monster_defense_ratio = new float[5];
	public float[] monster_hp_ratio = new float[5];
	public float[] monster_bp_ratio = new float[5];
	/// <summary>
	/// Each OPEN_TIME reads itself; all four are read after the ratio tables.
	/// </summary>
	public OPEN_TIME[] openTimes = new OPEN_TIME[4];
	public int not_full_enter;
	public int robot_replacement;

	public int reborn_times_max;

	public override void load_data(BinaryReader br)
	{
		type = br.ReadInt32();                      
		difficulty = br.ReadInt32();                 
		level_mode = br.ReadInt32();                
		id_instance = br.ReadInt32();               
		league_occupy_inst_id = br.ReadInt32();     
		// level and many flags after it are read unsigned, so the four bytes of a stored -1 come
		// back as 4294967295.
		level = br.ReadUInt32();                    
		auto_modify_level = br.ReadUInt32();        
		enter_no_loading = br.ReadUInt32();        
		leave_no_loading = br.ReadUInt32();       
		born_valid_radius = br.ReadSingle();        
		can_ride = br.ReadUInt32();                 
		can_fly = br.ReadUInt32();                  
		resurrect_wait_seconds = br.ReadInt32(); 
		start_battle_wait_seconds = br.ReadInt32(); 
		force_dead_leave_inst = br.ReadUInt32();  
		last_seconds = br.ReadInt32();      
		win_kill_monster_id = br.ReadUInt32();         
		create_control_id = br.ReadInt32();            
		born_place_monster_id = br.ReadUInt32();       
		resurrent_place_monster_id = br.ReadUInt32();  
		commander_monster_id = br.ReadUInt32();        
		auto_task = br.ReadUInt32();                   
		task_on_first_enter = br.ReadUInt32();        
		count_down_on_finish = br.ReadUInt32();        
		dungeon_type = br.ReadUInt32();    
		min_team_members = br.ReadInt32();
		max_team_members = br.ReadInt32(); 
		daily_limit = br.ReadUInt32();     
		shared_copy_id = br.ReadInt32(); 
		copy_wipeout_id = br.ReadUInt32(); 
		// A new WEEKDAY_TIME is allocated before reading, so a reload replaces the previous
		// object.
		daily_limit_reset_time = new WEEKDAY_TIME();
		daily_limit_reset_time.load_data(br);    		
		min_player_level = br.ReadInt32();       		  
		max_player_level = br.ReadInt32();       		  
		min_vital_req = br.ReadInt32();          		
		min_fight_value = br.ReadInt32();        		
		// From here the order is fixed: premise dungeons, premise item, evaluation entries,
		// evaluate records, three-star rewards. Reordering these calls misaligns every later
		// field.
		for (int i = 0; i< premise_dungeon.Length; i++)
		{
			premise_dungeon[i] = new PremiseDungeon();
			premise_dungeon[i].load_data(br);
		}
		premise_item = new PremiseItem();
		premise_item.load_data(br);
		for (int i = 0; i < eva_entry.Length; i++)
		{
			eva_entry[i] = new EvaEntry();
			eva_entry[i].load_data(br);
		}
		for (int i = 0; i < instance_evaluate.Length; i++)
		{
			instance_evaluate[i] = new InstanceEvaluate();
			instance_evaluate[i].load_data(br);
		}
		for (int i = 0; i < first_3star_reward_item.Length;i++)
		{
			RewardItem reward = new RewardItem();
			reward.tid = br.ReadUInt32();
			reward.count = br.ReadInt32();
			first_3star_reward_item[i] = reward;
		}
		first_3star_reward_bind_cash = br.ReadInt32();           
		first_3star_reward_bind_money = br.ReadInt32();           
		is_relink = br.ReadUInt32();
		for (int i = 0; i < monster_damage_ratio.Length; i++)
		{
			monster_damage_ratio[i] = br.ReadSingle();
		}
		for (int i = 0; i < monster_defense_ratio.Length; i++)
		{
			monster_defense_ratio[i] = br.ReadSingle();
		}
		for (int i = 0; i < monster_hp_ratio.Length; i++)
		{
			monster_hp_ratio[i] = br.ReadSingle();
		}
		for (int i = 0; i < monster_bp_ratio.Length; i++)
		{
			monster_bp_ratio[i] = br.ReadSingle();
		}
		for (int i = 0; i < openTimes.Length; i++)
		{
			openTimes[i] = new OPEN_TIME();
			openTimes[i].load_data(br);
		}
		// These three integers close the record; their offset depends on the sizes read by
		// WEEKDAY_TIME and OPEN_TIME.
		not_full_enter = br.ReadInt32();
		robot_replacement = br.ReadInt32();
		reborn_times_max = br.ReadInt32();
	}
}
