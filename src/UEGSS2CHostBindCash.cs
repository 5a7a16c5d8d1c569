/*
 * Reads one int amount after the base fields; unlike the long in UEGSS2CHostCash, this amount is
 * 32-bit.
 */
using GNET.Common;

public class UEGSS2CHostBindCash : UEGSCmd
{
	public int amount;

	public UEGSS2CHostBindCash()
		: base((int)gss2c.HOST_BIND_CASH)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_int();
	}
}
