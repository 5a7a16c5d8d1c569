/*
 * Parses a compact status update for the local player: eight 32-bit values after the base fields,
 * namely hp, max hp, mp, max mp, level, xp, max xp and fight, in that order.
 */
using GNET.Common;

public class UEGSS2CSelfInfo0 : UEGSCmd
{
	public int hp;
	public int maxHp;
	public int mp;
	public int maxMp;
	public int level;
	public int xp;
	public int maxXp;
	public int fight;

	public UEGSS2CSelfInfo0()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_SELF_INFO_0)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		hp = os.unmarshal_int();
		maxHp = os.unmarshal_int();
		mp = os.unmarshal_int();
		maxMp = os.unmarshal_int();
		level = os.unmarshal_int();
		xp = os.unmarshal_int();
		maxXp = os.unmarshal_int();
		fight = os.unmarshal_int();
	}
}
