/*
 * Parses instance usage counters as two count-prefixed lists read one after the other:
 * per-instance daily times first, then per-difficulty reset times.
 */
using GNET.Common;

public class UEGSS2CPlayerInstanceTimesData : UEGSCmd
{
	public class InstTime
	{
		public uint instance_tid;
		public int daily_times;

		public void UnMarshal(OctetsStreamLE os)
		{
			instance_tid = os.unmarshal_uint();
			daily_times = os.unmarshal_int();
		}
	}

	public class ResetTime
	{
		public int difficulty;
		public int reset_times;

		public void UnMarshal(OctetsStreamLE os)
		{
			difficulty = os.unmarshal_int();
			reset_times = os.unmarshal_int();
		}
	}

	public int count1;
	public InstTime[] InstTimes;
	public int count2;
	public ResetTime[] ResetTimes;

	public UEGSS2CPlayerInstanceTimesData()
		: base(110)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count1 = os.unmarshal_int();
		InstTimes = new InstTime[count1];
		for (int i = 0; i < count1; i++)
		{
			InstTimes[i] = new InstTime();
			InstTimes[i].UnMarshal(os);
		}
		// The second count is read only after every InstTime entry has been consumed. If the entry
		// layout above stops matching the stream, this count and everything after it are read from
		// the wrong bytes.
		count2 = os.unmarshal_int();
		ResetTimes = new ResetTime[count2];
		for (int i = 0; i < count2; i++)
		{
			ResetTimes[i] = new ResetTime();
			ResetTimes[i].UnMarshal(os);
		}
	}
}
