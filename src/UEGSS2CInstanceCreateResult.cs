/*
 * Reads result as a uint, who as a long and tid as a uint, in that order.
 */
using GNET.Common;

public class UEGSS2CInstanceCreateResult : UEGSCmd
{
	public uint result;
	public long who;
	public uint tid;

	public UEGSS2CInstanceCreateResult()
		: base(100)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_uint();
		who = os.unmarshal_long();
		tid = os.unmarshal_uint();
	}
}
