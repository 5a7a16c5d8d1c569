/*
 * Parses a gather interruption: the base fields followed by one 64-bit id, pid.
 */
using GNET.Common;

public class UEGSS2CPlayerGatherOpStop : UEGSCmd
{
	public long pid;

	public UEGSS2CPlayerGatherOpStop()
		: base((int)Cmd.eCmdPlayerGatherOpStop)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		pid = os.unmarshal_long();
	}
}
