/*
 * Reads a single int, tid, after the base fields and nothing more.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeGetMaidRe : UEGSCmd
{
	public int tid;

	public UEGSS2CHomeGetMaidRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_MAID_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_int();
	}
}
