/*
 * Writes world_id and then house_id after the base data, always in that fixed order.
 */
using GNET;
using GNET.Common;

public class UEGSC2SCancelHouseBid : UEGSCmd
{
	public int world_id;
	public int house_id;

	public UEGSC2SCancelHouseBid() : base(171)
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
