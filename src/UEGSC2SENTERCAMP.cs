/*
 * Sends only the base stream, because no fields are added here.
 */
using GNET;
using GNET.Common;

public class UEGSC2SENTERCAMP : UEGSCmd
{
	public UEGSC2SENTERCAMP() : base(194)
	{
    }
	public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}

}
