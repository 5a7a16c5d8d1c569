/*
 * Decodes a chaos-war result whose only payload is item_remain_num1, a single int.
 */
using GNET.Common;

public class UEGSS2CChaosWarResult : UEGSCmd
{
	public int item_remain_num1;

	public UEGSS2CChaosWarResult()
		: base(181)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		item_remain_num1 = os.unmarshal_int();
	}
}
