/*
 * Reads one int, result, after the base fields; no further values are read.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeNormalHouseBuyRe : UEGSCmd
{
	public int result;

	public UEGSS2CHomeNormalHouseBuyRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_NORMAL_HOUSE_BUY_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
