/*
 * Reads a single uint, horcruxId, after the base fields and nothing more.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHorcruxUnlockRe : UEGSCmd
{
	public uint horcruxId;

	public UEGSS2CHorcruxUnlockRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_UNLOCK_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		horcruxId = os.unmarshal_uint();
	}
}
