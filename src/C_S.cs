/*
 * Fills game data records from a binary stream: most classes here override load_data(BinaryReader)
 * to read their public fields one after another. The order and width of each read (4-byte Int32,
 * UInt32 and Single, 8-byte Int64) therefore is the record's byte layout. Fixed-length arrays set
 * how many repeated entries are read, and nested structs or classes describe one repeated entry;
 * class entries are allocated while loading, while struct entries are written in place. Nothing
 * checks the stream length, so a short stream makes BinaryReader throw EndOfStreamException
 * partway through, leaving the earlier fields already set. PVPLADDER_CONFIG also turns its loaded
 * rank table into a cash award for a rank climb and into a bracket index.
 */
using System.IO;
using UnityEngine;


//装备
public class EQUIPMENT_ESSENCE : DATA_ESSENCE
{
    public uint equip_type;
    public uint equip_mask;
    public uint file_model_male;
    public uint file_model_female;
    public uint file_model_male_l;
    public uint file_model_female_l;

    public int skin_id;
    public uint is_can_change_color;
    public uint show_suit_flag;
    public int level;
    public uint character_combo_id;
    public uint require_gender;
    public int require_level;
    public int hp;
    public int mp;
    public int min_dmg;
    public int max_dmg;
    public int defence;
    public int hit;
    public int dodge;
    public int fight_power;
    public int prop_ran_id;
    public int addon_num;
    public uint refine_slot_id;
    public uint refine_slot_num;
    public uint random_all_id;
    public uint random_all_num;
    public uint refine_slot_money;
    /// <summary>
    /// Six slots; the loop in load_data takes its count from this length, so resizing the array
    /// changes how many UInt32 values are read and shifts every later field.
    /// </summary>
    public uint[] id_prop_storage = new uint[6];
    public uint id_spe_prop_storate;
    public uint id_suit_conf;
    public uint gem_slot_num;
    public uint id_gem_slot_type_rand_conf;
    public uint max_enhance_level;
    public uint ext_ID;
    public uint id_enhance_data_conf;
    public uint compose_conf_id;
    public uint money_compose;
    public uint decompose_conf_id;
    public uint money_decompose;
    public bool can_upgrade;
    public int upgrade_min;
    public int upgrade_max;
    public uint upgrade_config_id;
    public uint casting_tmpl_id;
    public int casting_res_tid;
    public bool can_be_merged;

    /// <summary>
    /// Reads the record in field order as 52 four-byte values, 208 bytes in all (46 scalars plus
    /// the six id_prop_storage entries); inserting, removing or reordering a read shifts every
    /// field after it.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        
            this.equip_type = br.ReadUInt32();
            this.equip_mask = br.ReadUInt32();
            this.file_model_male = br.ReadUInt32();
            this.file_model_female = br.ReadUInt32();
            this.file_model_male_l = br.ReadUInt32();
            this.file_model_female_l = br.ReadUInt32();

            
            this.skin_id = br.ReadInt32();
            this.is_can_change_color = br.ReadUInt32();
            this.show_suit_flag = br.ReadUInt32();
            this.level = br.ReadInt32();
            this.character_combo_id = br.ReadUInt32();
            this.require_gender = br.ReadUInt32();
            this.require_level = br.ReadInt32();
            this.hp = br.ReadInt32();
            this.mp = br.ReadInt32();
            this.min_dmg = br.ReadInt32();
            this.max_dmg = br.ReadInt32();
            this.defence = br.ReadInt32();
            this.hit = br.ReadInt32();
            this.dodge = br.ReadInt32();
            this.fight_power = br.ReadInt32();
            this.prop_ran_id = br.ReadInt32();
            this.addon_num = br.ReadInt32();
            this.refine_slot_id = br.ReadUInt32();
            this.refine_slot_num = br.ReadUInt32();
            this.random_all_id = br.ReadUInt32();
            this.random_all_num = br.ReadUInt32();
            this.refine_slot_money = br.ReadUInt32();
            for (int i = 0; i < this.id_prop_storage.Length; i++)
            {
                this.id_prop_storage[i] = br.ReadUInt32();
            }
            this.id_spe_prop_storate = br.ReadUInt32();
            this.id_suit_conf = br.ReadUInt32();
            this.gem_slot_num = br.ReadUInt32();
            this.id_gem_slot_type_rand_conf = br.ReadUInt32();
            this.max_enhance_level = br.ReadUInt32();
            this.ext_ID = br.ReadUInt32();
            this.id_enhance_data_conf = br.ReadUInt32();
            this.compose_conf_id = br.ReadUInt32();
            this.money_compose = br.ReadUInt32();
            this.decompose_conf_id = br.ReadUInt32();
            this.money_decompose = br.ReadUInt32();
            // Any nonzero stored value counts as true here, so 1 and 2 both give true.
            this.can_upgrade = br.ReadInt32() == 0 ? false : true;//bool
            this.upgrade_min = br.ReadInt32();
            this.upgrade_max = br.ReadInt32();
            this.upgrade_config_id = br.ReadUInt32();
            this.casting_tmpl_id = br.ReadUInt32();
            this.casting_res_tid = br.ReadInt32();
            // Unlike can_upgrade, only a stored 1 gives true: a stored 2 makes can_be_merged
            // false, while the same value would make can_upgrade true.
            this.can_be_merged = (br.ReadInt32() == 1 ? true : false);
    
    }

}

  




