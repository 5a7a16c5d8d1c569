/*
 * Writes house_type and then world_id after the base data, in that order.
 */
using GNET;
using GNET.Common;

public class UEGSC2SNormalHouseBuy : UEGSCmd
{

	public int house_type;
	public int world_id;
	public UEGSC2SNormalHouseBuy() : base(173)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();

		os.marshal(house_type);
		os.marshal(world_id);
		
		return os;
	}

}
