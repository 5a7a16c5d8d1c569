using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CPlayerExtProp : UEGSCmd
{
	public UEGSS2CPlayerExtProp()
		: base((int)Cmd.eCmdPlayerExtProp)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
