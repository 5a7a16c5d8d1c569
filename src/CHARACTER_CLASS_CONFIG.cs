/*
 * Holds the combat, growth, QTE, shadow-summon and skill tables of one character class and fills
 * them from a binary reader. load_data reads the stream in its own order, which differs from the
 * field declaration order in places, so the reader code, not the field list, defines the layout.
 * Nested class arrays get a fresh instance per element on every load, while struct arrays are
 * overwritten in place. Every array is read to its full initializer length, whatever count fields
 * are read alongside it.
 */
using System.IO;


public class CHARACTER_CLASS_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// One block per entry of lvl_prop_data, 348 bytes each in the stream: one Int32, twelve
	/// Singles, two 15-Single arrays and one Int32, then the same pattern again for the lvlup_
	/// values.
	/// </summary>
	public class PROF_LVL_PROP {
		public int level_required;
		public float hp;
		public float mp;
		public float xp;
		public float min_att;
		public float max_att;
		public float defence;
		public float hit;
		public float evade;
		public float crit_rate;
		public float crit_damage;
		public float anti_crit_rate;
		public float anti_crit_damage;
		public float[] prop_master = new float[15];
		public float[] prop_resist = new float[15];
		public int initial_combat;

		public float lvlup_hp;
		public float lvlup_mp;
		public float lvlup_xp;
		public float lvlup_min_att;
		public float lvlup_max_att;
		public float lvlup_defence;
		public float lvlup_hit;
		public float lvlup_evade;
		public float lvlup_crit_rate;
		public float lvlup_crit_damage;
		public float lvlup_anti_crit_rate;
		public float lvlup_anti_crit_damage;
		public float[] lvlup_prop_master = new float[15];
		public float[] lvlup_prop_resist = new float[15];
		public int lvlup_combat;
	};

	public struct QTE_BTN
	{
		public float posX;
		public float posY;
		public int show_duration_mill;
		public int show_delay_mill;
	}
	/// <summary>
	/// Each stage takes 104 bytes. Its six 16-byte buttons come first in the stream, then
	/// trigger_skill_id and valuePerLevel, the reverse of the declaration order here.
	/// </summary>
	public class QTE_STAGE
	{
		public int trigger_skill_id;
		public int valuePerLevel;
		public QTE_BTN[] btns = new QTE_BTN[6];
	};

	public struct SHADOW_ATK
	{
		public int skill_id;
		public int skill_level;
		public float prob;
	}

	public class PASSIVE_SKILL
	{
		public int skill_id;
		public int premise_skill_id;
		public int premise_skill_level;
		public int related_skill_id;
		public int related_skill_enhance_lvl;
	}

	public class INNATE_PASSIVE_SKILL
	{
		public int skillid;
	}

	public class BLOOD_SKILL
	{
		public int skill_id;
		public int premise_skill_id;
		public int premise_skill_level;
	}


	public uint character_class_id;
	public int attack_skill_id;
	public int attack_range;
	public uint unarmed_normal_attack_skill_id;
	public int permit_second_prof;
	//升级属性
	public PROF_LVL_PROP[] lvl_prop_data	= new PROF_LVL_PROP[6];
	//穿透值
	public float pierce_att;
	//直接伤害值
	public float direct_att;
	//额外伤害系数
	public float damage_rate;
	//伤害减免
	public float phy_dmg_anti;
	public float magic_dmg_anti;
	public int[] hp_gen	= new int[2];
	public int[] mp_gen	= new int[2];
	public int[] xp_gen	= new int[2];
	public int cure_fix;
	public float cure_rate;
	public float smash;
	public float parry;
	public float shell;
	public float penetration;

	//qte
	public int qte_enter_skill_id;
	public int qte_stage_num;
	public QTE_STAGE[] qte_stage	= new QTE_STAGE[6];

	//召唤属性.召唤技能ID和召唤技能等级约束影子召唤物，召唤物的概率
	public SHADOW_ATK[] shadow_monster_attack_skill	= new SHADOW_ATK[2];

	public uint default_skin_id;

	//被动技能列表
	public PASSIVE_SKILL[] passive_skill	= new PASSIVE_SKILL[10];
	//先天属性列表
	public INNATE_PASSIVE_SKILL[] innate_passive_skill	= new INNATE_PASSIVE_SKILL[5];

	//血脉技能相关属性
	public int blood_skill_stage_num;
	public int blood_skill_rune_num;
	public BLOOD_SKILL[] blood_skill	= new BLOOD_SKILL[20];
	
	public CHARACTER_CLASS_CONFIG()
	{
	}
	/// <summary>
	/// Reads one class record from the reader's current position. Reordering any statement below
	/// changes the expected file layout.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		character_class_id		=	br.ReadUInt32();
		attack_skill_id		=	br.ReadInt32();
		attack_range		=	br.ReadInt32();
		unarmed_normal_attack_skill_id		=	br.ReadUInt32();
		permit_second_prof		=	br.ReadInt32();

		for (int i = 0; i < lvl_prop_data.Length; i++) {
			// Array slots of a class type start as null, so each element is allocated before its
			// fields are assigned. Without this, the first assignment would throw
			// NullReferenceException.
			lvl_prop_data[i] = new PROF_LVL_PROP();
			lvl_prop_data[i].level_required	=	br.ReadInt32();
			lvl_prop_data[i].hp	=	br.ReadSingle();
			lvl_prop_data[i].mp	=	br.ReadSingle();
			lvl_prop_data[i].xp	=	br.ReadSingle();
			lvl_prop_data[i].min_att	=	br.ReadSingle();
			lvl_prop_data[i].max_att	=	br.ReadSingle();
			lvl_prop_data[i].defence	=	br.ReadSingle();
			lvl_prop_data[i].hit	=	br.ReadSingle();
			lvl_prop_data[i].evade	=	br.ReadSingle();
			lvl_prop_data[i].crit_rate	=	br.ReadSingle();
			lvl_prop_data[i].crit_damage	=	br.ReadSingle();
			lvl_prop_data[i].anti_crit_rate	=	br.ReadSingle();
			lvl_prop_data[i].anti_crit_damage	=	br.ReadSingle();
			// The inner loops use the per-instance array lengths, so resizing prop_master or any
			// other 15-entry array changes the size of every level block.
			for(int j = 0; j < lvl_prop_data[i].prop_master.Length; j++)
			{
				lvl_prop_data[i].prop_master[j]	=	br.ReadSingle();
			}
			for(int j = 0; j < lvl_prop_data[i].prop_resist.Length; j++)
			{
				lvl_prop_data[i].prop_resist[j]	=	br.ReadSingle();
			}
			lvl_prop_data[i].initial_combat	=	br.ReadInt32();
			lvl_prop_data[i].lvlup_hp	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_mp	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_xp	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_min_att	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_max_att	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_defence	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_hit	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_evade	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_crit_rate	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_crit_damage	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_anti_crit_rate	=	br.ReadSingle();
			lvl_prop_data[i].lvlup_anti_crit_damage	=	br.ReadSingle();
			for(int j = 0; j < lvl_prop_data[i].lvlup_prop_master.Length; j++)
			{
				lvl_prop_data[i].lvlup_prop_master[j]	=	br.ReadSingle();
			}
			for(int j = 0; j < lvl_prop_data[i].lvlup_prop_resist.Length; j++)
			{
				lvl_prop_data[i].lvlup_prop_resist[j]	=	br.ReadSingle();
			}
			lvl_prop_data[i].lvlup_combat	=	br.ReadInt32();
		}

		pierce_att	=	br.ReadSingle();
		direct_att	=	br.ReadSingle();
		damage_rate	=	br.ReadSingle();
		phy_dmg_anti	=	br.ReadSingle();
		magic_dmg_anti	=	br.ReadSingle();
		// cure_fix and cure_rate are read before the three regen arrays, although they are
		// declared after them. Each regen array adds two Int32 values, 24 bytes in all.
		cure_fix	=	br.ReadInt32();
		cure_rate	=	br.ReadSingle();
		for(int i = 0; i < hp_gen.Length; i++)
		{
			hp_gen[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < mp_gen.Length; i++)
		{
			mp_gen[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < xp_gen.Length; i++)
		{
			xp_gen[i]		=	br.ReadInt32();
		}
		smash	=	br.ReadSingle();
		parry	=	br.ReadSingle();
		shell	=	br.ReadSingle();
		penetration		=	br.ReadSingle();
		qte_enter_skill_id		=	br.ReadInt32();
		// qte_stage_num is stored but does not limit the loop below, which reads all six stages.
		qte_stage_num		=	br.ReadInt32();
		for (int i = 0; i < qte_stage.Length; i++) {
			qte_stage[i] = new QTE_STAGE();
			for (int j = 0; j < qte_stage[i].btns.Length; j++) {
				// btns holds structs, so writing through the indexed element updates the array
				// slot directly. Copying the element to a local first would change only the copy.
				qte_stage[i].btns[j].posX	=	br.ReadSingle();
				qte_stage[i].btns[j].posY	=	br.ReadSingle();
				qte_stage[i].btns[j].show_duration_mill		=	br.ReadInt32();
				qte_stage[i].btns[j].show_delay_mill		=	br.ReadInt32();
			}
			qte_stage[i].trigger_skill_id		=	br.ReadInt32();
			qte_stage[i].valuePerLevel		=	br.ReadInt32();
		}
		// Two shadow entries of 12 bytes each: two Int32 values and a Single probability.
		for (int i = 0; i < shadow_monster_attack_skill.Length; i++) {
			shadow_monster_attack_skill[i].skill_id	=	br.ReadInt32();
			shadow_monster_attack_skill[i].skill_level	=	br.ReadInt32();
			shadow_monster_attack_skill[i].prob	=	br.ReadSingle();
		}
		default_skin_id	=	br.ReadUInt32();
		// Ten passive entries of five Int32 values each, 200 bytes, each allocated fresh on every
		// load.
		for (int i = 0; i < passive_skill.Length; i++) {
			passive_skill[i] = new PASSIVE_SKILL();
			passive_skill[i].skill_id	=	br.ReadInt32();
			passive_skill[i].premise_skill_id	=	br.ReadInt32();
			passive_skill[i].premise_skill_level		=	br.ReadInt32();
			passive_skill[i].related_skill_id		=	br.ReadInt32();
			passive_skill[i].related_skill_enhance_lvl		=	br.ReadInt32();
		}
		for (int i = 0; i < innate_passive_skill.Length; i++) {
			innate_passive_skill[i] = new INNATE_PASSIVE_SKILL();
			innate_passive_skill[i].skillid	=	br.ReadInt32();
		}
		// Like qte_stage_num, the stage and rune counts are read as plain values. The loop below
		// still reads all twenty 12-byte blood skill entries.
		blood_skill_stage_num		=	br.ReadInt32();
		blood_skill_rune_num		=	br.ReadInt32();
		for (int i = 0; i < blood_skill.Length; i++) {
			blood_skill[i] = new BLOOD_SKILL();
			blood_skill[i].skill_id	=	br.ReadInt32();
			blood_skill[i].premise_skill_id	=	br.ReadInt32();
			blood_skill[i].premise_skill_level	=	br.ReadInt32();
		}
	}
}
