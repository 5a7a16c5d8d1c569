/*
 * Reads a single long, target, after the base fields.
 */
using GNET.Common;

public class UEGSS2CObjectIsInvalid : UEGSCmd
{
	public long target;

	public UEGSS2CObjectIsInvalid()
		: base((int)gss2c.OBJECT_IS_INVALID)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		target = os.unmarshal_long();
	}
}
