/*
 * Reads one 64-bit amount after the base fields, held as a long.
 */
using GNET.Common;

public class UEGSS2CHostCash : UEGSCmd
{
	public long amount;

	public UEGSS2CHostCash()
		: base((int)gss2c.HOST_CASH)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_long();
	}
}
