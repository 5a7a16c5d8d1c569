/*
 * Parses a wing quench reply: base fields, then five 32-bit values in this order: wing tid, point
 * index, success, type and value.
 */
using GNET.Common;

public class UEGSS2CWingQuenchRe : UEGSCmd
{
	public int wing_tid;
	public int pointIndex;
	public int success;
	public int type;
	public int value;

	public UEGSS2CWingQuenchRe()
		: base((int)gss2c.WINGQUENCH_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		wing_tid = os.unmarshal_int();
		pointIndex = os.unmarshal_int();
		success = os.unmarshal_int();
		type = os.unmarshal_int();
		value = os.unmarshal_int();
	}
}
