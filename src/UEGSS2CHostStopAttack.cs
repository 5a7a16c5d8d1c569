/*
 * Holds no data; decoding reads only the base fields.
 */
using GNET.Common;

public class UEGSS2CHostStopAttack : UEGSCmd
{
	public UEGSS2CHostStopAttack()
		: base((int)gss2c.NOTIFY_HOST_STOP_ATTACK)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
