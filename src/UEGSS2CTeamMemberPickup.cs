/*
 * Parses a teammate's money pickup: base fields, the role's 64-bit id, then the 32-bit money
 * amount.
 */
using GNET.Common;

public class UEGSS2CTeamMemberPickup : UEGSCmd
{
	public long roleid;
	public int money;

	public UEGSS2CTeamMemberPickup()
		: base((int)UENetDef.GS_CMD.S2C_CMD_TEAM_MEMBERPICKUP)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		roleid = os.unmarshal_long();
		money = os.unmarshal_int();
	}
}
