/*
 * Parses a gather start: base fields, the duration in seconds first, then the two 64-bit ids mid
 * and pid.
 */
using GNET.Common;

public class UEGSS2CPlayerGatherOpStart : UEGSCmd
{
	public int use_time_in_sec;
	public long mid;
	public long pid;

	public UEGSS2CPlayerGatherOpStart()
		: base((int)Cmd.eCmdPlayerGatherOpStart)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		use_time_in_sec = os.unmarshal_int();
		mid = os.unmarshal_long();
		pid = os.unmarshal_long();
	}
}
