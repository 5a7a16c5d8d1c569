/*
 * Parses a title change for a player: base fields, the 64-bit player id, then the 32-bit title.
 */
using GNET.Common;

public class UEGSS2CPlayerChangeTitle : UEGSCmd
{
	public long who;
	public int title;

	public UEGSS2CPlayerChangeTitle()
		: base((int)Cmd.eCmdPlayerChangeTitle)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		who = os.unmarshal_long();
		title = os.unmarshal_int();
	}
}
