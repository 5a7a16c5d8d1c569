using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;

public class UEGSS2CCompensateExpInfo : UEGSCmd
{
	public UEGSS2CCompensateExpInfo()
		: base((int)gss2c.COMPENSATE_EXP_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
