/*
 * Reads one int, result, after the base fields; nothing else is read.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeBeginDecorationRe : UEGSCmd
{
	public int result;

	public UEGSS2CHomeBeginDecorationRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_BEGIN_DECORATION_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
