/*
 * Holds one item-exchange entry with its requirements, costs and league unlock conditions, and
 * reads it from a binary reader as 152 bytes in declaration order. Every scalar is a 4-byte value;
 * only the six cost items form an array.
 */
using System.IO;


public class ITEM_EXCHANGE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Each cost item is an 8-byte pair of a UInt32 id and an Int32 count, and the struct array is
	/// filled in place.
	/// </summary>
	public struct COST_ITEM {
		public uint id;
		public int count;
	}

	//兑换物品ID
	public uint item_id;
	//兑换物品数目
	public int item_count;
	//是否绑定物品
	public uint is_bind;
	//是否是限制兑换
	public uint is_limited;
	//重置频率
	public int reset_type;
	//描述文本表id
	public uint description;
	//再次确认
	public bool confirm_again;

	//最低玩家等级
	public int require_player_level_min;
	//最高玩家等级
	public int require_player_level_max;
	//职业要求
	public uint prof_mask;
	//战斗力要求
	public int require_fight_power;
	//兑换等级要求
	public uint require_exchanged;
	//任务要求
	public uint require_task;
	//任务排斥
	public uint mutex_task;
	//声望要求
	public uint require_repu;
	//声望数值要求
	public int require_repu_value;

	//消耗物品
	public ITEM_EXCHANGE_CONFIG.COST_ITEM[] cost_items = new ITEM_EXCHANGE_CONFIG.COST_ITEM[6];
	//消耗金币
	public int      cost_money;
	//消耗绑定元宝
	public int      cost_cash;
	//消耗声望
	public uint     cost_repu;
	//声望数值
	public int      cost_repu_value;
	//消耗历练点数
	public int      cost_store_exp;

	//解锁要求的联盟商店等级
	public int      unlock_need_league_lvl;
	//解锁要求的联盟贡献度id
	public uint     unlock_need_league_repu_id;
	//解锁要求的联盟贡献度数值
	public int      unlock_need_league_repu_val;
	//商店中可兑换此物品的最大数量
	public int      unlock_need_league_limit;
	//兑换物品表的行id
	public uint pack_exchange;
	
	public ITEM_EXCHANGE_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		item_id		=	br.ReadUInt32();
		item_count		=	br.ReadInt32();
		is_bind		=	br.ReadUInt32();
		is_limited		=	br.ReadUInt32();
		reset_type	=	br.ReadInt32();
		description	=	br.ReadUInt32();
		// The flag is stored as a UInt32 and compared with 1, so only the exact value 1 gives
		// true; 0, 2 or any other value gives false.
		confirm_again	=	br.ReadUInt32()==1;
		require_player_level_min	=	br.ReadInt32();
		require_player_level_max	=	br.ReadInt32();
		// The mask is kept as a raw UInt32, and no bits are decoded here.
		prof_mask	=	br.ReadUInt32();
		require_fight_power	=	br.ReadInt32();
		require_exchanged	=	br.ReadUInt32();
		require_task =	br.ReadUInt32();
		mutex_task	=	br.ReadUInt32();
		require_repu	=	br.ReadUInt32();
		require_repu_value	=	br.ReadInt32();
		// All six cost slots are read whatever their contents, so the loop consumes 48 bytes
		// before the money costs.
		for (int i = 0; i < cost_items.Length; i++)
		{
			cost_items[i].id = br.ReadUInt32();
			cost_items[i].count = br.ReadInt32();
		}
		cost_money	=	br.ReadInt32();
		cost_cash	=	br.ReadInt32();
		cost_repu	=	br.ReadUInt32();
		cost_repu_value	=	br.ReadInt32();
		cost_store_exp =	br.ReadInt32();
		unlock_need_league_lvl	=	br.ReadInt32();
		unlock_need_league_repu_id	=	br.ReadUInt32();
		unlock_need_league_repu_val	=	br.ReadInt32();
		unlock_need_league_limit	=	br.ReadInt32();
		pack_exchange =	br.ReadUInt32();
	}
}