//套装数据表
public class SUITE_CONFIG: DATA_CONFIG
{
    public uint[] equip_parts = new uint[6] { 0,0,0,0,0,0};   //套装使用形象
    public uint[] active_addon_id = new uint[5] {0,0,0,0,0};   //套装属性组合

    /// <summary>
    /// Reads the six equip_parts values and then the five active_addon_id values, 44 bytes;
    /// load_data overwrites every element, so the zero initializers only show in an object that was
    /// never loaded.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        
        for(int i = 0; i < this.equip_parts.Length; i++)
        {
            this.equip_parts[i] = br.ReadUInt32();
        }

        for (int i = 0; i < this.active_addon_id.Length; i++)
        {
            this.active_addon_id[i] = br.ReadUInt32();
        }


    }
}


//战利品数据表
public class DROPTABLE_CONFIG: DATA_CONFIG
{
    /// <summary>
    /// Value type: the 128 entries of drop_items exist as soon as the array is created, so
    /// load_data fills them in place without allocating.
    /// </summary>
    public struct DROP_ITEM
    {
        public uint item_id;
        public int prof;
        public int item_num;
        public float probability;
    }

    public struct SPECIAL_DROP_ITEM
    {
        public uint item_id;
        public int item_num;
        public float probability;
    }

    public uint is_fix_by_level;
    public int instance_difficulty;
    public float bound_ratio;
    public float team_bound_ratio;
    public int is_fix_by_prof;
    public float ratio_by_prof;
    public SPECIAL_DROP_ITEM[] special_items = new SPECIAL_DROP_ITEM[8];
    public float[] num_probability = new float[5];
    public DROP_ITEM[] drop_items = new DROP_ITEM[128];

    /// <summary>
    /// Layout: six header values (24 bytes), 8 special items of 12 bytes (96), 5 count
    /// probabilities (20) and 128 drop items of 16 bytes (2048), 2188 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        

            this.is_fix_by_level = br.ReadUInt32();
            this.instance_difficulty = br.ReadInt32();
            this.bound_ratio = br.ReadSingle();
            this.team_bound_ratio = br.ReadSingle();
            this.is_fix_by_prof = br.ReadInt32();
            this.ratio_by_prof = br.ReadSingle();

            for (int i = 0; i < this.special_items.Length; i++)
            {
                // A special item is read as id, count, probability; a regular drop item in the
                // loop below has prof between id and count, so the two record shapes are not
                // interchangeable.
                this.special_items[i].item_id = br.ReadUInt32();
                this.special_items[i].item_num = br.ReadInt32();
                this.special_items[i].probability = br.ReadSingle();
            }

            for (int i = 0; i < this.num_probability.Length; i++)
            {
                this.num_probability[i] = br.ReadSingle();
            }

