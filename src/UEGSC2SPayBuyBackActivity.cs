/*
 * Sends the single uint tid after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SPayBuyBackActivity : UEGSCmd
{
	public uint tid;
	
	public UEGSC2SPayBuyBackActivity() : base(159)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);

		return os;
	}
}
