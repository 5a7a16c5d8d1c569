/*
 * Parses a quench confirm reply. It has the quench reply's layout without success and with a
 * trailing boolean: wing tid, point index, type, value, isSave.
 */
using GNET.Common;

public class UEGSS2CWingQuenchResultConfirmRe : UEGSCmd
{
	public int wing_tid;
	public int pointIndex;
	public int type;
	public int value;
	public bool isSave;

	public UEGSS2CWingQuenchResultConfirmRe()
		: base((int)gss2c.WINGQUENCH_RESULT_CONFIRM_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		wing_tid = os.unmarshal_int();
		pointIndex = os.unmarshal_int();
		type = os.unmarshal_int();
		value = os.unmarshal_int();
		isSave = os.unmarshal_boolean();
	}
}
