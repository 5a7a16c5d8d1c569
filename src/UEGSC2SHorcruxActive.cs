/*
 * Writes horcruxId as a uint and then activeType as a byte, after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHorcruxActive : UEGSCmd
{
	public uint horcruxId;
	public byte activeType;
	public UEGSC2SHorcruxActive() : base(184)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(horcruxId);
		os.marshal(activeType);

		return os;
	}
}
