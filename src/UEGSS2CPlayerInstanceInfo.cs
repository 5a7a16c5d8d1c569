/*
 * Parses the player's current instance state: after the base fields, the instance tid, then three
 * unsigned 32-bit values: count_down, used_time and dying_times.
 */
using GNET.Common;

public class UEGSS2CPlayerInstanceInfo : UEGSCmd
{
	public int inst_tid;		// the dungeon entered (its DYNAMIC_INSTANCE_CONFIG), 0 when left
	public uint count_down;
	public uint used_time;
	public uint dying_times;

	public UEGSS2CPlayerInstanceInfo()
		: base(107)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		inst_tid = os.unmarshal_int();
		count_down = os.unmarshal_uint();
		used_time = os.unmarshal_uint();
		dying_times = os.unmarshal_uint();
	}
}
