/*
 * Adds no fields, so Marshal returns the base stream unchanged.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeBeginDecoration : UEGSCmd
{

	public UEGSC2SHomeBeginDecoration() : base(169)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}

}
