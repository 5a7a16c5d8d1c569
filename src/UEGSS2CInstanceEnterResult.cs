/*
 * Passes the fixed value 103 to the base; decoding is only the base read.
 */
using GNET.Common;

public class UEGSS2CInstanceEnterResult : UEGSCmd
{
	public UEGSS2CInstanceEnterResult()
		: base(103)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
