/*
 * Reads a single long, idNPC, after the base fields.
 */
using GNET.Common;

public class UEGSS2CNPCInfo0 : UEGSCmd
{
	public long idNPC;

	public UEGSS2CNPCInfo0()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_NPC_INFO_0)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idNPC = os.unmarshal_long();
	}
}