            for (int i = 0; i < this.drop_items.Length; i++)
            {
                this.drop_items[i].item_id = br.ReadUInt32();
                this.drop_items[i].prof = br.ReadInt32();
                this.drop_items[i].item_num = br.ReadInt32();
                this.drop_items[i].probability = br.ReadSingle();
            }




        

    }
}
public class LOTTERY_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// A class, not a struct: the awards array starts as 400 nulls and load_data allocates each
    /// entry before filling it.
    /// </summary>
    public class Award
    {
        public int group_id;
        public int type;
        public uint tid;
        public int num;
        public float prob;
        public int min_level_required;
        public int max_level_required;
        public int show_quality;
        public int effect_type;
        public uint broadcast_text_id;
        public uint prof_mask;
        /// <summary>
        /// Consumes eleven 4-byte values, 44 bytes, in field order.
        /// </summary>
        public void load_data(BinaryReader br)
        {
            this.group_id = br.ReadInt32();
            this.type = br.ReadInt32();
            this.tid = br.ReadUInt32();
            this.num = br.ReadInt32();
            this.prob = br.ReadSingle();
            this.min_level_required = br.ReadInt32();
            this.max_level_required = br.ReadInt32();
            this.show_quality = br.ReadInt32();
            this.effect_type = br.ReadInt32();
            this.broadcast_text_id = br.ReadUInt32();
            this.prof_mask = br.ReadUInt32();
        }
    }
    /// <summary>
    /// Three Int32 values, 12 bytes per entry.
    /// </summary>
    public class ProfessionAward
    {
        public int prof_mask;
        public int award_first_one_time_id;
        public int award_firt_one_time_num;

        public void load_data(BinaryReader br)
        {
            this.prof_mask = br.ReadInt32();
            this.award_first_one_time_id = br.ReadInt32();
            this.award_firt_one_time_num = br.ReadInt32();
        }
    }
    public int require_level;
    public int lottery_type;
    public int cost_id;
    public int cost_one_time;
    public int cost_ten_time;
    public int fix_award_one_id1;
    public int fix_award_one_num1;
    public int fix_award_one_id2;
    public int fix_award_one_num2;
    public int fix_award_ten_id;
    public int fix_award_ten_num;
    public int one_times_limit;
    public int ten_times_limit;
    /// <summary>
    /// Five entries of 12 bytes, read between the fixed award fields and the first-ten-time fields.
    /// </summary>
    public ProfessionAward[] award_first_one_time = new ProfessionAward[5];
    public int award_first_ten_time_id;
    public int award_first_ten_time_num;
    public uint boardcast_text_id;
    public Award[] awards = new Award[400];

    /// <summary>
    /// Layout: 13 header ints (52 bytes), 5 ProfessionAward entries (60), three more values (12)
    /// and 400 Award entries of 44 bytes (17600), 17724 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.require_level = br.ReadInt32();
        this.lottery_type = br.ReadInt32();
        this.cost_id = br.ReadInt32();
        this.cost_one_time = br.ReadInt32();
        this.cost_ten_time = br.ReadInt32();
        this.fix_award_one_id1 = br.ReadInt32();
        this.fix_award_one_num1= br.ReadInt32();
        this.fix_award_one_id2 = br.ReadInt32();
        this.fix_award_one_num2 = br.ReadInt32();
        this.fix_award_ten_id= br.ReadInt32();
        this.fix_award_ten_num = br.ReadInt32();
        this.one_times_limit = br.ReadInt32();
        this.ten_times_limit = br.ReadInt32();
        for (int i = 0; i < this.award_first_one_time.Length; i++)
        {
            // Each load replaces the entry with a fresh object rather than reusing the previous
            // one.
            this.award_first_one_time[i] = new LOTTERY_CONFIG.ProfessionAward();
            this.award_first_one_time[i].load_data(br);
        }
        this.award_first_ten_time_id = br.ReadInt32();
        this.award_first_ten_time_num = br.ReadInt32();
        this.boardcast_text_id = br.ReadUInt32();
        for (int i = 0; i < this.awards.Length; i++)
        {
            this.awards[i] = new LOTTERY_CONFIG.Award();
            this.awards[i].load_data(br);
        }
    }
}
//坐骑变换卡
public class MOUNT_TRANS_CARD_ESSENCE : DATA_ESSENCE
{
    public uint mount_id;
    public int mount_stage;

    /// <summary>
    /// Reads 8 bytes: a UInt32 then an Int32.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.mount_id = br.ReadUInt32();
        this.mount_stage = br.ReadInt32();
    }
}

//礼包数据表
public class GIFT_BAG_ESSENCE : DATA_ESSENCE
{
}

//玩家技能数据表
public class SKILLMATTER_ESSENCE:DATA_ESSENCE
{
}
public class TASKDICE_ESSENCE : DATA_ESSENCE
{
}

public class ENHANCE_ITEM_ESSENCE : DATA_ESSENCE
{
    public class Upgrade
    {
        public float prob;
        public int gold;
        public uint fail_lv_drop;//uint
    }

    public uint equip_mask;
    public int equip_lv_min;
    public int equip_lv_max;
    public int enhance_lv_min;
    public int enhance_lv_max;

    /// <summary>
    /// Private, so only this class can reach the rows; its length of 15 fixes the row count read by
    /// load_data.
    /// </summary>
    private Upgrade[] upgrades = new Upgrade[15];

    /// <summary>
    /// Reads five header values (20 bytes) then 15 upgrade rows of prob, gold and fail_lv_drop (12
    /// bytes each), 200 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.equip_mask = br.ReadUInt32();
        this.equip_lv_min = br.ReadInt32();
        this.equip_lv_max = br.ReadInt32();
        this.enhance_lv_min = br.ReadInt32();
        this.enhance_lv_max = br.ReadInt32();
        for(int i=0;i<this.upgrades.Length;i++)
        {
            // Upgrade is a class, so each row is allocated here before its fields are read.
            this.upgrades[i] = new Upgrade();
            this.upgrades[i].prob = br.ReadSingle();
            this.upgrades[i].gold = br.ReadInt32();
            this.upgrades[i].fail_lv_drop = br.ReadUInt32();
        }
    }
}

