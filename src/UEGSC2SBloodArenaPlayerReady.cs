/*
 * Sends only what the base Marshal writes, because this message adds no fields.
 */
using GNET;
using GNET.Common;

public class UEGSC2SBloodArenaPlayerReady : UEGSCmd
{

	public UEGSC2SBloodArenaPlayerReady() : base(155)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}
