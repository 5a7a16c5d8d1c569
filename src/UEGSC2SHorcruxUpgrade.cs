/*
 * Sends the single uint horcruxId after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHorcruxUpgrade : UEGSCmd
{
	public uint horcruxId;

	public UEGSC2SHorcruxUpgrade() : base(182)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(horcruxId);

		return os;
	}
}
