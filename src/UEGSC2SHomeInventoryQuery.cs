/*
 * Adds no fields, so Marshal returns the base stream unchanged.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeInventoryQuery : UEGSCmd
{
	
	public UEGSC2SHomeInventoryQuery() : base(172)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}


}
