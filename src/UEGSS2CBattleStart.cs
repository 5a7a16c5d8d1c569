/*
 * Decodes a battle start whose only payload is the count_down int.
 */
using GNET.Common;

public class UEGSS2CBattleStart : UEGSCmd
{
	public int count_down;

	public UEGSS2CBattleStart()
		: base(175)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count_down = os.unmarshal_int();
	}
}
