/*
 * Passes the fixed value 106 to the base and reads nothing more.
 */
using GNET.Common;

public class UEGSS2CInstanceEnterFirstTime : UEGSCmd
{
	public UEGSS2CInstanceEnterFirstTime()
		: base(106)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
