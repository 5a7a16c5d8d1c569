/*
 * Holds one mount definition and reads it from a binary reader: model, riding behaviour, unlock
 * requirements, broadcast, time limit, slots and linked actions. load_data follows the declaration
 * order field by field, 284 bytes in total, and fills the struct arrays in place through their
 * indexes. The initializer lengths fix the entry counts, so the two unlock items, three servant
 * conditions, twenty stage ids, five slots and five link actions are always read in full.
 */
using System.IO;


public class MOUNT_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// 8 bytes per entry: the item template id and the required count, both UInt32.
	/// </summary>
	public struct UnLockItem {
		public uint unlock_req_item_tid;
		public uint unlock_req_item_num;
	}
	
	/// <summary>
	/// 12 bytes per entry: servant id, level and star, all UInt32.
	/// </summary>
	public struct ServantData {
		public uint unlock_req_servant_tid;
		public uint unlock_req_servant_level;
		public uint unlock_req_servant_star;
	};
	
	/// <summary>
	/// 8 bytes per slot: a UInt32 quality and an Int32 upgrade config id.
	/// </summary>
	public struct MountSlot {
		public uint quality;
		public int upgrade_cfg_id;
	};

	//坐骑品质：白色，蓝色，紫色，橙色，红色，金色普通，金色稀有，金色极品。（1至30阶）
	public int mount_quality;
	//模型文件ID
	public uint file_model;
	//坐骑图标ID
	public uint file_icon;
	//COMMA SEPARATED FIELDS: 参看文档对职业掩码的定义，目前定义1为可用，0为不可用。其中顺序为 战士，刺客，弓箭手，僧侣，术士，萨满，魔剑士，召唤师
	public uint prof_mask;
	//坐骑高度偏移
	public float mount_height;
	//此坐骑是否会被天马，飞行怪等类型的玩家下坐骑攻击影响。1为直接下坐骑入陷阱，0为不下
	public int is_attacking_rideoff;
	//此怪物攻击玩家时，是否把玩家从坐骑上打下来(0:有坐骑时不会强制下坐骑 1: 即便有坐骑也会强制下坐骑)
	public int is_attacked_rideoff;
	//坐骑静止动作类型(1为普通静止，2为杂技静止）
	public int stand_type;
	/***坐骑附带的技能等于此等阶时自动解锁***/
	public uint unlock_stage;
	//表示该阶数坐骑激活后有特效
	public uint activate_effect_stage;
	/***解锁条件***/
	//道具ID为空时说明没有此条件
	public uint is_relate_servant;
	public UnLockItem[] unlock_req_item	= new UnLockItem[2];
	//仙侣条件一
	//仙侣条件二
	//仙侣条件三
	public ServantData[] unlock_req_servant	= new ServantData[3];
	//已经拥有的坐骑数量
	public uint unlock_req_mount_num;
	//参考任务ID1
	public uint unlock_req_mount_task_id1;
	//参考任务ID1的完成次数
	public uint unlock_req_mount_task_finish_times1;
	//参考任务ID2
	public uint unlock_req_mount_task_id2;
	//参考任务ID2的完成次数
	public uint unlock_req_mount_task_finish_times2;
	//该阶坐骑激活时特定阶坐骑进行动作
	public uint[] stage_mount_ids	= new uint[20];
	//1为是，0为否，自动获得此坐骑时，是否在玩家周围半径50米内全屏广播提醒训练，广播内容为:恭喜某玩家点石成金，获得了xx阶坐骑xx。
	public uint is_unlock_broadcast;
	//需要传出广告的坐骑阶数，
	public uint min_broadcast_stage;
	//任务限时坐骑活任务配置
	public uint time_limit_active_task_tid;
	//任务每日最多接取次数
	public uint time_limit_active_task_cnt;
	//坐骑限时,以天为单位
	public uint time_limit;
	//坐骑镶嵌类型以及对应的属性加成。发给客户端玩家坐骑Homunculus镶嵌栏数据
	public MountSlot[] mount_slot	= new MountSlot[5];
	//坐骑骑乘时的摄像机距离参数
	public float CameraDistance;
	//限制类型
	public int link_limit;
	//动作
	public int[] link_actions	= new int[5];
	
	public MOUNT_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		mount_quality		=	br.ReadInt32();
		file_model		=	br.ReadUInt32();
		file_icon		=	br.ReadUInt32();
		prof_mask		=	br.ReadUInt32();
		mount_height	=	br.ReadSingle();
		// Both ride-off flags are kept as raw Int32 values, and nothing here checks that they are
		// 0 or 1.
		is_attacking_rideoff	=	br.ReadInt32();
		is_attacked_rideoff		=	br.ReadInt32();
		stand_type	=	br.ReadInt32();
		unlock_stage		=	br.ReadUInt32();
		activate_effect_stage		=	br.ReadUInt32();
		for(int i = 0; i < unlock_req_item.Length; i++)
		{
			unlock_req_item[i].unlock_req_item_tid		=	br.ReadUInt32();
			unlock_req_item[i].unlock_req_item_num		=	br.ReadUInt32();
		}
		// This is read between the item and servant arrays, matching its declared position, so it
		// separates the 16 item bytes from the 36 servant bytes.
		is_relate_servant		=	br.ReadUInt32();
		for(int i = 0; i < unlock_req_servant.Length; i++)
		{
			unlock_req_servant[i].unlock_req_servant_tid		=	br.ReadUInt32();
			unlock_req_servant[i].unlock_req_servant_level	=	br.ReadUInt32();
			unlock_req_servant[i].unlock_req_servant_star	=	br.ReadUInt32();
		}
		unlock_req_mount_num	=	br.ReadUInt32();
		unlock_req_mount_task_id1		=	br.ReadUInt32();
		unlock_req_mount_task_finish_times1	=	br.ReadUInt32();
		unlock_req_mount_task_id2		=	br.ReadUInt32();
		unlock_req_mount_task_finish_times2	=	br.ReadUInt32();
		// Twenty UInt32 ids, 80 bytes, are read no matter how many are non-zero.
		for(int i = 0; i < stage_mount_ids.Length; i++)
		{
			stage_mount_ids[i]		=	br.ReadUInt32();
		}
		is_unlock_broadcast		=	br.ReadUInt32();
		min_broadcast_stage		=	br.ReadUInt32();
		time_limit_active_task_tid		=	br.ReadUInt32();
		time_limit_active_task_cnt		=	br.ReadUInt32();
		time_limit		=	br.ReadUInt32();
		for(int i = 0; i < mount_slot.Length; i++)
		{
			mount_slot[i].quality		=	br.ReadUInt32();
			mount_slot[i].upgrade_cfg_id		=	br.ReadInt32();
		}
		// CameraDistance is the only Single after mount_height, and the link fields close the
		// record.
		CameraDistance	=	br.ReadSingle();
		link_limit	=	br.ReadInt32();
		for(int i = 0; i < link_actions.Length; i++)
		{
			link_actions[i]		=	br.ReadInt32();
		}
	}
};
