/*
 * Builds a request that appends buffid and then buffcost after whatever the base Marshal writes.
 */
using GNET;
using GNET.Common;

public class UEGSC2SBloodArenaBuffBuy : UEGSCmd
{
	public int buffid;
	public uint buffcost;

	public UEGSC2SBloodArenaBuffBuy() : base(156)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(buffid);
		os.marshal(buffcost);
		return os;
	}
}
