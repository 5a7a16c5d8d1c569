/*
 * Writes mountID and then slot after the base data, in that order.
 */
using GNET;
using GNET.Common;

public class UEGSC2SMountEquipSlotCultivate : UEGSCmd
{
	public int mountID;
	public int slot;
	public UEGSC2SMountEquipSlotCultivate() : base(188)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(mountID);
		os.marshal(slot);

		return os;
	}
}
