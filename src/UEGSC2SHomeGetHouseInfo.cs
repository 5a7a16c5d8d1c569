/*
 * Writes world_id and then house_id after the base data, in that fixed order.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeGetHouseInfo : UEGSCmd
{
	public int world_id;
	public int house_id;

	public UEGSC2SHomeGetHouseInfo() : base(167)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(world_id);
		os.marshal(house_id);
		return os;
	}   

}
