/*
 * Reads a wing record: thirteen uint settings, two int flags, two time-limited activation task
 * entries, two VIP levels, a time limit, a broadcast flag and a quenching tid, 24 four-byte values
 * in all. The field initializers of zero and null only matter before load_data runs, since every
 * field is then overwritten from the stream.
 */
using System.IO;

public class WING_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// One task requirement, a task tid and a count, both read as uints.
    /// </summary>
    public class TimeLimitActive
    {
        public uint time_limit_active_task_tid;
        public uint time_limit_active_task_cnt;
    }


	public uint file_model;		// 模型文件路径
	public uint prof_mask;		// 职业需求掩码(每个bit代表一个职业)
	public uint unlock_level;		// 需求玩家等级
	public uint unlock_task_id;		// 需求任务完成id 无需求时为0
	public uint unlock_task_cnt;	// 需求任务次数 无需求时为0
	public uint unlock_front_id;	// 解锁的前置翅膀id
	public uint active_back_id;	// 激活后的后置翅膀id
    public uint is_active_effect;
	public uint upgrade_tid;		// 耐久度需求道具
	public uint show_time;		// 显示时间(短按)
	public uint hide_time;		// 隐藏时间(短按)
	public uint fadeIn_time;		// 淡入时间(长按)
	public uint fadeOut_time;		// 淡出时间(长按)

    public int is_time_limit_unlock;                    // 是否限时解锁 0 否 1 是
    public int is_time_limit_active;                    // 是否限时激活	0 否	1 是
    public TimeLimitActive[] time_limit_active = null;                                // 限时激活任务
    public int time_limit_unlock_vip_level = 0;        // vip解限时需求vip等级
    public int time_limit_active_vip_level = 0;        // vip激活需求vip等级
    public uint time_limit = 0;                        // 限时激活秒数
    public uint is_unlock_broadcast;                    // 不常用装备解锁广播
    public uint quenching_tid;                        //100级后的淬炼id，替代100级以前的agument属性    
    


    public override void load_data( BinaryReader br )
	{
        file_model = br.ReadUInt32();
        prof_mask = br.ReadUInt32();
        unlock_level = br.ReadUInt32();
        unlock_task_id = br.ReadUInt32();
        unlock_task_cnt = br.ReadUInt32();
        unlock_front_id = br.ReadUInt32();
        active_back_id = br.ReadUInt32();
        is_active_effect = br.ReadUInt32();
        upgrade_tid = br.ReadUInt32();
        show_time = br.ReadUInt32();
        hide_time = br.ReadUInt32();
        fadeIn_time = br.ReadUInt32();
        fadeOut_time = br.ReadUInt32();

        is_time_limit_unlock = br.ReadInt32();
        is_time_limit_active = br.ReadInt32();

        // time_limit_active is allocated here with exactly two entries, and each entry is a class
        // that needs its own instance.
        time_limit_active = new TimeLimitActive[2];
        for (int i = 0; i < time_limit_active.Length; i++)
        {
            time_limit_active[i] = new TimeLimitActive();
            time_limit_active[i].time_limit_active_task_tid = br.ReadUInt32();
            time_limit_active[i].time_limit_active_task_cnt = br.ReadUInt32();
        }
        // After the task pairs come two int VIP levels and then three uints, with quenching_tid
        // read last.
        time_limit_unlock_vip_level = br.ReadInt32();
        time_limit_active_vip_level = br.ReadInt32();
        time_limit = br.ReadUInt32();
        is_unlock_broadcast=br.ReadUInt32();

        quenching_tid = br.ReadUInt32();
    }
    
}
