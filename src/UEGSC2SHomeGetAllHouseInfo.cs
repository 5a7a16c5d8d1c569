/*
 * Adds no fields, so Marshal returns the base stream unchanged.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeGetAllHouseInfo : UEGSCmd
{

	public UEGSC2SHomeGetAllHouseInfo() : base(168)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}
