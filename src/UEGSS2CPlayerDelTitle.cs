using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CPlayerDelTitle : UEGSCmd
{
	public UEGSS2CPlayerDelTitle()
		: base((int)Cmd.eCmdPlayerDelTitle)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
