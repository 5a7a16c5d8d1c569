/*
 * Writes two int indices and then roleId after the base data. Because roleId is a long, a
 * different marshal overload writes it than the int fields.
 */
using GNET;
using GNET.Common;

public class UEGSC2SHomeInteraction : UEGSCmd
{
	
	public int furniture_index;
	public int interaction_index;
	public long roleId;

	public UEGSC2SHomeInteraction() : base(177)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(furniture_index);
		os.marshal(interaction_index);
		os.marshal(roleId);

		return os;
	}
}