public class LUCKY_STONE_ESSENCE : DATA_ESSENCE
{
    public float ratio;

    public override void load_data(BinaryReader br)
    {
        this.ratio = br.ReadSingle();
    }
}



public class GEM_ESSENCE : DATA_ESSENCE
{
    public uint equip_mask;
    public int add_on_id;
    public int gem_lvl;
    public int equip_lvl_up;
    public int equip_lvl_down;
    public int compose_lvl_lmt;
    public int gem_type;
    public int composed_id;
    public int compose_need_id;
    public int compose_need_count;
    public int compose_need_essence;
    public int compose_need_money;
    
    public int inlay_lvl_lmt;
    public int inlay_lvl_money;
    public int uninlay_lvl_money;
    public int item_pick_sound;
    public int item_drop_sound;
    public uint level_icon;
    /// <summary>
    /// Reads 18 four-byte values, 72 bytes; only the first (equip_mask) and the last (level_icon)
    /// are unsigned, the rest are Int32.
    /// </summary>
    public override void load_data(BinaryReader br)
    {


        this.equip_mask =br.ReadUInt32();
        this.add_on_id = br.ReadInt32();
        this.gem_lvl=br.ReadInt32();
        this.equip_lvl_up=br.ReadInt32();
        this.equip_lvl_down = br.ReadInt32();
        this.compose_lvl_lmt = br.ReadInt32();
        this.gem_type=br.ReadInt32();
        this.composed_id = br.ReadInt32();
        this.compose_need_id=br.ReadInt32();
        this.compose_need_count = br.ReadInt32();
        this.compose_need_essence = br.ReadInt32();
        this.compose_need_money=br.ReadInt32();
        this.inlay_lvl_lmt = br.ReadInt32();
        this.inlay_lvl_money=br.ReadInt32();
        this.uninlay_lvl_money = br.ReadInt32();
        this.item_pick_sound=br.ReadInt32();
        this.item_drop_sound = br.ReadInt32();
        this.level_icon =br.ReadUInt32();
    }
}
//坐骑装备ESSENCE
public class MOUNT_EQUIP_ESSENCE : DATA_ESSENCE
{
    public int slot_max_quality;
    public int level;
    public int max_level;
    public int upgrade_id;
    public int limit_level;
    public int load_money;
    public int unload_money;
    public int item_pick_sound;
    public int item_drop_sound;
    public uint level_icon;
    public int affix;
    public int add_on_id;
    public int next_level_tid;
    public int is_piece;

    /// <summary>
    /// Reads 14 four-byte values, 56 bytes; level_icon is the only unsigned one and is read tenth.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.slot_max_quality = br.ReadInt32();
        this.level = br.ReadInt32();
        this.max_level = br.ReadInt32();
        this.upgrade_id = br.ReadInt32();
        this.limit_level = br.ReadInt32();
        this.load_money = br.ReadInt32();
        this.unload_money = br.ReadInt32();
        this.item_pick_sound = br.ReadInt32();
        this.item_drop_sound = br.ReadInt32();
        this.level_icon = br.ReadUInt32();
        this.affix = br.ReadInt32();
        this.add_on_id = br.ReadInt32();
        this.next_level_tid = br.ReadInt32();
        this.is_piece = br.ReadInt32();
    }
}
public class MOUNT_EQUIP_UPGRADE_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// 200 Int32 entries, 800 bytes; entry i comes from byte offset 4*i of the record.
    /// </summary>
    public int[] need_exp = new int[200];

    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<need_exp.Length;i++)
        {
            this.need_exp[i] = br.ReadInt32();
        }
    }
}

//通用材料ESSENCE
public class COMMON_MATERIAL_ESSENCE : DATA_ESSENCE
{


    /// <summary>
    /// Reads nothing, so the reader's position is left where it was.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        
    }
}



public class SKILL_RUNE_CONFIG : DATA_CONFIG
{
    public class Skills
    {
        public class RuneSkill
        {
            public int[] skill_id = new int[6];
            public void load_data(BinaryReader br)
            {
                for(int i=0;i<skill_id.Length;i++)
                {
                    skill_id[i] = br.ReadInt32();
                }
            }
        }
        public RuneSkill[] runeSkill = new RuneSkill[4];

        /// <summary>
        /// Named Load_data with a capital L, unlike the other loaders, and calls must use that
        /// exact casing; it allocates four new RuneSkill objects and lets each read its six Int32
        /// ids, 96 bytes per Skills entry.
        /// </summary>
        public void Load_data(BinaryReader br)
        {
            for(int i=0;i<runeSkill.Length;i++)
            {
                runeSkill[i] = new RuneSkill();
                runeSkill[i].load_data(br);
            }
        }
    }
    public uint profession;
    public uint branch;
    public int normal_attack1;
    public int normal_attack2;
    public int normal_attack3;
    public Skills[] skills = new Skills[4];

