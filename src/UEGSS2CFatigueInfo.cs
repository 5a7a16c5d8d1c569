/*
 * Reads two ints after the base fields, fatigue first and clear_times second; swapping the reads
 * would swap the values.
 */
using GNET.Common;

public class UEGSS2CFatigueInfo : UEGSCmd
{
	public int fatigue;
	public int clear_times;

	public UEGSS2CFatigueInfo()
		: base((int)gss2c.FATIGUE_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		fatigue = os.unmarshal_int();
		clear_times = os.unmarshal_int();
	}
}
