using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CPlayerInfoForObserve : UEGSCmd
{
	public UEGSS2CPlayerInfoForObserve()
		: base((int)Cmd.eCmdPlayerInfoForObserve)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
