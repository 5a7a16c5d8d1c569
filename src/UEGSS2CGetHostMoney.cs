/*
 * Reads two 64-bit values, amount then capacity, after the base fields; both stay long from stream
 * to field.
 */
using GNET.Common;

public class UEGSS2CGetHostMoney : UEGSCmd
{
	public long amount;
	public long capacity;

	public UEGSS2CGetHostMoney()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_GET_MONEY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		amount = os.unmarshal_long();
		capacity = os.unmarshal_long();
	}
}
