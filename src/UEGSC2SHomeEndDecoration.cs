/*
 * Adds no fields, so Marshal returns the base stream unchanged.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeEndDecoration : UEGSCmd
{

	public UEGSC2SHomeEndDecoration() : base(170)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}

}
