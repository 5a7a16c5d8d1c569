/*
 * Loads a sub-object's movement, collision, timer and trigger settings from a binary stream as one
 * record. Floats and integers are read in a fixed sequence. Two action names come through
 * CommonUtility.ReadUnicodeString with a length argument of 16, and the limit fields end the
 * record. The type fields that hold integers are stored as read, with no check against any set of
 * values.
 */
using System.IO;
public class SUBOBJ_CONFIG:DATA_CONFIG
{
	public int move_target_type;				//移动目标类型，中心或目标
	public int move_type;					//移动类型，直线或者直线反弹
	public int move_perform_type;			//移动表现类型,匀速，加速，减速，抛物线，圆周等
	public float init_speed;				//初始速度
	public float acceleration;				//加速度
	public float min_speed;					//最小速度
	public float max_speed;					//最大速度
	public float stop_distance;				//停止移动距离
	public int behavier_when_stop;			//停止移动后行为
	public float back_delay;				//开始返回延迟
	public float circle_angular_speed;		//圆周角速度
	public float circle_init_radius;		//圆周初始半径
	public float circle_radius_inc_speed;	//圆周半径递增速度
	public float circle_max_radius;			//圆周最大半径
	public float circlr_min_radius;			//圆周最小半径
	public int trigger_process_target;		//触发时存在的对象，源对象还是目标对象
	public bool circle_clockwise;			//是否是顺时针
	public int collide_process_target;		//碰撞触发器存在于目标，源对象，还是无触发器
	public int collide_trigger_porcess_id;  //碰撞后的触发ID
	public float collide_radius;			//碰撞半径
	public int collide_trigger_type;		//碰撞触发类型
	public int collide_trigger_interval;	//碰撞触发间隔
	public int timer_process_target;		//事件触发器存在于目标，源对象，还是无触发器
	public int timer_trigger_process_id;	//事件触发到达时产生的触发ID
	public int timer_trigger_init_delay;	//首次触发延迟
	public int timer_trigger_loop_interval;	//循环触发间隔
	public int arrive_dst_process_target;	//到达目的地触发过程目标对象，
	public int arrive_dest_trigger_process_id; //到达目的地触发ID
	public int return_dst_process_target;	//返回过程目的对象，
	public int return_dest_trigger_process_id; //返回过程触发器ID
	public int remote_trgger_process_target;//远程触发过程目标对象，
	public int remote_trigger_skill_id;		//远程触发过程触发技能ID
	public int remove_trigger_process_id;	//删除时的触发过程技能
	public int same_target_take_effect_count_max;  //对相同目标生效次数
	/// <summary>
	/// initActName and disappearActName both come from CommonUtility.ReadUnicodeString with 16 as
	/// the length argument. That helper decides their byte width, and imitate_type is read between
	/// them.
	/// </summary>
	public string initActName;
	public int imitate_type;
	public string disappearActName;
	public int disappearTimeInMillisec;
	public int living_time;
	public float living_distance;
	public int living_count;
	public int disappear_node;
	public int disappear_with_master;
	//子对象添加的时候会根据本字段和参数进行检查
	public int limit_type;					//0 -  无限制; 1 -  场景限制; 2 - 宠物限制; 3 - 怪物限制
	public int limit_group;					//限制组
	public int limit_count;					//限制数量
	/// <summary>
	/// Reads in one straight pass; if a read width changes or a line moves, every value after it
	/// comes from the wrong offset.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		move_target_type					= br.ReadInt32();
		move_type                           = br.ReadInt32();
		move_perform_type                   = br.ReadInt32();
		// The speeds, the stop distance and the circle settings are all 4-byte floats;
		// behavier_when_stop is the one integer among them.
		init_speed                          = br.ReadSingle();
		acceleration                        = br.ReadSingle();
		min_speed                           = br.ReadSingle();
		max_speed                           = br.ReadSingle();
		stop_distance                       = br.ReadSingle();
		behavier_when_stop                  = br.ReadInt32();
		back_delay                          = br.ReadSingle();
		circle_angular_speed                = br.ReadSingle();
		circle_init_radius					= br.ReadSingle();
		circle_radius_inc_speed             = br.ReadSingle();
		circle_max_radius                   = br.ReadSingle();
		circlr_min_radius                   = br.ReadSingle();
		circle_clockwise                    = br.ReadInt32() == 0;
		// The collision group is four integers and one float, collide_radius, which is read
		// between the trigger id and the trigger type.
		collide_process_target              = br.ReadInt32();
		collide_trigger_porcess_id          = br.ReadInt32();
		collide_radius                      = br.ReadSingle();
		collide_trigger_type				= br.ReadInt32();
		collide_trigger_interval            = br.ReadInt32();
		// The timer, arrival, return, remote and removal settings follow as twelve consecutive
		// 4-byte integers, up to same_target_take_effect_count_max.
		timer_process_target                = br.ReadInt32();
		timer_trigger_process_id            = br.ReadInt32();
		timer_trigger_init_delay            = br.ReadInt32();
		timer_trigger_loop_interval         = br.ReadInt32();
		arrive_dst_process_target           = br.ReadInt32();
		arrive_dest_trigger_process_id      = br.ReadInt32();
		return_dst_process_target           = br.ReadInt32();
		return_dest_trigger_process_id      = br.ReadInt32();
		remote_trgger_process_target        = br.ReadInt32();
		remote_trigger_skill_id             = br.ReadInt32();
		remove_trigger_process_id           = br.ReadInt32();
		same_target_take_effect_count_max   = br.ReadInt32();
		// Its width depends on the helper, so the offset of every later integer depends on how
		// much it consumes.
		initActName = CommonUtility.ReadUnicodeString(br,16);
		imitate_type                        = br.ReadInt32();
		disappearActName = CommonUtility.ReadUnicodeString(br, 16);
		disappearTimeInMillisec = br.ReadInt32();
		living_time                         = br.ReadInt32();
		living_distance                     = br.ReadSingle();
		living_count                        = br.ReadInt32();
		disappear_node                      = br.ReadInt32();
		disappear_with_master               = br.ReadInt32();  
		// The three limit values are the last reads; limit_type is stored as read, even when it
		// falls outside 0 to 3.
		limit_type							= br.ReadInt32();
		limit_group							= br.ReadInt32();
		limit_count							= br.ReadInt32();
	}
}
