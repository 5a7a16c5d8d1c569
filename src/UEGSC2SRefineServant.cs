/*
 * Sends the single uint servantId after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SRefineServant : UEGSCmd
{
	public uint servantId;
	public UEGSC2SRefineServant() : base(92)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(servantId);
		
		return os;
	}
}
