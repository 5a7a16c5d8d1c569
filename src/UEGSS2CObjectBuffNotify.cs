/*
 * Reads a long idObj and an int count, then count Buff_T entries.
 */
using GNET.Common;

public class UEGSS2CObjectBuffNotify : UEGSCmd
{
	public class Buff_T
	{
		public int level;
		public int persistTime;
		public ushort buff;
		public int buffEndTime;
		public long sender;

		public void UnMarshal(OctetsStreamLE os)
		{
			level = os.unmarshal_int();
			persistTime = os.unmarshal_int();
			// buff is a ushort between two ints, so each entry spans int, int, ushort, int, long
			// in that order.
			buff = os.unmarshal_ushort();
			buffEndTime = os.unmarshal_int();
			sender = os.unmarshal_long();
		}
	}

	public long idObj;
	public int count;
	public Buff_T[] buffList;

	public UEGSS2CObjectBuffNotify()
		: base((int)UEGSCmdOpcode.GSCMD_OBJECT_BUFF_NOTIFY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idObj = os.unmarshal_long();
		count = os.unmarshal_int();
		// count is kept and sizes the array, so it equals buffList.Length after decoding.
		buffList = new Buff_T[count];
		for (int i = 0; i < count; i++)
		{
			buffList[i] = new Buff_T();
			buffList[i].UnMarshal(os);
		}
	}
}
