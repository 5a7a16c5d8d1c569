/*
 * Reads horcruxId as a uint, playerId as a long and activeType as an int, in that order after the
 * base fields.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHorcruxActiveRe : UEGSCmd
{
	public uint horcruxId;
	public long playerId;
	public int activeType;

	public UEGSS2CHorcruxActiveRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_ACTIVE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		horcruxId = os.unmarshal_uint();
		playerId = os.unmarshal_long();
		activeType = os.unmarshal_int();
	}
}
