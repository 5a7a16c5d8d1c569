using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CTeammatePos : UEGSCmd
{
	public UEGSS2CTeammatePos()
		: base((int)UENetDef.GS_CMD.S2C_CMD_TEAM_POS)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
