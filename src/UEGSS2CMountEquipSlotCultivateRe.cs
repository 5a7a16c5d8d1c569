/*
 * Reads four ints after the base fields in the order quality, cultivate_num, mountId, slot; the
 * read order must match the stream.
 */
using GNET.Common;

public class UEGSS2CMountEquipSlotCultivateRe : UEGSCmd
{
	public int quality;
	public int cultivate_num;
	public int mountId;
	public int slot;

	public UEGSS2CMountEquipSlotCultivateRe()
		: base((int)gss2c.MOUNT_EQUIP_SLOT_CULTIVATE_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		quality = os.unmarshal_int();
		cultivate_num = os.unmarshal_int();
		mountId = os.unmarshal_int();
		slot = os.unmarshal_int();
	}
}
