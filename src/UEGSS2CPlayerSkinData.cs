using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CPlayerSkinData : UEGSCmd
{
	public UEGSS2CPlayerSkinData()
		: base((int)gss2c.PLAYER_SKIN_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
