/*
 * Parses the end of a gather for the player given by one 64-bit id.
 */
using GNET.Common;

public class UEGSS2CPlayerGatherEnd : UEGSCmd
{
	public long pid;

	public UEGSS2CPlayerGatherEnd()
		: base((int)Cmd.eCmdPlayerGatherEnd)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		pid = os.unmarshal_long();
	}
}
