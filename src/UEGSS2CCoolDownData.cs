/*
 * Decodes a cool-down list: a count, then that many item records, each read as three ints by
 * item.UnMarshal.
 */
using GNET.Common;

public class UEGSS2CCoolDownData : UEGSCmd
{
	public class item
	{
		public int idx;
		public int cdTime;
		public int maxCDTime;

		public void UnMarshal(OctetsStreamLE os)
		{
			idx = os.unmarshal_int();
			cdTime = os.unmarshal_int();
			maxCDTime = os.unmarshal_int();
		}
	}

	public int count;
	public item[] itemList;

	public UEGSS2CCoolDownData()
		: base((int)gss2c.COOLDOWN_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_int();
		// The array is sized from the stored count, so count and itemList.Length always agree
		// after decoding.
		itemList = new item[count];
		for (int i = 0; i < count; i++)
		{
			itemList[i] = new item();
			itemList[i].UnMarshal(os);
		}
	}
}
