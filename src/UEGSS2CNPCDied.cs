using GNET.Common;

/// <summary>
/// An NPC or monster in sight died.
/// </summary>
public class UEGSS2CNPCDied : UEGSCmd
{
	public long nid;
	public long killer;

	public UEGSS2CNPCDied()
		: base((int)UEGSCmdOpcode.GSCMD_NPC_DIED)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		nid = os.unmarshal_long();
		killer = os.unmarshal_long();
	}
}
