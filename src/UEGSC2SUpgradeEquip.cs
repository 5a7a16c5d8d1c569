/*
 * Writes inventory_type, equip_index and equip_id after the base data, using the same layout as
 * the casting request.
 */
using GNET;
using GNET.Common;

public class UEGSC2SUpgradeEquip : UEGSCmd
{
	public byte  inventory_type;
	public short equip_index;
	public int equip_id;

	public UEGSC2SUpgradeEquip() : base(158)
	{
    }
	
	public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(inventory_type);
		os.marshal(equip_index);
		os.marshal(equip_id);

		return os;
	}

}