    /// <summary>
    /// Reads 5 header values (20 bytes) then 4 Skills entries of 96 bytes, 404 bytes in all. The
    /// nesting is flattened in order: the Int32 index of skills[s].runeSkill[r].skill_id[k] is 5 +
    /// 24*s + 6*r + k, so skills[1].runeSkill[2].skill_id[3] is value 44, at byte 176.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.profession = br.ReadUInt32();
        this.branch = br.ReadUInt32();
        this.normal_attack1 = br.ReadInt32();
        this.normal_attack2 = br.ReadInt32();
        this.normal_attack3 = br.ReadInt32();
        for(int i=0;i<skills.Length;i++)
        {
            skills[i] = new Skills();
            skills[i].Load_data(br);
        }
    }
}

public class ENHANCE_LEVEL_LIMIT_CONFIG : DATA_CONFIG
{
    public uint[] level_limit = new uint[200];

    /// <summary>
    /// 200 UInt32 entries, 800 bytes.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<this.level_limit.Length;i++)
        {
            this.level_limit[i] = br.ReadUInt32();
        }
    }
}


public class SERVANT_COMMNON_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// Value type, so the five star_conf entries are filled in place without allocation.
    /// </summary>
    public struct STAR_PROPERTY
    {
        public float coefficient;
        public int cost_stone_num;
        public int payback_stone_num;
    }
    public STAR_PROPERTY[] star_conf = new STAR_PROPERTY[5];
    public int[] summon_pos_unlock_level = new int[5];
    public int[] summon_pos_unlock_price = new int[5];
    public uint servant_exp_stone_id1;
    public uint servant_exp_stone_id2;
    public uint servant_exp_stone_id3;
    public int[] skill_level_point_req = new int[3];
    public float exp_scale;
    public float[] skill_star_scale = new float[5];
    /// <summary>
    /// Layout: 5 star rows of 12 bytes (60), 5 unlock levels (20), 5 unlock prices (20), three
    /// stone ids (12), three skill point requirements (12), exp_scale (4) and five star scales
    /// (20), 148 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<this.star_conf.Length;i++)
        {
            this.star_conf[i].coefficient = br.ReadSingle();
            this.star_conf[i].cost_stone_num= br.ReadInt32();
            this.star_conf[i].payback_stone_num = br.ReadInt32();
           
           
        }
        for (int i = 0; i < this.summon_pos_unlock_price.Length; i++)
        {
            this.summon_pos_unlock_level[i] = br.ReadInt32();
        }
        for (int i = 0; i < this.summon_pos_unlock_price.Length; i++)
        {
            this.summon_pos_unlock_price[i] = br.ReadInt32();
        }
        this.servant_exp_stone_id1 = br.ReadUInt32();
        this.servant_exp_stone_id2 = br.ReadUInt32();
        this.servant_exp_stone_id3 = br.ReadUInt32();
        
        for (int i = 0; i < this.skill_level_point_req.Length; i++)
        {
            this.skill_level_point_req[i] = br.ReadInt32();
        }
        this.exp_scale = br.ReadSingle();
        for (int i = 0; i < this.skill_star_scale.Length; i++)
        {
            this.skill_star_scale[i] = br.ReadSingle();
        }
    }
}

public class SERVANT_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// Class type: load_data allocates each of the four entries before reading its 12 bytes.
    /// </summary>
    public class SERVANT_SKILL
    {
        public uint skill_id;
        public int active_req_level;
        public int init_point;
    }
    public int quality;
    public uint icon_path;
    public uint model_path;
    public int req_level;
    public uint stone_id;
    public int init_star;
    public int base_power;
    public int init_attack;
    public float attack_grow;
    public int init_hp;
    public float hp_grow;
    public int init_defense;
    public float defense_grow;
    public SERVANT_SKILL[] skills = new SERVANT_SKILL[4];
    public float model_scale;
    public int refine_tool_id;
    public int refine_tool_num;
    /// <summary>
    /// Reads 13 header values (52 bytes), 4 skill rows (48) and three trailing values (12), 112
    /// bytes in all; the three growth fields and model_scale are Single, the rest Int32 or UInt32.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.quality = br.ReadInt32();
        this.icon_path = br.ReadUInt32();
        this.model_path = br.ReadUInt32();
        this.req_level= br.ReadInt32();
        this.stone_id= br.ReadUInt32();
        this.init_star= br.ReadInt32();
        this.base_power= br.ReadInt32();
        this.init_attack= br.ReadInt32();
        this.attack_grow= br.ReadSingle();
        this.init_hp= br.ReadInt32();
        this.hp_grow= br.ReadSingle();
        this.init_defense= br.ReadInt32();
        this.defense_grow=br.ReadSingle();
        for(int i=0;i<this.skills.Length;i++)
        {
            this.skills[i] = new SERVANT_SKILL();
            this.skills[i].skill_id = br.ReadUInt32();
            this.skills[i].active_req_level = br.ReadInt32();
            this.skills[i].init_point = br.ReadInt32();
        }
        this.model_scale = br.ReadSingle();
        this.refine_tool_id = br.ReadInt32();
        this.refine_tool_num = br.ReadInt32();
    }
}

