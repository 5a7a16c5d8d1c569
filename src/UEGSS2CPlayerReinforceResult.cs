/*
 * Parses a reinforce result: base fields, then the 32-bit operation result, followed by the item's
 * index.
 */
using GNET.Common;

public class UEGSS2CPlayerReinforceResult : UEGSCmd
{
	public int op_result;
	public int item_index;

	public UEGSS2CPlayerReinforceResult()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_PLAYER_REINFORCE_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		op_result = os.unmarshal_int();
		item_index = os.unmarshal_int();
	}
}
