/*
 * Parses an equipment upgrade reply: base fields, then the inventory index, the slot and the
 * level, all 32-bit.
 */
using GNET.Common;

public class UEGSS2CUpgradeEquipRe : UEGSCmd
{
	public int inventoryIndex;
	public int slot;
	public int level;

	public UEGSS2CUpgradeEquipRe()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_UPGRADE_EQUIP_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		inventoryIndex = os.unmarshal_int();
		slot = os.unmarshal_int();
		level = os.unmarshal_int();
	}
}
