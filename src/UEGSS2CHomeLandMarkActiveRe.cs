/*
 * Reads one int, result, after the base fields and stores it as is.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeLandMarkActiveRe : UEGSCmd
{
	public int result;

	public UEGSS2CHomeLandMarkActiveRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_LANDMARK_ACTIVE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
