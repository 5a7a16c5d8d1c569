/*
 * Decodes a nested Result of four ints, battle and evaluate exp followed by battle and evaluate
 * money, then wipeout_tid.
 */
using GNET.Common;

public class UEGSS2CInstanceWipeoutRe : UEGSCmd
{
	public class Result
	{
		public int battle_exp;
		public int evaluate_exp;
		public int battle_money;
		public int evaluate_money;

		public void UnMarshal(OctetsStreamLE os)
		{
			battle_exp = os.unmarshal_int();
			evaluate_exp = os.unmarshal_int();
			battle_money = os.unmarshal_int();
			evaluate_money = os.unmarshal_int();
		}
	}

	public Result result;
	public int wipeout_tid;

	public UEGSS2CInstanceWipeoutRe()
		: base(111)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = new Result();
		result.UnMarshal(os);
		// wipeout_tid is read after the nested record, so it is always the fifth int following the
		// base fields.
		wipeout_tid = os.unmarshal_int();
	}
}
