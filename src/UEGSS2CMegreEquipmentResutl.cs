/*
 * Reads three ints after the base fields in stream order: result, then main_equip_index, then
 * assist_equip_index.
 */
using GNET.Common;

public class UEGSS2CMegreEquipmentResutl : UEGSCmd
{
	public int result;
	public int main_equip_index;
	public int assist_equip_index;

	public UEGSS2CMegreEquipmentResutl()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_ME_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		result = os.unmarshal_int();
		main_equip_index = os.unmarshal_int();
		assist_equip_index = os.unmarshal_int();
	}
}
