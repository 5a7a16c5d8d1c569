/*
 * Reads an int count, then that many Cool entries, each an int id, two ushorts cd_type and
 * limit_count, and an int timestamp.
 */
using System.Collections.Generic;
using GNET.Common;

public class UEGSS2CLongCoolDown : UEGSCmd
{
	public class Cool
	{
		public int id;
		public ushort cd_type;
		public ushort limit_count;
		public int timestamp;

		public void UnMarshal(OctetsStreamLE os)
		{
			id = os.unmarshal_int();
			cd_type = os.unmarshal_ushort();
			limit_count = os.unmarshal_ushort();
			timestamp = os.unmarshal_int();
		}
	}

	public List<Cool> cools;

	public UEGSS2CLongCoolDown()
		: base((int)gss2c.LONG_COOLDONW_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int cools_count = os.unmarshal_int();
		// Entries are appended to a new List, so a zero count leaves it empty rather than null.
		cools = new List<Cool>();
		for (int i = 0; i < cools_count; i++)
		{
			Cool v = new Cool();
			v.UnMarshal(os);
			cools.Add(v);
		}
	}
}
