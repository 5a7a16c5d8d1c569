/*
 * Parses a refine outcome: the base fields followed by a 32-bit result code.
 */
using GNET.Common;

public class UEGSS2CRefineResult : UEGSCmd
{
	public int result;

	public UEGSS2CRefineResult()
		: base((int)gss2c.REFINE_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
	}
}
