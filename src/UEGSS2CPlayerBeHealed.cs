/*
 * Parses a heal notice: base fields, then the healer's 64-bit id and the 32-bit amount healed.
 */
using GNET.Common;

public class UEGSS2CPlayerBeHealed : UEGSCmd
{
	public long healer;
	public int heal_life;

	public UEGSS2CPlayerBeHealed()
		: base((int)gss2c.PLAYER_BE_HEALED)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		healer = os.unmarshal_long();
		heal_life = os.unmarshal_int();
	}
}
