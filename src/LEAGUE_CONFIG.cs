/*
 * Defines configuration record classes. Each class that has fields fills them from a binary stream
 * in an override of load_data inherited from DATA_CONFIG. Every read is fixed-width: 4-byte ints,
 * uints and floats, plus 8-byte longs in PLAYER_LEVELEXP_CONFIG. The reads run strictly in
 * sequence, so the stream layout is set by the order of the reads, not by the order the fields are
 * declared. Array lengths in field initializers decide how many records are read, and nested
 * record classes read their own slice through their own load_data, which the parent calls partway
 * through its stream.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Reads 1184 bytes in total: 12 for the three creation requirements, 16 for each of the two
/// reputation pair arrays, 880 for twenty level-up records, 24 for the cash-creation fields, 84 for
/// seven skills, 80 for the skill-level caps, 44 for the caste skill item fields, then 28 for the
/// chairman and impeach values.
/// </summary>
public class LEAGUE_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// One player skill entry, read as uint, uint, int: 12 bytes.
	/// </summary>
	public class league_skill
	{
		public uint skill_id;
		public uint buff_id;
		public int require_league_caste;
	};

	/// <summary>
	/// Five of these are read as (item_num, league_repu) int pairs after caste_skill_item_id.
	/// </summary>
	public class league_caste_skill_item
	{
		public int item_num;
		public int league_repu;
	};
	
	/// <summary>
	/// Used for both active_reputations and leave_reputations; each record is a uint id followed by
	/// a float ratio, 8 bytes.
	/// </summary>
	public class leave_cost_reputation
	{
		public uint id;
		public float ratio;
	};

	public uint create_require_player_level;
	public uint create_require_money;
	public uint create_require_cash;
	
	/// <summary>
	/// The length of 2 fixes how many (id, ratio) pairs load_data reads; the slots stay null until
	/// load_data allocates them.
	/// </summary>
	public leave_cost_reputation[] active_reputations = new leave_cost_reputation[2];
	public leave_cost_reputation[] leave_reputations = new leave_cost_reputation[2];

	/// <summary>
	/// Read as a 44-byte block: three (id, value) int pairs, 24 bytes, then five uint counts, 20
	/// bytes. The parent reads twenty of these back to back, so one extra or missing read here
	/// shifts every later field in LEAGUE_CONFIG.
	/// </summary>
	public class league_level_up 
	{
		public class require_repu
		{
			public int id;
			public int value;
		};
		
		// for repu
		public require_repu[] require_repus = new require_repu[3];
		
		public uint caste_2_num;
		public uint caste_3_num;
		public uint caste_4_num;
		public uint member_num;
		public uint reserve_num;
		
		/// <summary>
		/// Allocates a fresh require_repu for each slot before filling it, because the array starts
		/// with null entries; calling this again replaces the old objects.
		/// </summary>
		public void load_data(BinaryReader br)
		{
			for (int i = 0; i < require_repus.Length; i++)
			{
				require_repus[i] = new require_repu();
				require_repus[i].id = br.ReadInt32();
				require_repus[i].value = br.ReadInt32();
			}

			caste_2_num = br.ReadUInt32();
			caste_3_num = br.ReadUInt32();
			caste_4_num = br.ReadUInt32();
			member_num = br.ReadUInt32();
			reserve_num = br.ReadUInt32();
		}

	}

	/// <summary>
	/// Two (id, value) int pairs of this type are read right after cash_create_init_level.
	/// </summary>
	public class cash_create_init_repu
	{
		public int id;
		public int value;
	};

	public uint cash_create_init_level;

	public cash_create_init_repu[] cash_init_repu = new cash_create_init_repu[2];

	public uint auto_become_regular_mem_con;

	/// <summary>
	/// Read before cash_create_init_level even though declared after it; load_data, not declaration
	/// order, sets the layout.
	/// </summary>
	public league_level_up[] league_level_ups = new league_level_up[20];

	// player skill
	public league_skill[] league_skills = new league_skill[7];

	public int[] league_level_skill_level_max = new int[20];

	public int caste_skill_item_id;
	public league_caste_skill_item[] league_caste_skill_items = new league_caste_skill_item[5];
	
	public int chairman_offline_days;
	public int[] impeach_caste_modules = new int[6];
	
	/// <summary>
	/// Each class-typed slot is allocated here before its fields are set, so these arrays hold
	/// objects only after this runs. If the stream ends early, BinaryReader throws
	/// EndOfStreamException and the slots not yet reached stay null.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		create_require_player_level = br.ReadUInt32();
		create_require_money = br.ReadUInt32();
		create_require_cash = br.ReadUInt32();
		
		for( int i = 0; i < active_reputations.Length; i++ )
		{
			active_reputations[i] = new leave_cost_reputation();

			active_reputations[i].id = br.ReadUInt32();
			active_reputations[i].ratio = br.ReadSingle();
		}
		
		for( int i = 0; i < leave_reputations.Length; i++ )
		{
			leave_reputations[i] = new leave_cost_reputation();
			
			leave_reputations[i].id = br.ReadUInt32();
			leave_reputations[i].ratio = br.ReadSingle();
		}

		// Hands the same reader to each level-up record, which advances it 44 bytes; the twenty
		// records sit back to back in the stream.
		for( int i = 0; i < league_level_ups.Length; i++ )
		{
			league_level_ups[i] = new league_level_up();
			league_level_ups[i].load_data(br);
		}

		// Comes after all twenty level-up records, 924 bytes into the block (12 + 16 + 16 + 880).
		cash_create_init_level = br.ReadUInt32();

		for( int i = 0; i < cash_init_repu.Length; i++ )
		{
			cash_init_repu[i] = new cash_create_init_repu();
			cash_init_repu[i].id = br.ReadInt32();
			cash_init_repu[i].value = br.ReadInt32();
		}
		
		auto_become_regular_mem_con = br.ReadUInt32();
		
		
		for(int i = 0; i < league_skills.Length; i++)
		{
			league_skills[i] = new league_skill();

			league_skills[i].skill_id = br.ReadUInt32();
			league_skills[i].buff_id = br.ReadUInt32();
			league_skills[i].require_league_caste = br.ReadInt32();
		}
		
		// Twenty ints read straight after the 84 bytes of skill records.
		for( int i = 0; i < league_level_skill_level_max.Length; i++ )
		{
			league_level_skill_level_max[i] = br.ReadInt32();
		}
		
		caste_skill_item_id = br.ReadInt32();
		
		for( int i = 0; i < league_caste_skill_items.Length; i++ )
		{
			league_caste_skill_items[i] = new league_caste_skill_item();

			league_caste_skill_items[i].item_num = br.ReadInt32();
			league_caste_skill_items[i].league_repu = br.ReadInt32();
		}
		
		// The last 28 bytes of the block: this int, then six impeach ints.
		chairman_offline_days = br.ReadInt32();
		
		for(int i = 0; i < impeach_caste_modules.Length; i++)
		{
			impeach_caste_modules[i] = br.ReadInt32();
		}
		
	}
	
}

/// <summary>
/// Declares no members of its own; the same holds for the next two classes, which use only what
/// DATA_CONFIG provides.
/// </summary>
public class LEAGUE_REPU_CONFIG : DATA_CONFIG
{
}

public class LEAGUE_WAR_MAP_CONFIG : DATA_CONFIG
{
}

public class LEAGUE_WAR_COPY_CONFIG : DATA_CONFIG
{
}

public class MONSTER_NPC_PACK_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// A struct, so the array's eight elements already exist with zeroed fields. load_data writes
	/// into them in place, unlike the class-typed arrays, which need new instances.
	/// </summary>
	public struct MON_NPC
	{
		public uint id;
		public float rate;
	}
	
	public float active_rate;
	public MON_NPC[] monster_npcs = new MON_NPC[8];
	
	/// <summary>
	/// Reads 68 bytes: the float active_rate, then eight (uint id, float rate) pairs.
	/// </summary>
	public override void load_data(BinaryReader br) 
	{
		active_rate = br.ReadSingle();

		for( int i = 0; i < monster_npcs.Length; i++ )
		{
			monster_npcs[i].id = br.ReadUInt32();
			monster_npcs[i].rate = br.ReadSingle();
		}
	}
}

/// <summary>
/// Same 68-byte layout as MONSTER_NPC_PACK_CONFIG: one float, then eight (uint, float) pairs
/// written into struct slots in place.
/// </summary>
public class MINE_PACK_CONFIG : DATA_CONFIG 
{
	public struct MINE
	{
		public uint id;
		public float rate;
	}
	
	public float active_rate;
	public MINE[] mines = new MINE[8];
	
	public override void load_data(BinaryReader br) 
	{
		active_rate = br.ReadSingle();
		
		for( int i = 0; i < mines.Length; i++ )
		{
			mines[i].id = br.ReadUInt32();
			mines[i].rate = br.ReadSingle();
		}
	}
}

public class ENHANCE_RATIO_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// A 20-byte record: one float followed by four uints.
	/// </summary>
	public class ENHANCE_DATA_CONFIG
	{
		public float enhance_ratio_by_level;
		public uint enhance_item_id1;
		public uint enhance_item_id2;
		public uint enhance_item_num;
		public uint enhance_item_money;
		
		public void load_data(BinaryReader br)
		{
			enhance_ratio_by_level = br.ReadSingle();
			enhance_item_id1 = br.ReadUInt32();
			enhance_item_id2 = br.ReadUInt32();
			enhance_item_num = br.ReadUInt32();
			enhance_item_money = br.ReadUInt32();
		}
	}

	public uint id_enhance_show_conf_type;
	
	/// <summary>
	/// These eighty records, 1600 bytes, come before id_enhance_show_conf_type in the stream even
	/// though that field is declared first.
	/// </summary>
	public ENHANCE_DATA_CONFIG[] data_conf = new ENHANCE_DATA_CONFIG[80];
	
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < data_conf.Length; i++)
		{
			data_conf[i] = new ENHANCE_DATA_CONFIG();
			data_conf[i].load_data(br);
		}
		
		// Read last, at offset 1600.
		id_enhance_show_conf_type = br.ReadUInt32();
	}
}

/// <summary>
/// Reads tmpl_type first, then eighty floats: 324 bytes in all.
/// </summary>
public class ENHANCE_ADDON_CONFIG : DATA_CONFIG
{
	public uint tmpl_type;
	
	public float[] ratio_addon = new float[80];
	
	public override void load_data(BinaryReader br)
	{
		tmpl_type = br.ReadUInt32();
		
		for (int i = 0; i < ratio_addon.Length; i++)
		{
			ratio_addon[i] = br.ReadSingle();
		}
	}
}

public class ENHANCE_TRANSFER_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// 16 bytes each: an int gold value and three floats, in that order.
	/// </summary>
	public class ENHANCE_TRANSFER
	{
		public int gold;
		public float drop1ratio;
		public float drop2ratio;
		public float drop3ratio;
		
		public void load_data(BinaryReader br)
		{
			gold = br.ReadInt32();
			drop1ratio = br.ReadSingle();
			drop2ratio = br.ReadSingle();
			drop3ratio = br.ReadSingle();
		}
	}

	public ENHANCE_TRANSFER[] equip_transfer = new ENHANCE_TRANSFER[20];
	
	public override void load_data(BinaryReader br)
	{
		// Twenty records, 320 bytes.
		for (int i = 0; i < equip_transfer.Length; i++)
		{
			equip_transfer[i] = new ENHANCE_TRANSFER();
			equip_transfer[i].load_data(br);
		}
	}
}

public class PATH_MOVE_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// Named values for move kinds and model use kinds. load_data stores move_env and
	/// model_use_type exactly as read and does not check them against these.
	/// </summary>
	public const int  MOVE_ENV_GROUND = 0;
	public const int  MOVE_ENV_STANDFLY = 1;
	public const int  MOVE_ENV_SITFLY = 2;

	public const int  MODEL_USE_CURRENT=0;
	public const int  MODEL_USE_CHANGE=1;
	public const int  MODEL_USE_RIDE=2;

	/// <summary>
	/// Sizes check_points, so changing it changes how many 36-byte check point records load_data
	/// reads and shifts every field read after them.
	/// </summary>
	public const int CHECK_POINT_NUM_MAX = 5;

	public class CHECK_POINT 
	{
		public uint path_id;
		public int move_env;
		public int stay_time_on_end;
		public int get_buff_on_start;
		public int remove_buff_on_end;
		public int mapid;
		public uint qte_id;
		public int model_use_type;
		public uint path_move_model;
	};
	
	public CHECK_POINT[] check_points = new CHECK_POINT[CHECK_POINT_NUM_MAX];
	
	public int failed_back_to_mapid;
	public float failed_back_to_pos_x;
	public float failed_back_to_pos_y;
	public float failed_back_to_pos_z;
	public int get_buff_on_finished;
	public uint is_change_cam_param;

	public override void load_data(BinaryReader br) 
	{
		// Builds each point in a local and stores it only after all nine 4-byte fields are read,
		// so a stream that ends mid-record leaves that slot null rather than half filled.
		for( int i = 0; i < check_points.Length; i++ )
		{
			CHECK_POINT point = new CHECK_POINT();
			point.path_id = br.ReadUInt32();
			point.move_env = br.ReadInt32();
			point.stay_time_on_end = br.ReadInt32();
			point.get_buff_on_start = br.ReadInt32();
			point.remove_buff_on_end = br.ReadInt32();
			point.mapid = br.ReadInt32();
			point.qte_id = br.ReadUInt32();
			point.model_use_type = br.ReadInt32();
			point.path_move_model = br.ReadUInt32();
			check_points[i] = point;
		}
		
		// After the five points (180 bytes) come the fallback map id, three floats for x, y and z,
		// and two more 4-byte values: 24 bytes.
		failed_back_to_mapid = br.ReadInt32();
		failed_back_to_pos_x = br.ReadSingle();
		failed_back_to_pos_y = br.ReadSingle();
		failed_back_to_pos_z = br.ReadSingle();
		get_buff_on_finished = br.ReadInt32();
		is_change_cam_param = br.ReadUInt32();
	}
}

/// <summary>
/// Two separate runs of 200 floats: all of task_factor first, then all of task_money_factor, not
/// interleaved.
/// </summary>
public class TASK_FIX_CONFIG : DATA_CONFIG 
{
	public float[] task_factor = new float[200];
	public float[] task_money_factor = new float[200];
	
	public override void load_data(BinaryReader br) 
	{
		for( int i = 0; i < task_factor.Length; i++ )
		{
			task_factor[i] = br.ReadSingle();
		}
		
		for( int i = 0; i < task_money_factor.Length; i++ )
		{
			task_money_factor[i] = br.ReadSingle();
		}
	}
}

/// <summary>
/// Reads 2604 bytes: five sections of five 12-byte InnerData records (300 bytes), then sixty-four
/// 36-byte ReputaionData structs (2304 bytes).
/// </summary>
public class REPUTATION_CONFIG : DATA_CONFIG
{
	public class InnerData
	{
		public uint sec_name_id;
		public int sec_min;
		public int sec_max;
	};

	public class SectionData
	{
		public InnerData[] data = new InnerData[5];
	};

	public struct ReputaionData
	{
		public uint repu_name_id;
		public uint repu_info;
		public int repu_init;
		public int repu_min;
		public int repu_max;
		public int repu_show_num;
		public uint repu_pic;
		public uint repu_icon;
		public int repu_class;
	};
	
	public SectionData[] section_data = new SectionData[5];
	
	public ReputaionData[] reputation_data = new ReputaionData[64];
	
	public override void load_data(BinaryReader br)
	{
		// Reads row by row: section_data[0].data[0] through data[4] come first, so
		// section_data[i].data[j] is record i * 5 + j in the stream. For example, [1][2] is index
		// 7, the eighth record.
		for (int i = 0; i < section_data.Length; i++) 
		{
			section_data[i] = new SectionData();
			
			for (int j = 0; j < section_data[i].data.Length; j++) 
			{
				section_data[i].data[j] = new InnerData();
				
				section_data[i].data[j].sec_name_id = br.ReadUInt32();
				section_data[i].data[j].sec_min = br.ReadInt32();
				section_data[i].data[j].sec_max = br.ReadInt32();
			}
		}
		
		// ReputaionData is a struct, so entries are filled in place without allocation, nine
		// 4-byte fields each.
		for( int i = 0; i < reputation_data.Length; i++ )
		{
			reputation_data[i].repu_name_id = br.ReadUInt32();
			reputation_data[i].repu_info = br.ReadUInt32();
			reputation_data[i].repu_init = br.ReadInt32();
			reputation_data[i].repu_min = br.ReadInt32();
			reputation_data[i].repu_max = br.ReadInt32();
			reputation_data[i].repu_show_num = br.ReadInt32();
			reputation_data[i].repu_pic = br.ReadUInt32();
			reputation_data[i].repu_icon = br.ReadUInt32();
			reputation_data[i].repu_class = br.ReadInt32();
		}
	}
}

public class PARAM_ADJUST_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// 12 bytes: an int level difference followed by two floats.
	/// </summary>
	public class LEVELDIFF_ADJUST 
	{
		public int level_diff;
		public float adjust_exp;
		public float adjust_matter;
	}

	public LEVELDIFF_ADJUST[] level_diff_adjust = new LEVELDIFF_ADJUST[16];
	
	public float[] team_adjust = new float[6];
	
	/// <summary>
	/// Sixteen adjust records (192 bytes), then six floats (24 bytes); each record is built in a
	/// local and stored once complete.
	/// </summary>
	public override void load_data(BinaryReader br) 
	{
		for( int i = 0; i < level_diff_adjust.Length; i++ )
		{
			LEVELDIFF_ADJUST info = new LEVELDIFF_ADJUST();
			info.level_diff = br.ReadInt32();
			info.adjust_exp = br.ReadSingle();
			info.adjust_matter = br.ReadSingle();
			level_diff_adjust[i] = info;
		}
		
		for( int i = 0; i < team_adjust.Length; i++ )
		{
			team_adjust[i] = br.ReadSingle();
		}
	}
}

/// <summary>
/// Sixteen ints for vip_serv_npc_id, then twenty for custom_npc_id.
/// </summary>
public class SELF_SERVICE_CONFIG : DATA_CONFIG 
{
	public int[] vip_serv_npc_id = new int[16];
	public int[] custom_npc_id = new int[20];
	
	public override void load_data(BinaryReader br) 
	{
		for( int i = 0; i < vip_serv_npc_id.Length; i++ )
		{
			vip_serv_npc_id[i] = br.ReadInt32();
		}
		
		for( int i = 0; i < custom_npc_id.Length; i++ )
		{
			custom_npc_id[i] = br.ReadInt32();
		}
	}
}

/// <summary>
/// load_data reads in an order that differs from these declarations in several places, so changes
/// to the stream layout must follow the method, not the field list.
/// </summary>
public class SPECIAL_ID_CONFIG : DATA_CONFIG 
{
    public struct Activity_Internal
    {
        public int min;
        public float bind_adjust_ratio;
    }

    public struct ExpCompensate
	{
		public float compensate_exp_ratio;
		public int effort_value;
		public int compensate_exp_item;
		public int compensate_exp_item_num;
	}
	
	public int world_chat_cost_money;
	public int expand_pack_cost_item;
	public int max_pack_size;
	public uint npc_monster_id_default;
	/// <summary>
	/// Read after repu_conf_id, player_levelexp_conf_id and enemy_faction_conf_id, not before them
	/// as declared here.
	/// </summary>
	public uint[] character_class_conf_id = new uint[6];
	
	public uint repu_conf_id;
	
	public uint player_levelexp_conf_id;
	public uint enemy_faction_conf_id;
	public int default_task_fix_conf_id;
	
	public int pk_point_decrease;
	public int cost_per_pk_point;
	
	public uint drop_money_model;
	public int drop_process_time;
	
	public int money_drop_show_time;
	public int green_drop_show_time;
	public int blue_drop_show_time;
	public int purple_drop_show_time;
	
	public uint money_pick_fly_effect;
	public uint money_fly_reach_effect;
	public uint servant_stone_born_effect;
	public uint servant_stone_show_effect;
	public uint servant_stone_pick_fly_effect;
	public uint servant_stone_pick_hit_effect;
	
	public uint[] quality_matter_born_effect = new uint[6];
	public uint[] quality_matter_show_effect = new uint[6];
	public uint[] quality_pick_fly_effect = new uint[6];
	public uint[] quality_pick_hit_effect = new uint[6];
	
	public uint[] login_award_item = new uint[7];
	
	public int[] auction_deposit_fee = new int[6];
	
	public uint free_lottery_interval;
	public uint free_lottery_perday;
	public uint free_mount_interval;
	public uint free_mount_perDay;
	
	public uint vital_buy_conf_id;
	
	public uint instant_revive_id;
	public int instant_revive_cash;
	
	public uint quick_goto_cash;
	public uint quick_goto_item_id;
	
	public float playerRunSpeed;
	public float playerBattleRunSpeed;
	
	public int rename_role_cash;
	public int rename_league_cash;
	
	public uint wipeout_cost_item;
	public int wipeout_cost_item_num;
	
	public int reset_normal_instanc_cash_tid;
	public int reset_hero_instance_cash_tid;
	public int reset_hell_instance_cash_tid;
	public int reset_inferno_instance_cash_tid;

	public int buy_pvpladder_cash_tid;

	public int leave_newbie_world_tid;
	public float leave_newbie_x;
	public float leave_newbie_y;
	public float leave_newbie_z;
	
	public int[] effect_require_gem_lvl = new int[20];
	public int[] effect_require_enhance_lvl = new int[20];

	public uint refresh_bounty_task_tid;
	public int refresh_bounty_task_cash;

	public int quick_action_lvl_unlock_skin;
	public int quick_action_lvl_active_flash;
	public int quick_action_lvl_active_servant;
	public int quick_action_lvl_unlock_mount;
	public int quick_action_lvl_free_lottery;
	public int quick_action_lvl_upgrade_adventure;

	public int skill_tip_level;
	public int passive_skill_tip_level;
	public int active_servant_tip_level;
	public int daily_tip_level;
	public int achievement_tip_level;
	public int activity_tip_level;
	public int skin_tip_level;
	public int flash_tip_level;
	public int lottery_tip_level;
	public int sacrifice_level;

	public int send_mail_cost_money;

	public int gem_inlay_money;
	public int gem_unlay_money;

	public int flower_item_id;
	public int flower_item_price;
	public int[] send_flowers = new int[4];
	public float[] senf_flower_discount = new float[4];
	public int send_flower_recv_money;
	public int recv_flower_recv_cash;

	public int[] unlock_effect_required_player_lvl = new int[20];

	/// <summary>
	/// Struct arrays filled in place: three 16-byte ExpCompensate entries, then two 8-byte
	/// Activity_Internal entries.
	/// </summary>
	public ExpCompensate[] compensate_exp_info = new ExpCompensate[3];
    public Activity_Internal[] activity_info = new Activity_Internal[2];

	public int spread_living_days;
	public int spread_follower_count_max;
	public int spread_follower_level_max;

	public int spread_gift_id;
	public int spread_award_level;
	public int spread_award_tid;
	public int spread_award_count;

	public int extra_altar_award_task_id;

	public int sacrifice_max_help_num;

	public int sacrifice_refresh_interval;

	public int random_store_refresh_interval;

	public int rename_role_item_tid;

	public int wipeout_bounty_task_min_vip_level;
	public int wipeout_bounty_task_cash;

	public int auction_cell_max_num;

	public int refresh_bounty_task_max_times;

	public int enhance_equio_max_times;

	public int mount_equip_unlock_level;

	public int player_duel_level_req;
	public int player_duel_max_time;

	public int instance_open_wait_max_member;
	public int instance_open_wait_min_member;
	public int instance_open_wait_max_time;

	public int use_LeagueWar_ForbidAutoreborn;
	public int use_CampBattle_ForbidAutoreborn;
	public int use_SpecialArean_ForbidAutoreborn;

	/// <summary>
	/// Read near the end, after wipeout_bounty_swap_item_novip, even though declared earlier.
	/// </summary>
	public int[] element_wing_tid = new int[5];

	public int cross_chat_cost_cash;
	public int home_world_number;
	public int house_number;
	public int cross_base_time;
	public int cross_base_density;
	public int cross_density_decreate;
	public int home_guest_gather_limit;
	public int home_owner_store_limit;

	public int wipeout_bounty_task_item_id;
	public int wipeout_bounty_swap_item_vip;
    public int wipeout_bounty_swap_item_novip;

	public float cash_effortvalue_ratio;

    /// <summary>
    /// Fourteen ints read at the very end of the block, after cash_effortvalue_ratio.
    /// </summary>
    public int[] reserved_int = new int[14];
	
	/// <summary>
	/// Reads the whole block in one pass. Each read advances the reader by 4 bytes, so inserting or
	/// removing a single read misaligns every value after it.
	/// </summary>
	public override void load_data(BinaryReader br) 
	{
		world_chat_cost_money = br.ReadInt32();
		expand_pack_cost_item = br.ReadInt32();
		max_pack_size = br.ReadInt32();
		npc_monster_id_default = br.ReadUInt32();
		repu_conf_id = br.ReadUInt32();
		player_levelexp_conf_id = br.ReadUInt32();
		enemy_faction_conf_id = br.ReadUInt32();
		
		// Six uints at offset 28, after the seven scalars above.
		for( int i = 0; i < character_class_conf_id.Length; i++ )
		{
			character_class_conf_id[i] = br.ReadUInt32();
		}
		
		default_task_fix_conf_id = br.ReadInt32();
		pk_point_decrease = br.ReadInt32();
		cost_per_pk_point = br.ReadInt32();
		
		drop_money_model = br.ReadUInt32();
		drop_process_time = br.ReadInt32();
		
		money_drop_show_time = br.ReadInt32();
		green_drop_show_time = br.ReadInt32();
		blue_drop_show_time = br.ReadInt32();
		purple_drop_show_time = br.ReadInt32();
		
		money_pick_fly_effect = br.ReadUInt32();
		money_fly_reach_effect = br.ReadUInt32();
		servant_stone_born_effect = br.ReadUInt32();
		servant_stone_show_effect = br.ReadUInt32();
		servant_stone_pick_fly_effect = br.ReadUInt32();
		servant_stone_pick_hit_effect = br.ReadUInt32();
		
		for( int i = 0; i < quality_matter_born_effect.Length; i++ )
		{
			quality_matter_born_effect[i] = br.ReadUInt32();
		}
		
		for( int i = 0; i < quality_matter_show_effect.Length; i++ )
		{
			quality_matter_show_effect[i] = br.ReadUInt32();
		}
		
		for( int i = 0; i < quality_pick_fly_effect.Length; i++ )
		{
			quality_pick_fly_effect[i] = br.ReadUInt32();
		}
		
		for( int i = 0; i < quality_pick_hit_effect.Length; i++ )
		{
			quality_pick_hit_effect[i] = br.ReadUInt32();
		}
		
		// Seven uints that follow the four six-entry effect arrays, which take 96 bytes together.
		for( int i = 0; i < login_award_item.Length; i++ )
		{
			login_award_item[i] = br.ReadUInt32();
		}
		
		for( int i = 0; i < auction_deposit_fee.Length; i++ )
		{
			auction_deposit_fee[i] = br.ReadInt32();
		}
		
		free_lottery_interval = br.ReadUInt32();
		free_lottery_perday = br.ReadUInt32();
		free_mount_interval = br.ReadUInt32();
		free_mount_perDay = br.ReadUInt32();
		
		vital_buy_conf_id = br.ReadUInt32();
		
		instant_revive_id = br.ReadUInt32();
		instant_revive_cash = br.ReadInt32();
		
		quick_goto_cash = br.ReadUInt32();
		quick_goto_item_id = br.ReadUInt32();
		
		playerRunSpeed = br.ReadSingle();
		playerBattleRunSpeed = br.ReadSingle();
		
		rename_role_cash = br.ReadInt32();
		rename_league_cash = br.ReadInt32();
		
		wipeout_cost_item = br.ReadUInt32();
		wipeout_cost_item_num = br.ReadInt32();

		reset_normal_instanc_cash_tid = br.ReadInt32();
		reset_hero_instance_cash_tid = br.ReadInt32();
		reset_hell_instance_cash_tid = br.ReadInt32();
		reset_inferno_instance_cash_tid = br.ReadInt32();

		buy_pvpladder_cash_tid = br.ReadInt32();

		leave_newbie_world_tid = br.ReadInt32();
		leave_newbie_x = br.ReadSingle();
		leave_newbie_y = br.ReadSingle();
		leave_newbie_z = br.ReadSingle();

		
		for( int i = 0; i < effect_require_gem_lvl.Length; i++)
		{
			effect_require_gem_lvl[i] = br.ReadInt32();
		}
		
		for( int i = 0; i < effect_require_enhance_lvl.Length; i++ )
		{
			effect_require_enhance_lvl[i] = br.ReadInt32();
		}
		
		refresh_bounty_task_tid = br.ReadUInt32();
		refresh_bounty_task_cash = br.ReadInt32();

		quick_action_lvl_unlock_skin = br.ReadInt32();
		quick_action_lvl_active_flash = br.ReadInt32();
		quick_action_lvl_active_servant = br.ReadInt32();
		quick_action_lvl_unlock_mount = br.ReadInt32();
		quick_action_lvl_free_lottery = br.ReadInt32();
		quick_action_lvl_upgrade_adventure = br.ReadInt32();

		skill_tip_level = br.ReadInt32();
		passive_skill_tip_level = br.ReadInt32();
		active_servant_tip_level = br.ReadInt32();
		daily_tip_level = br.ReadInt32();
		achievement_tip_level = br.ReadInt32();
		activity_tip_level = br.ReadInt32();
		skin_tip_level = br.ReadInt32();
		flash_tip_level = br.ReadInt32();
		lottery_tip_level = br.ReadInt32();
		sacrifice_level = br.ReadInt32();

		send_mail_cost_money = br.ReadInt32();

		gem_inlay_money = br.ReadInt32();
		gem_unlay_money = br.ReadInt32();

		flower_item_id = br.ReadInt32();
		flower_item_price = br.ReadInt32();
		
		for( int i = 0; i < send_flowers.Length; i++ )
		{
			send_flowers[i] = br.ReadInt32();
		}
		
		for( int i = 0; i < senf_flower_discount.Length; i++ )
		{
			senf_flower_discount[i] = br.ReadSingle();
		}
		
		send_flower_recv_money = br.ReadInt32();
		recv_flower_recv_cash = br.ReadInt32();
		
		for( int i = 0; i < unlock_effect_required_player_lvl.Length; i++ )
		{
			unlock_effect_required_player_lvl[i] = br.ReadInt32();
		}
		
		for( int i = 0; i < compensate_exp_info.Length; i++ )
		{
			// compensate_exp_info holds structs, so each element is written in place without new.
			compensate_exp_info[i].compensate_exp_ratio = br.ReadSingle();
			compensate_exp_info[i].effort_value = br.ReadInt32();
			compensate_exp_info[i].compensate_exp_item = br.ReadInt32();
			compensate_exp_info[i].compensate_exp_item_num = br.ReadInt32();
		}

        // Two (int, float) entries, 16 bytes.
        for (int i = 0; i < activity_info.Length; i++)
		{
            activity_info[i].min = br.ReadInt32();
            activity_info[i].bind_adjust_ratio = br.ReadSingle();
		}

		spread_living_days = br.ReadInt32();
		spread_follower_count_max = br.ReadInt32();
		spread_follower_level_max = br.ReadInt32();
		spread_gift_id = br.ReadInt32();
		spread_award_level = br.ReadInt32();
		spread_award_tid = br.ReadInt32();
		spread_award_count = br.ReadInt32();

		extra_altar_award_task_id = br.ReadInt32();

		sacrifice_max_help_num = br.ReadInt32();

		sacrifice_refresh_interval = br.ReadInt32();

		random_store_refresh_interval = br.ReadInt32();

		rename_role_item_tid = br.ReadInt32();

		wipeout_bounty_task_min_vip_level = br.ReadInt32();
		wipeout_bounty_task_cash = br.ReadInt32();

		auction_cell_max_num = br.ReadInt32();

		refresh_bounty_task_max_times = br.ReadInt32();

		enhance_equio_max_times = br.ReadInt32();

		mount_equip_unlock_level = br.ReadInt32();

		player_duel_level_req = br.ReadInt32();
		player_duel_max_time= br.ReadInt32();

		instance_open_wait_max_member = br.ReadInt32();
		instance_open_wait_min_member = br.ReadInt32();
		instance_open_wait_max_time = br.ReadInt32();

		use_LeagueWar_ForbidAutoreborn = br.ReadInt32();
		use_CampBattle_ForbidAutoreborn = br.ReadInt32();
		use_SpecialArean_ForbidAutoreborn = br.ReadInt32();

		cross_chat_cost_cash = br.ReadInt32();
		home_world_number = br.ReadInt32();
		house_number = br.ReadInt32();
		cross_base_time = br.ReadInt32();
		cross_base_density = br.ReadInt32();
		cross_density_decreate = br.ReadInt32();		
		home_guest_gather_limit = br.ReadInt32();
		home_owner_store_limit = br.ReadInt32();

		wipeout_bounty_task_item_id = br.ReadInt32(); 
		wipeout_bounty_swap_item_vip = br.ReadInt32();
		wipeout_bounty_swap_item_novip = br.ReadInt32();

		// Five ints, read after the three wipeout bounty values.
		for (int i = 0; i < element_wing_tid.Length; ++i)
		{
			element_wing_tid[i] = br.ReadInt32();
		}

        // A single float between the wing ids and the reserved ints.
        cash_effortvalue_ratio = br.ReadSingle();

        for (int i = 0; i < reserved_int.Length; ++i)
        {
            reserved_int[i] = br.ReadInt32();
        }
	}
}

/// <summary>
/// Three scalars, then twenty cash prices followed by twenty item counts: 172 bytes.
/// </summary>
public class VITAL_BUY_CONFIG : DATA_CONFIG 
{
	public uint vital_buy_item_tid;
	public int vital_add_each_time;
	public int vital_add_max;
	
	public int[] vital_cash_price = new int[20];
	public int[] vital_item_num = new int[20];
	
	public override void load_data(BinaryReader br) 
	{
		vital_buy_item_tid = br.ReadUInt32();
		vital_add_each_time = br.ReadInt32();
		vital_add_max = br.ReadInt32();
		
		for( int i = 0; i < vital_cash_price.Length; i++ )
		{
			vital_cash_price[i] = br.ReadInt32();
		}
		
		for( int i = 0; i < vital_cash_price.Length; i++ )
		{
			vital_item_num[i] = br.ReadInt32();
		}
	}
}

/// <summary>
/// Two hundred 8-byte need_exp values, 1600 bytes, read with ReadInt64 unlike the 4-byte reads
/// elsewhere in these classes.
/// </summary>
public class PLAYER_LEVELEXP_CONFIG : DATA_CONFIG
{
	public struct LEVEL_EXP
	{
		public long need_exp;
	}
	
	public LEVEL_EXP[] player_levels = new LEVEL_EXP[200];
	
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < player_levels.Length; i++)
		{
			player_levels[i].need_exp = br.ReadInt64();
		}
	}
}

/// <summary>
/// Reads an int radius and a float active_rate, then sixteen (uint text_id, float rate) struct
/// pairs: 136 bytes in total.
/// </summary>
public class TEXT_PACK_CONFIG : DATA_CONFIG
{
	public struct TEXT
	{
		public uint text_id;
		public float rate;
	}

	public int radius;

	public float active_rate;
	public TEXT[] text_conf = new TEXT[16];
	
	
	public override void load_data(BinaryReader br)
	{
		radius = br.ReadInt32();
		active_rate = br.ReadSingle();
		
		for (int i = 0; i < text_conf.Length; i++)
		{
			text_conf[i].text_id = br.ReadUInt32();
			text_conf[i].rate = br.ReadSingle();
		}
	}
}
