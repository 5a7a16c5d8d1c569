using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CPlayerAddTitle : UEGSCmd
{
	public UEGSS2CPlayerAddTitle()
		: base((int)Cmd.eCmdPlayerAddTitle)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
