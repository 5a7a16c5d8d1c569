/*
 * Adds no fields, so Marshal returns the base stream unchanged; the class only passes 165 to the
 * base.
 */
using GNET;
using GNET.Common;

public class UEGSC2SBloodArenaWipeOut : UEGSCmd
{

	public UEGSC2SBloodArenaWipeOut() : base(165)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}   
}
