/*
 * Passes the fixed value 101 to the base and reads nothing further.
 */
using GNET.Common;

public class UEGSS2CInstanceCreateAsk : UEGSCmd
{
	public UEGSS2CInstanceCreateAsk()
		: base(101)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
