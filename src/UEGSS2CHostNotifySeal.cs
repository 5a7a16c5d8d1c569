/*
 * Reads one long and stores its bits as the ulong hostStateFlag, the same way as
 * UEGSS2CHostDispelSeal.
 */
using GNET.Common;

public class UEGSS2CHostNotifySeal : UEGSCmd
{
	public ulong hostStateFlag;

	public UEGSS2CHostNotifySeal()
		: base((int)gss2c.NOTIFY_HOST_SEAL)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		hostStateFlag = (ulong)os.unmarshal_long();
	}
}
