/*
 * Parses a player's team status: base fields, the player's 64-bit id, then a 32-bit state.
 */
using GNET.Common;

public class UEGSS2CPlayerInTeam : UEGSCmd
{
	public long id;
	public int state;

	public UEGSS2CPlayerInTeam()
		: base((int)UENetDef.GS_CMD.SC_CMD_PLAYER_IN_TEAM)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		state = os.unmarshal_int();
	}
}
