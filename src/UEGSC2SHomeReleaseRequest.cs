/*
 * Sends the single requestType value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeReleaseRequest : UEGSCmd
{
	public int requestType;
	public UEGSC2SHomeReleaseRequest() : base(174)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(requestType);

		return os;
	}
}
