/*
 * Sends the single uint horcruxId after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHorcruxBreak : UEGSCmd
{
	public uint horcruxId;

	public UEGSC2SHorcruxBreak() : base(183)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(horcruxId);

		return os;
	}

}
