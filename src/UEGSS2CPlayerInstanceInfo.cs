using GNET.Common;

public class UEGSS2CPlayerInstanceInfo : UEGSCmd
{
	public UEGSS2CPlayerInstanceInfo()
		: base(107)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
