/*
 * Reads boss_id as a uint, then left_time as an int, after the base fields.
 */
using GNET.Common;

public class UEGSS2CLeagueBossActivityInfo : UEGSCmd
{
	public uint boss_id;
	public int left_time;

	public UEGSS2CLeagueBossActivityInfo()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_BOSS_ACTIVITY_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		boss_id = os.unmarshal_uint();
		left_time = os.unmarshal_int();
	}
}