public class SERVANT_LEVELEXP_CONFIG: DATA_CONFIG
{
    /// <summary>
    /// Each entry is an 8-byte Int64, so the 200 entries take 1600 bytes, twice the size of the
    /// Int32 table of MOUNT_EQUIP_UPGRADE_CONFIG.
    /// </summary>
    public long[] need_exp = new long[200];

    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<this.need_exp.Length;i++)
        {
            this.need_exp[i] = br.ReadInt64();
        }
    }
}


public class SERVANT_SHAPE_CONFIG :DATA_CONFIG
{
    public enum FOLLOW_TYPE
    {
        SURROUND =0, //环绕
        TRAILING,    //尾随
        FLOAT,       //漂浮
    }

    public struct SERVANT_REQ
    {
        public uint req_unlock_servant_id;
        public int req_servant_level;
        public int req_servant_star;
    }
    public uint model_path;
    public FOLLOW_TYPE follow_type;
    public uint luck_skill_id;
    public uint passive_luck_skill_id;
    public uint luck_name_id;
    public SERVANT_REQ[] servant_requires = new SERVANT_REQ[5];
    public float model_ui_scale;
    public float model_ui_offset_y;

    /// <summary>
    /// Reads 5 header values (20 bytes), 5 requirement rows of 12 bytes (60) and two floats (8), 88
    /// bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.model_path=br.ReadUInt32();
        // The cast checks nothing: a stored 5 is kept as (FOLLOW_TYPE)5 and equals none of
        // SURROUND, TRAILING or FLOAT.
        this.follow_type = (FOLLOW_TYPE)br.ReadInt32();
        this.luck_skill_id= br.ReadUInt32();
        this.passive_luck_skill_id= br.ReadUInt32();
        this.luck_name_id= br.ReadUInt32();
       
        for (int i=0;i<this.servant_requires.Length;i++)
        {
            this.servant_requires[i].req_unlock_servant_id = br.ReadUInt32();
            this.servant_requires[i].req_servant_level = br.ReadInt32();
            this.servant_requires[i].req_servant_star = br.ReadInt32();
        }
        this.model_ui_scale = br.ReadSingle();
        this.model_ui_offset_y = br.ReadSingle();
    }
}

public class SERVANT_STONE_ESSENCE : DATA_ESSENCE
{
    public uint level_icon;

    public override void load_data(BinaryReader br)
    {
        this.level_icon = br.ReadUInt32();
    }
}

public class EQUIP_MATERIAL_ESSENCE : DATA_ESSENCE
{
    public uint level_icon;
    public override void load_data(BinaryReader br)
    {
        this.level_icon = br.ReadUInt32();
    }
}

public class MINION_MATERIAL_ESSENCE : DATA_ESSENCE
{
    public int material_param;

    public override void load_data(BinaryReader br)
    {
        this.material_param = br.ReadInt32();
    }
}

public class LEVEL_VITAL_MAX_CONFIG : DATA_CONFIG
{
    public int[] max_vital = new int[200];

    /// <summary>
    /// 200 Int32 entries, 800 bytes.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<this.max_vital.Length;i++)
        {
            this.max_vital[i] = br.ReadInt32();
        }
    }
}

public class EQUIPMENT_COMPOSE_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// Each row is four Int32 values in field order, 16 bytes.
    /// </summary>
    public struct REQUIRE_ITEM
    {
        public int item_id;
        public int item_count;
        public int alternative_item_id;
        public int alternative_item_count;
    }
    public int is_bind;
    public REQUIRE_ITEM[] require_items = new REQUIRE_ITEM[5];

    /// <summary>
    /// Reads is_bind then five rows, 84 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.is_bind = br.ReadInt32();

        for(int i=0;i<this.require_items.Length;i++)
        {
            this.require_items[i].item_id = br.ReadInt32();
            this.require_items[i].item_count = br.ReadInt32();
            this.require_items[i].alternative_item_id = br.ReadInt32();
            this.require_items[i].alternative_item_count = br.ReadInt32();
        }
    }
}

