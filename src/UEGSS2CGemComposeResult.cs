/*
 * Reads a single int, result, after the base fields and stores it unchanged.
 */
using GNET.Common;

public class UEGSS2CGemComposeResult : UEGSCmd
{
	public int result;

	public UEGSS2CGemComposeResult()
		: base((int)gss2c.COMPOSE_GEM_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
