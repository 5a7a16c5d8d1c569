/*
 * Reads countdown_time then reason, two ints, after the base fields, in that order.
 */
using GNET.Common;

public class UEGSS2CInstanceLeaveTimeNotify : UEGSCmd
{
	public int countdown_time;
	public int reason;

	public UEGSS2CInstanceLeaveTimeNotify()
		: base(104)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		countdown_time = os.unmarshal_int();
		reason = os.unmarshal_int();
	}
}