public class EQUIPMENT_DECOMPOSE_CONFIG : DATA_CONFIG
{
    public struct OUTPUT_ITEM
    {
        public int item_id;
        public int item_count_min;
        public int item_count_max;
    }
    public int is_bind;
    public OUTPUT_ITEM[] output_items = new OUTPUT_ITEM[5];

    /// <summary>
    /// Reads is_bind then five rows of id, minimum count and maximum count, 64 bytes in all.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.is_bind = br.ReadInt32();
        for(int i=0;i<this.output_items.Length;i++)
        {
            this.output_items[i].item_id = br.ReadInt32();
            this.output_items[i].item_count_min = br.ReadInt32();
            this.output_items[i].item_count_max = br.ReadInt32();
        }
    }
}

public class MIDAS_CONFIG : DATA_CONFIG
{
    public struct MidasMultiple
    {
        public int multiple;
        public float ratio;
    }
    public int[] midas_cost_cash = new int[50];
    public long[] midas_get_money = new long[50];
    public float[] midas_ration = new float[50];
    public float goldfactor;
    /// <summary>
    /// Four struct rows of an Int32 multiple and a float ratio, 8 bytes each.
    /// </summary>
    public MidasMultiple[] midasmulti = new MidasMultiple[4];

    /// <summary>
    /// Reads the three 50-entry tables one column after another: all 50 costs, then all 50 Int64
    /// money values, then all 50 ratios, then goldfactor and four multiple rows, 836 bytes in all.
    /// The loop bounds are literals, so they must match the array sizes; a larger bound throws
    /// IndexOutOfRangeException.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        for(int i=0;i<50;i++)
        {
            this.midas_cost_cash[i] = br.ReadInt32();
        }
        for(int i=0;i<50;i++)
        {
            this.midas_get_money[i] = br.ReadInt64();
        }
        for(int i=0;i<50;i++)
        {
            this.midas_ration[i] = br.ReadSingle();
        }
        this.goldfactor = br.ReadSingle();
        for(int i=0;i<4;i++)
        {
            this.midasmulti[i].multiple= br.ReadInt32();
            this.midasmulti[i].ratio = br.ReadSingle();
        }
    }

}
public class RESURRECT_TIME_CONFIG : DATA_CONFIG
{
    public struct ResurrectData
    {
        public uint resurrect_cash_price;
        public uint resurrect_item_tid;
        public uint resurrect_item_num;
        public uint resurrect_heart_num;
        public int resurrect_wait_time;
        public float resurrect_hp_recover;
    }
    public int dead_count_reduce_time;
    public float resurrect_free_hp_recover;
    public int resurrect_heart_reduce_time;
    public ResurrectData[] ResurrectList = new ResurrectData[10]; 
    /// <summary>
    /// Reads three header values (12 bytes) then ten rows of 24 bytes, 252 bytes in all; the
    /// literal 10 matches the length of ResurrectList.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        this.dead_count_reduce_time = br.ReadInt32();
        this.resurrect_free_hp_recover = br.ReadSingle();
        this.resurrect_heart_reduce_time = br.ReadInt32();
        for(int i=0;i<10;i++)
        {
            this.ResurrectList[i].resurrect_cash_price = br.ReadUInt32();
            this.ResurrectList[i].resurrect_item_tid = br.ReadUInt32();
            this.ResurrectList[i].resurrect_item_num = br.ReadUInt32();
            this.ResurrectList[i].resurrect_heart_num = br.ReadUInt32();
            this.ResurrectList[i].resurrect_wait_time = br.ReadInt32();
            this.ResurrectList[i].resurrect_hp_recover = br.ReadSingle();
        }
    }
}

public class PVPLADDER_CONFIG:DATA_CONFIG
{
    public struct PVPLadderData
    {
        public int rank_limit;
        public int daily_award_cash;
        public int daily_award_token;
        public float rise_award_cash_rate;
        public int shadow_id;
        public int prof;
        public int level;
        public int fight_value;
        public int gender;
    }
    /// <summary>
    /// Thirty rows; GetNewHighRankAward treats the last row's rank_limit as the highest bracket
    /// limit, so it bounds every award.
    /// </summary>
    public PVPLadderData[]  dataArray= new PVPLadderData[30];
    /// <summary>
    /// Reads 30 rows of nine 4-byte values (36 bytes each), 1080 bytes in all; only
    /// rise_award_cash_rate is a float.
    /// </summary>
    public override void load_data(BinaryReader br)
    {
        for(int i = 0; i < dataArray.Length; i++)
        {
            this.dataArray[i].rank_limit = br.ReadInt32();
            this.dataArray[i].daily_award_cash = br.ReadInt32();
            this.dataArray[i].daily_award_token = br.ReadInt32();
            this.dataArray[i].rise_award_cash_rate = br.ReadSingle();
            this.dataArray[i].shadow_id = br.ReadInt32();
            this.dataArray[i].prof = br.ReadInt32();
            this.dataArray[i].level = br.ReadInt32();
            this.dataArray[i].fight_value = br.ReadInt32();
            this.dataArray[i].gender = br.ReadInt32();
        }
    }

