using GNET;

/// <summary>
/// Message 244: switch the host's profession branch.
/// </summary>
public class UEGSC2SSwitchBranch : UEGSCmd
{
	public int branch;

	public UEGSC2SSwitchBranch() : base(244)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(branch);
		return os;
	}
}
