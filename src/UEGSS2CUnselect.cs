/*
 * Parses a deselect command, which carries nothing beyond the base fields.
 */
using GNET.Common;

public class UEGSS2CUnselect : UEGSCmd
{
	public UEGSS2CUnselect()
		: base((int)gss2c.GSS2C_CMD_UNSELECT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