    /// <summary>
    /// Row i is treated as the rank bracket (rank_limit[i-1], rank_limit[i]], with row 0 starting
    /// above 0, which only partitions ranks when the limits rise with the index. The result prices
    /// each rank from newHighRank to highRank - 1 once, at the rise_award_cash_rate of the bracket
    /// holding it, and truncates the sum to int.
    /// </summary>
    public int GetNewHighRankAward(int highRank, int newHighRank)
    {
        // A rank that did not improve (the new rank number is not lower) earns nothing.
        if (highRank <= newHighRank || dataArray == null)
            return 0;
            
        float cash = 0.0f;
        int arrayLength = dataArray.Length;
        // A new rank beyond the last bracket limit earns nothing.
        if (dataArray[arrayLength - 1].rank_limit < newHighRank)
            return 0;

        for(int i= arrayLength - 1;i >=0;i--)
        {
            int preRank =  i == 0 ? 0 : dataArray[i - 1].rank_limit;
            int curRank =  dataArray[i].rank_limit;
            // Finds the bracket holding the old rank, searching from the last row down; an old
            // rank past the last limit matches at the last row at once, and the ranks above the
            // last limit then add nothing.
            if ((highRank > preRank && highRank <= curRank) || highRank > dataArray[arrayLength - 1].rank_limit)
            {
                // Walks from the old rank's bracket toward row 0, adding one bracket's share per
                // step. Example with first limits 10, 50, 100 (later limits higher), rates 0.5,
                // 0.2, 0.1, highRank 60 and newHighRank 5: row 2 adds (60-50-1)*0.1 = 0.9 for
                // ranks 51..59, row 1 adds (50-10)*0.2 = 8 for ranks 11..50, and row 0 adds
                // (10-5+1)*0.5 = 3 for ranks 5..10, a total of 11.9.
                for (int j = i;j >= 0;j--)
                {
                    int jPreRank =  j == 0 ? 0 : dataArray[j - 1].rank_limit;
                    int jCurRank = dataArray[j].rank_limit;
                    // The new rank's bracket ends the walk: if the old rank is in the same
                    // bracket, only the gap between the two ranks is counted, otherwise the ranks
                    // from the new rank up to the bracket limit.
                    if (newHighRank > jPreRank && newHighRank <= jCurRank)
                    {
                        if (highRank > jPreRank && highRank <= jCurRank)
                        {
                            float appendRate = (highRank - newHighRank) * dataArray[j].rise_award_cash_rate;
                            // Only positive shares are added, so a zero or negative rate adds
                            // nothing.
                            cash = appendRate > 0.0f ? (cash + appendRate) : cash;
                        }
                        else
                        {
                            float appendRate = (jCurRank - newHighRank + 1) * dataArray[j].rise_award_cash_rate;
                            cash = appendRate > 0.0f ? (cash + appendRate) : cash;
                        }

                        break;
                    }
                    
                    // A bracket passed through: the old rank's own bracket adds the ranks above
                    // its lower limit and below the old rank, and any bracket crossed fully adds
                    // its whole width.
                    if (highRank > jPreRank && highRank <= jCurRank)
                    {
                        float appendRate = (highRank - jPreRank - 1) * dataArray[j].rise_award_cash_rate;
                        cash = appendRate > 0.0f ? (cash + appendRate) : cash;
                    }
                    else
                    {
                        float appendRate = (jCurRank - jPreRank) * dataArray[j].rise_award_cash_rate;
                        cash = appendRate > 0.0f ? (cash + appendRate) : cash;
                    }
                }

                // Stops the outer search once the old rank's bracket has been processed.
                break;
            }

        }
        
        // Any positive award below 1 is raised to 1, so 0.9 becomes 1; otherwise the cast at the
        // return truncates, so 11.9 becomes 11.
        if (cash > 0.0f && cash < 1.0f)
            cash = 1.0f;

        return (int)cash;
    }

    /// <summary>
    /// Returns the first row whose rank_limit is at least lv, or -1 when lv is above every limit.
    /// With first limits 10, 50, 100: lv 10 gives 0, lv 11 gives 1, and lv 0 or below also gives 0.
    /// </summary>
    public int GetCurIndex(int lv)
    {
        for(int i =0;i< dataArray.Length;i++)
        {
            if (lv <= dataArray[i].rank_limit)
            {
                return i;
            }
        }

        return -1;
    }
}
