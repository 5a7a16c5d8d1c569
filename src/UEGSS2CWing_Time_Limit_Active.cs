/*
 * Parses time-limited wing data: after the base fields, a 32-bit count, then that many pairs of ID
 * and timestamp. A negative count throws OverflowException when the array is created.
 */
using GNET.Common;

public class UEGSS2CWing_Time_Limit_Active : UEGSCmd
{
	public class Info
	{
		public int ID;
		public int timeStamp;

		public void UnMarshal(OctetsStreamLE os)
		{
			ID = os.unmarshal_int();
			timeStamp = os.unmarshal_int();
		}
	}

	public int num;
	public Info[] info;

	public UEGSS2CWing_Time_Limit_Active()
		: base((int)gss2c.WING_TIME_LIMIT_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		num = os.unmarshal_int();
		info = new Info[num];
		for (int i = 0; i < num; i++)
		{
			info[i] = new Info();
			info[i].UnMarshal(os);
		}
	}
}
