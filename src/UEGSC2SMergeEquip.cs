/*
 * Writes the equipment index and id, then the material index and id, then slot. Their short, uint
 * and byte types choose the marshal overloads, so changing a type changes what is written.
 */
using GNET;
using GNET.Common;

public class UEGSC2SMergeEquip : UEGSCmd
{
	public short equip_index;
	public uint equip_id;
	public short material_index;
	public uint material_id;
	public byte slot;

	public UEGSC2SMergeEquip() : base(27)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
    {
		OctetsStreamLE os = base.Marshal();
		os.marshal(equip_index);
		os.marshal(equip_id);
		os.marshal(material_index);
		os.marshal(material_id);
		os.marshal(slot);

		return os;
		}
}
