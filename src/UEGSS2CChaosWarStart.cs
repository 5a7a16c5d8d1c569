/*
 * Decodes a chaos-war start whose only payload is the count_down int.
 */
using GNET.Common;

public class UEGSS2CChaosWarStart : UEGSCmd
{
	public int count_down;

	public UEGSS2CChaosWarStart()
		: base(180)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count_down = os.unmarshal_int();
	}
}
