/*
 * Parses a server stage change: base fields, the new stage, online_change, then exp_enhance_ratio
 * as a float, the same type UEGSS2CSelfInfo carries.
 */
using GNET.Common;

public class UEGSS2CServerStageChange : UEGSCmd
{
	public int new_server_stage;
	public int online_change;
	public float exp_enhance_ratio;

	public UEGSS2CServerStageChange()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_SERVER_STAGE_CHANGE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		new_server_stage = os.unmarshal_int();
		online_change = os.unmarshal_int();
		exp_enhance_ratio = os.unmarshal_float();
	}
}
