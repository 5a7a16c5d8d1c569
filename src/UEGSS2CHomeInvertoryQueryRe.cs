/*
 * Reads a single int, num, following the base fields; nothing else is read.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeInvertoryQueryRe : UEGSCmd
{
	public int num;

	public UEGSS2CHomeInvertoryQueryRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_HOUSE_QUERY_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		num = os.unmarshal_int();
	}
}
