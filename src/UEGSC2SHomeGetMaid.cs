/*
 * Sends a single tid value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeGetMaid : UEGSCmd
{
	public int tid;
	public UEGSC2SHomeGetMaid() : base(175)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);

		return os;
	}
}
