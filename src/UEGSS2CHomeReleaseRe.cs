/*
 * Reads result then releaseType as two ints after the base fields, in that fixed order.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeReleaseRe : UEGSCmd
{
	public int result;
	public int releaseType;

	public UEGSS2CHomeReleaseRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_RELEASE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
		releaseType = os.unmarshal_int();
	}
}
