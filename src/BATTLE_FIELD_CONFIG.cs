/*
 * Holds one battlefield scoring and reward record and fills it from a binary reader. load_data
 * reads every field as little-endian values in one fixed sequence, walking each fixed-size array
 * of nested structs in order, so the stream must hold exactly 240 bytes in that same order. The
 * array lengths set in the field initializers decide how many entries are read, so changing one
 * shifts every later field.
 */
using System.IO;


public class BATTLE_FIELD_CONFIG : DATA_CONFIG
{
 	/// <summary>
 	/// Each monster entry takes 16 bytes: an Int32 id, a Single coefficient and two Int32 scores,
 	/// read in declaration order.
 	/// </summary>
 	public struct monster_info
 	{
 		public int  monster_tid;
 		public float  damage_monster_coef;
 		public int  kill_monster_score;
 		public int  kill_monster_faction_score;
 	};
 	public struct mine_info
 	{
 		public int  mine_tid;
 		public int  gather_mine_score;
 		public int  gather_mine_faction_score;
 	};

 	public struct award_info
 	{
 		public int threshold;
 		public int award_item_num;
 	};

 	public struct batch_info
 	{
 		public int level;
 		public float coef;
 	}

 	//玩法地图映射表中的副本id
 	public int  instance_id;
 	//战胜对手的个人积分
 	public int  win_score;
 	//杀死敌方的个人积分
 	public int  killer_score;
 	//杀死敌方的阵营积分
 	public int  killer_faction_score;
 	//协助杀死敌方的个人积分
 	public int  assist_score;
 	//协助杀死敌方的阵营积分
 	public int  assist_faction_score;
 	//打怪的信息
 	public monster_info[] monster_infos = new monster_info[4];
 	//采集任务物品的信息
 	public mine_info[] mine_infos = new mine_info[4];

 	//基础经验
 	public long base_exp;
 	//基础的经验固定项的信息
 	public int  exp_fix_config;
 	//胜利方额外加成的信息
 	public float  win_exp_coef;
 	//失败方的系数
 	public float  lose_exp_coef;
 	//胜利方额外加成的信息
 	public float  win_item_coef;
 	//失败方加成的系数
 	public float  lose_item_coef;
 	//根据个人积分额外获得的奖励物品
 	public int  award_item_tid;
 	//奖励的信息
 	public award_info[] award_infos = new award_info[5];

 	//阵营的奖励系数
 	public batch_info[] batch_infos = new batch_info[4];
	
	public BATTLE_FIELD_CONFIG()
	{
	}
	/// <summary>
	/// Struct array elements are assigned in place through their indexes, so no per-element
	/// allocation is needed. A short stream makes BinaryReader throw EndOfStreamException, and any
	/// fields read before that point stay overwritten.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		instance_id		=	br.ReadInt32();
		win_score		=	br.ReadInt32();
		killer_score	=	br.ReadInt32();
		killer_faction_score	=	br.ReadInt32();
		assist_score	=	br.ReadInt32();
		assist_faction_score	=	br.ReadInt32();
		for (int i = 0; i < monster_infos.Length; i++) {
			monster_infos[i].monster_tid = br.ReadInt32();
			monster_infos[i].damage_monster_coef = br.ReadSingle();
			monster_infos[i].kill_monster_score = br.ReadInt32();
			monster_infos[i].kill_monster_faction_score = br.ReadInt32();
		}
		for (int i = 0; i < mine_infos.Length; i++) {
			mine_infos[i].mine_tid = br.ReadInt32();
			mine_infos[i].gather_mine_score = br.ReadInt32();
			mine_infos[i].gather_mine_faction_score = br.ReadInt32();
		}
		// base_exp is the only 64-bit value and takes 8 bytes, while its neighbours take 4.
		base_exp		=	br.ReadInt64();
		exp_fix_config		=	br.ReadInt32();
		win_exp_coef		=	br.ReadSingle();
		lose_exp_coef		=	br.ReadSingle();
		win_item_coef		=	br.ReadSingle();
		lose_item_coef		=	br.ReadSingle();
		award_item_tid	=	br.ReadInt32();
		for (int i = 0; i < award_infos.Length; i++) {
			award_infos[i].threshold = br.ReadInt32();
			award_infos[i].award_item_num = br.ReadInt32();
		}
		for (int i = 0; i < batch_infos.Length; i++) {
			batch_infos[i].level = br.ReadInt32();
			batch_infos[i].coef = br.ReadSingle();
		}
	}
}
