/*
 * Sends the single int money value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SMainTainMoneyChange : UEGSCmd
{
	public int money;
	public UEGSC2SMainTainMoneyChange() : base(178)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(money);
		
		return os;
	}
}
