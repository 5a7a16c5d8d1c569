/*
 * Sends the single homeType value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeIndoorUpdate : UEGSCmd
{
	public int homeType;
	public UEGSC2SHomeIndoorUpdate() : base(185)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(homeType);
		

		return os;
	}
}
