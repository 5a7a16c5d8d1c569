/*
 * Sends the single uint horcruxId after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHorcruxUnlock : UEGSCmd
{
	public uint horcruxId;

	public UEGSC2SHorcruxUnlock() : base(181)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(horcruxId);
		
		return os;
	}
}
