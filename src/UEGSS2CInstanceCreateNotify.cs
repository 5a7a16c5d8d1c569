/*
 * Passes the fixed value 102 to the base; no fields of its own are read.
 */
using GNET.Common;

public class UEGSS2CInstanceCreateNotify : UEGSCmd
{
	public UEGSS2CInstanceCreateNotify()
		: base(102)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
