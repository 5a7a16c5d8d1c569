/*
 * Carries no fields of its own; UnMarshal reads only what the base class reads.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeOwnerObtainResult : UEGSCmd
{
	public UEGSS2CHomeOwnerObtainResult()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_OWNER_OBTAIN_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
