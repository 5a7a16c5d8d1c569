/*
 * Reads a money pickup: after the base fields, one 32-bit amount.
 */
using GNET.Common;

public class UEGSS2CPickupMoney : UEGSCmd
{
	public int amount;

	public UEGSS2CPickupMoney()
		: base((int)UENetDef.GS_CMD.PICKUP_MONEY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_int();
	}
}
