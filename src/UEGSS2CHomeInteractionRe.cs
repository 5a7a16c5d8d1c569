/*
 * Same layout as UEGSS2CHomeInteractionEndRe but with a leading boolean: isEnter is read first,
 * then the ints furniture_index and interaction_index, then the long roleId.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeInteractionRe : UEGSCmd
{
	public bool isEnter;
	public int furniture_index;
	public int interaction_index;
	public long roleId;

	public UEGSS2CHomeInteractionRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INTERACTION_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		isEnter = os.unmarshal_boolean();
		furniture_index = os.unmarshal_int();
		interaction_index = os.unmarshal_int();
		roleId = os.unmarshal_long();
	}
}
