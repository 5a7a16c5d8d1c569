/*
 * Sends a single tid value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeActiveMaid : UEGSCmd
{
	public int tid;
	public UEGSC2SHomeActiveMaid() : base(176)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);

		return os;
	}
}
