/*
 * Marshal adds nothing beyond the base stream; the class only passes 166 to its base.
 */
using GNET;
using GNET.Common;

public class UEGSC2SClearOpenServerActivity : UEGSCmd
{

	public UEGSC2SClearOpenServerActivity() : base(166)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}
