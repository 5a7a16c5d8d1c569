/*
 * Parses a QTE notice: base fields, a boolean enter flag, then the boss's 64-bit id.
 */
using GNET.Common;

public class UEGSS2CPlayerQTENotify : UEGSCmd
{
	public bool isEnter;
	public long boss_id;

	public UEGSS2CPlayerQTENotify()
		: base((int)gss2c.PLAYER_QTE_NOTIFY)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		isEnter = os.unmarshal_boolean();
		boss_id = os.unmarshal_long();
	}
}
