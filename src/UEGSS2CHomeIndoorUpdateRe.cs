/*
 * Reads one int, result, after the base fields; nothing else is read.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeIndoorUpdateRe : UEGSCmd
{
	public int result;

	public UEGSS2CHomeIndoorUpdateRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INDOOR_UPDATE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
