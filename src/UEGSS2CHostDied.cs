/*
 * Reads idKiller as a long, then autoRevive as a boolean, after the base fields.
 */
using GNET.Common;

public class UEGSS2CHostDied : UEGSCmd
{
	public long idKiller;
	public bool autoRevive;

	public UEGSS2CHostDied()
		: base((int)gss2c.NOTIFY_HOST_DIED)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idKiller = os.unmarshal_long();
		autoRevive = os.unmarshal_boolean();
	}
}
