/*
 * Parses money spent: the base fields followed by one 32-bit cost.
 */
using GNET.Common;

public class UEGSS2CSpendMoney : UEGSCmd
{
	public int cost;

	public UEGSS2CSpendMoney()
		: base((int)UENetDef.GS_CMD.SPEND_MONEY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		cost = os.unmarshal_int();
	}
}
