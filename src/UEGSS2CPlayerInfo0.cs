/*
 * Parses a status snapshot of another player: base fields, the 64-bit player id, level, current
 * and maximum hp and mp as 32-bit values, then a 64-bit target id.
 */
using GNET.Common;

public class UEGSS2CPlayerInfo0 : UEGSCmd
{
	public long idPlayer;
	public int sLevel;
	public int hp;
	public int maxHp;
	public int mp;
	public int maxMp;
	public long target;

	public UEGSS2CPlayerInfo0()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_PLAYER_INFO_0)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idPlayer = os.unmarshal_long();
		sLevel = os.unmarshal_int();
		hp = os.unmarshal_int();
		maxHp = os.unmarshal_int();
		mp = os.unmarshal_int();
		maxMp = os.unmarshal_int();
		target = os.unmarshal_long();
	}
}
