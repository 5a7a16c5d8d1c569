/*
 * Reads three ints after the base fields, world_id, house_id and result, in that order as they lie
 * in the stream.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeCancelBidRe : UEGSCmd
{
	public int world_id;
	public int house_id;
	public int result;

	public UEGSS2CHomeCancelBidRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_CANCEL_BID_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		world_id = os.unmarshal_int();
		house_id = os.unmarshal_int();
		result = os.unmarshal_int();
	}
}
