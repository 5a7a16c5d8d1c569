/*
 * Parses a target selection: the base fields followed by the target's 64-bit id.
 */
using GNET.Common;

public class UEGSS2CSelectTarget : UEGSCmd
{
	public long idTarget;

	public UEGSS2CSelectTarget()
		: base((int)gss2c.SELECT_TARGET)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idTarget = os.unmarshal_long();
	}
}
