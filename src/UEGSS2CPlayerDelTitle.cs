/*
 * Parses a title removal: the base fields followed by one 32-bit title id.
 */
using GNET.Common;

public class UEGSS2CPlayerDelTitle : UEGSCmd
{
	public int title;

	public UEGSS2CPlayerDelTitle()
		: base((int)Cmd.eCmdPlayerDelTitle)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		title = os.unmarshal_int();
	}
}
