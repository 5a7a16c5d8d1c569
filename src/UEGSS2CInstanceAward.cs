/*
 * Passes the fixed value 105 to the base and reads nothing of its own.
 */
using GNET.Common;

public class UEGSS2CInstanceAward : UEGSCmd
{
	public UEGSS2CInstanceAward()
		: base(105)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
