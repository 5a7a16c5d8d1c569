/*
 * Decodes a charge-award result. After the base fields comes an int count, then that many Obj
 * entries, each a uint tid followed by an int count.
 */
using GNET.Common;

public class UEGSS2CAcceptChargeAwardResult : UEGSCmd
{
	public class Obj
	{
		public uint tid;
		public int count;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_uint();
			count = os.unmarshal_int();
		}
	}

	public Obj[] objs;

	public UEGSS2CAcceptChargeAwardResult()
		: base(UEGsCmdType.GSCMD_ACCEPT_CHARGE_AWARD_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int objs_count = os.unmarshal_int();
		objs = new Obj[objs_count];
		for (int i = 0; i < objs_count; i++)
		{
			objs[i] = new Obj();
			objs[i].UnMarshal(os);
		}
	}
}
