using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CTitleList : UEGSCmd
{
	public UEGSS2CTitleList()
		: base((int)Cmd.eCmdPlayerTitleList)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
