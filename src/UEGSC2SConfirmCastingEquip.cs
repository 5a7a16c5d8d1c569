/*
 * Writes the same three fields as the casting request, then isSave, all in declaration order after
 * the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SConfirmCastingEquip : UEGSCmd
{
	public byte inventory_type;
	public short equip_index;
	public int equip_id;
	public bool isSave;
	public UEGSC2SConfirmCastingEquip() : base(162)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(inventory_type);
		os.marshal(equip_index);
		os.marshal(equip_id);
		os.marshal(isSave);

		return os;
	}
}
