/*
 * Loads one mine record from a binary stream, reading every field in the order it is declared.
 * Most values are 4-byte integers, unsigned words or floats. The fixed arrays read inline are four
 * drop tables and four controller ids for each controller mode. Two text fields come through
 * CommonUtility.ReadUnicodeString. Three faction pairs and four scene-parameter changes come near
 * the end, followed by four trailing integers. Array lengths decide how many values are read, so
 * resizing one changes the layout of every later field.
 */
using System.IO;

public class MINE_CONFIG: DATA_CONFIG
{
	public int item_quality;
	public int level_min;
	public int level_max;
	/// <summary>
	/// Both gather distances are 4-byte floats, read right after the level range.
	/// </summary>
	public float start_gather_dist;
	public float stop_gather_dist;
	public int refresh_time;
	public uint mine_find_type;
	public uint id_equipment_required;
	public uint eliminate_tool;
	public uint time_min;
	public uint time_max;
	public uint smart_camera_on_start;
	public uint smart_camera_on_success;
	public uint need_buff;
	public uint exclusive_buff;
	public uint cast_on_gather_begin;
	public uint cast_on_gather_success;
	public uint cast_on_success_level;
	public uint gather_success_task_id;
	public uint file_matter;
	public uint is_need_roll;
	/// <summary>
	/// Four unsigned drop table ids, read one after another right after is_need_roll.
	/// </summary>
	public uint[] drop_table = new uint[4];
	public uint taskID;
	public uint taskID2;
	public uint uninterruptable;
	public uint id_summon_pack;
	public uint id_summon_mine_pack;
	public uint angry_monster_faction;
	public float angry_radius;
	public int angry_value;
	public uint role_in_war;
	public uint map_ui_icon;
	public uint permenent;
	public uint activate_controller_mode;
	/// <summary>
	/// Each controller mode word is followed directly by its own four ids, with the activation set
	/// first.
	/// </summary>
	public uint[] activate_controller_id = new uint[4];
	public uint deactivate_controller_mode;
	public uint[] deactivate_controller_id = new uint[4];
	public int vocation_action_type;
	/// <summary>
	/// Filled by CommonUtility.ReadUnicodeString with a length argument of 16, so that helper
	/// decides how many bytes this field takes.
	/// </summary>
	public string player_action;
	public uint sound;
	public string mine_action ;
	public float colddown;
	public float protect_time_on_born;
	public uint is_show_progress;
	public uint progress_text_id;
	public uint is_show_collectable_effect;
	public uint desc;
	public uint hide_when_uncollectable;
	public uint is_multiple;
	public int times_min;
	public int times_max;
	public float prop_eliminate;
	public uint is_faction_limited;

