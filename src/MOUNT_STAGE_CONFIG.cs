/*
 * Holds the per-stage attribute growth, star-up cost and break-through rules of a mount, and reads
 * them from a binary reader, 280 bytes in all. load_data reads speed and the three star-up cost
 * fields before the attribute array, even though they are declared around it, and then reads the
 * break-through fields.
 */
using System.IO;


public class MOUNT_STAGE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// ATTR_NUM counts the members above it, which is 8, and sizes attrs. Adding a member before it
	/// grows both the array and the stream by 28 bytes.
	/// </summary>
	public enum MOUNT_ATTR
	{
		DMG_ATTR,//攻击
		DEF_ATTR,//防御
		HP_ATTR,//气血
		HIT_ATTR,//命中
		DODGE_ATTR,//闪避
		CRIT_ATTR,//暴击
		ANTICRIT_ATTR,//抗暴
		PIERCE_ATTR,//穿透
		ATTR_NUM
	};
	public struct MountAttrData {
		public uint is_open_attr;//是否开放属性该属性，如果该部分为0
		//基础值（1阶开启的属性为起始值）
		public int attr_base;
		//初始战斗力（1阶开启的战斗力）
		public int fight_power_base;
		//每提升一阶，该属性相比于上一阶的绝对增幅
		public int incr_attr_each_up;
		//每提升一阶，该属性相比于上一阶的战斗力增幅
		public int incr_power_each_up;
		//星阶成长系数计算，具体参见mount_star.cfg
		public uint star_config_id;
		//星阶成长的最大允许属性值
		public int star_max_num;
	};
	
	//索引为【MOUNT_ATTR属性值】
	public float speed;
	/// <summary>
	/// Indexed by (int)MOUNT_ATTR; for example, attrs[(int)MOUNT_ATTR.HP_ATTR] is element 2.
	/// </summary>
	public MountAttrData[] attrs	= new MountAttrData[(int)MOUNT_ATTR.ATTR_NUM];
	//提升星等需要的金币
	public uint up_star_need_money;
	//提升星等需要的道具
	public int up_star_need_item_id;
	//需要道具数量
	public int up_star_need_item_num;
	//是否可以突破星阶
	public uint can_break;
	//突破到下一阶需要的玩家等级
	public int break_next_req_level;
	//突破到下一阶需要的玩家战力
	public int break_next_req_power;
	//突破到下一阶需要的道具
	public uint break_next_need_item_id;
	//突破到下一阶需要的道具数
	public int break_next_need_item_num;
	//突破到下一阶的成功概率
	public float break_success_ratio;
	//突破需要的金币
	public uint break_next_need_money;
	//祝福值上限
	public int break_bless_top;
	//突破失败获得祝福值下限
	public int break_failed_get_bless_downlimit;
	//突破失败获得祝福值上限
	public int break_failed_get_bless_uplimit;
	
	public MOUNT_STAGE_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		speed	=	br.ReadSingle();
		up_star_need_money		=	br.ReadUInt32();
		up_star_need_item_id	=	br.ReadInt32();
		up_star_need_item_num	=	br.ReadInt32();
		// Each of the eight entries reads two UInt32 and five Int32 values, 28 bytes, in the
		// struct's field order.
		for(int i = 0; i < attrs.Length; i++)
		{
			attrs[i].is_open_attr			=	br.ReadUInt32();
			attrs[i].attr_base				=	br.ReadInt32();
			attrs[i].fight_power_base		=	br.ReadInt32();
			attrs[i].incr_attr_each_up		=	br.ReadInt32();
			attrs[i].incr_power_each_up		=	br.ReadInt32();
			attrs[i].star_config_id			=	br.ReadUInt32();
			attrs[i].star_max_num			=	br.ReadInt32();
		}
		can_break	=	br.ReadUInt32();
		break_next_req_level	=	br.ReadInt32();
		break_next_req_power	=	br.ReadInt32();
		break_next_need_item_id		=	br.ReadUInt32();
		break_next_need_item_num	=	br.ReadInt32();
		// The success ratio is the only Single among the break-through fields.
		break_success_ratio		=	br.ReadSingle();
		break_next_need_money		=	br.ReadUInt32();
		break_bless_top		=	br.ReadInt32();
		break_failed_get_bless_downlimit		=	br.ReadInt32();
		break_failed_get_bless_uplimit		=	br.ReadInt32();
	}
}
