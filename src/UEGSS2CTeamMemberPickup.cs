using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CTeamMemberPickup : UEGSCmd
{
	public UEGSS2CTeamMemberPickup()
		: base((int)UENetDef.GS_CMD.S2C_CMD_TEAM_MEMBERPICKUP)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
