/*
 * Reads furniture_index and interaction_index as ints, then roleId as a long, after the base
 * fields; the widths and order must match the stream.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeInteractionEndRe : UEGSCmd
{
	public int furniture_index;
	public int interaction_index;
	public long roleId;

	public UEGSS2CHomeInteractionEndRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INTERACTION_END_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		furniture_index = os.unmarshal_int();
		interaction_index = os.unmarshal_int();
		roleId = os.unmarshal_long();
	}
}
