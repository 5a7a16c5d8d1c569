/*
 * Decodes a casting-equip reply: an inventory index and a slot as ints, then the recastRe boolean.
 */
using GNET.Common;

public class UEGSS2CCastingEquipRe : UEGSCmd
{
	public int inventoryIndex;
	public int slot;
	public bool recastRe;

	public UEGSS2CCastingEquipRe()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_CASTING_EQUIP_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		inventoryIndex = os.unmarshal_int();
		slot = os.unmarshal_int();
		recastRe = os.unmarshal_boolean();
	}
}
