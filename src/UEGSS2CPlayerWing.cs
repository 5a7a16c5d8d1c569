/*
 * Parses wing data: base fields followed by two 32-bit values, tid and then wingID.
 */
using GNET.Common;

public class UEGSS2CPlayerWing : UEGSCmd
{
	public int tid;
	public int wingID;

	public UEGSS2CPlayerWing()
		: base((int)gss2c.PLAYER_WING)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_int();
		wingID = os.unmarshal_int();
	}
}