	/// <summary>
	/// FACTION is a struct, so faction_conf elements exist from construction. load_data fills each
	/// in place as mask then controller, 8 bytes per element.
	/// </summary>
	public struct FACTION
	{	
		public uint faction_mask;
		public uint monster_controller;
	}
	public FACTION[] faction_conf = new FACTION[3];
	//faction_mask和monster_controller的数组，数组内容给定连续，第一个为0时，视为无效数据
	public uint is_share_in_team;
	public int player_max_share_num;
	public uint is_hint_cool_time;
	public uint is_league_mine;
	public int exclusive_map_id;
	/// <summary>
	/// A class, so load_data allocates one object per slot; each of the four slots reads an id then
	/// a delta, 8 bytes.
	/// </summary>
	public class modify_scene_param_when_success
	{
		public int id;
		public int delta;
	}
	public modify_scene_param_when_success[] modify_scene_params = new modify_scene_param_when_success[4];
	public int instance_tid_when_success;
	public int chaos_element_tid;
	public int camp_war_pvp_core;
	public uint home_type;
	public override void load_data(BinaryReader br)
	{
		item_quality = br.ReadInt32();
		level_min = br.ReadInt32();
		level_max = br.ReadInt32();
		start_gather_dist = br.ReadSingle();
		stop_gather_dist = br.ReadSingle();
		refresh_time = br.ReadInt32();
		mine_find_type = br.ReadUInt32();
		id_equipment_required = br.ReadUInt32();
		eliminate_tool = br.ReadUInt32();
		time_min = br.ReadUInt32();
		time_max = br.ReadUInt32();
		smart_camera_on_start = br.ReadUInt32();
		smart_camera_on_success = br.ReadUInt32();
		need_buff = br.ReadUInt32();
		exclusive_buff = br.ReadUInt32();
		cast_on_gather_begin = br.ReadUInt32();
		cast_on_gather_success = br.ReadUInt32();
		cast_on_success_level = br.ReadUInt32();
		gather_success_task_id = br.ReadUInt32();
		file_matter = br.ReadUInt32();
		is_need_roll = br.ReadUInt32();
		for (int i = 0;i < drop_table.Length;i++)
		   drop_table[i] = br.ReadUInt32();
		taskID = br.ReadUInt32();
		taskID2 = br.ReadUInt32();
		uninterruptable = br.ReadUInt32();
		id_summon_pack = br.ReadUInt32();
		id_summon_mine_pack = br.ReadUInt32();
		angry_monster_faction = br.ReadUInt32();
		angry_radius = br.ReadSingle();
		angry_value = br.ReadInt32();
		role_in_war = br.ReadUInt32();
		map_ui_icon = br.ReadUInt32();
		permenent = br.ReadUInt32();
		activate_controller_mode = br.ReadUInt32();
		for (int i = 0;i < activate_controller_id.Length;i++)
		   activate_controller_id[i] = br.ReadUInt32();
		deactivate_controller_mode = br.ReadUInt32();
		for (int i = 0;i < deactivate_controller_id.Length;i++)
		   deactivate_controller_id[i] = br.ReadUInt32();
		vocation_action_type = br.ReadInt32();
		// sound sits between the two string reads, so its offset depends on how much the first
		// string read consumes.
		player_action = CommonUtility.ReadUnicodeString(br, 16);
		sound = br.ReadUInt32();
		mine_action = CommonUtility.ReadUnicodeString(br, 16);
		colddown = br.ReadSingle();
		protect_time_on_born = br.ReadSingle();
		is_show_progress = br.ReadUInt32();
		progress_text_id = br.ReadUInt32();
		is_show_collectable_effect = br.ReadUInt32();
		desc = br.ReadUInt32();
		// times_min and times_max are signed reads, unlike most of the flag words around them.
		hide_when_uncollectable = br.ReadUInt32();
		is_multiple = br.ReadUInt32();
		times_min = br.ReadInt32();
		times_max = br.ReadInt32();
		prop_eliminate = br.ReadSingle();
		is_faction_limited = br.ReadUInt32();
		// Three mask/controller pairs are read in slot order right after is_faction_limited.
		for (int i = 0;i < faction_conf.Length;i++)
		{
			faction_conf[i].faction_mask = br.ReadUInt32();
			faction_conf[i].monster_controller = br.ReadUInt32();
		}
		is_share_in_team = br.ReadUInt32();
		player_max_share_num = br.ReadInt32();
		is_hint_cool_time = br.ReadUInt32();
		is_league_mine = br.ReadUInt32();
		exclusive_map_id = br.ReadInt32();
		// A reload replaces all four objects rather than reusing them.
		for (int i = 0; i < modify_scene_params.Length; i++)
		{
			modify_scene_params[i] = new modify_scene_param_when_success();
			modify_scene_params[i].id = br.ReadInt32();
			modify_scene_params[i].delta = br.ReadInt32();

		}
		// Four closing values follow the scene-parameter block; only the last one is read
		// unsigned.
		instance_tid_when_success = br.ReadInt32();
		chaos_element_tid = br.ReadInt32();
		camp_war_pvp_core = br.ReadInt32();
		home_type = br.ReadUInt32();
	}
}
