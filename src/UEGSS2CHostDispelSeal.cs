/*
 * Reads one long and keeps it as the ulong hostStateFlag.
 */
using GNET.Common;

public class UEGSS2CHostDispelSeal : UEGSCmd
{
	public ulong hostStateFlag;

	public UEGSS2CHostDispelSeal()
		: base((int)gss2c.HOST_DISPEL_SEAL)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// The cast keeps the bit pattern in an unchecked context, so -1 becomes
		// 18446744073709551615.
		hostStateFlag = (ulong)os.unmarshal_long();
	}
}
