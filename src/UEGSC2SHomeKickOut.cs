/*
 * Sends only the base stream, because no fields are added here.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeKickOut : UEGSCmd
{

	public UEGSC2SHomeKickOut() : base(180)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}

}
