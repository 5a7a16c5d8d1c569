/*
 * Parses a title grant: after the base fields, the title id and then its expiry time, both 32-bit.
 */
using GNET.Common;

public class UEGSS2CPlayerAddTitle : UEGSCmd
{
	public int title;
	public int expire_time;

	public UEGSS2CPlayerAddTitle()
		: base((int)Cmd.eCmdPlayerAddTitle)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		title = os.unmarshal_int();
		expire_time = os.unmarshal_int();
	}
}
