/*
 * Writes inventory_type, equip_index and equip_id after the base data. The type of each field
 * decides which marshal overload is used.
 */
using GNET;
using GNET.Common;

public class UEGSC2SCastingEquip : UEGSCmd
{
	public byte  inventory_type;
	public short equip_index;
	public int   equip_id;

	public UEGSC2SCastingEquip() : base(161)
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
