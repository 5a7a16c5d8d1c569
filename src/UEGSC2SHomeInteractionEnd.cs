/*
 * Adds no fields, so Marshal returns the base stream unchanged.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeInteractionEnd : UEGSCmd
{
	public UEGSC2SHomeInteractionEnd() : base(179)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}
