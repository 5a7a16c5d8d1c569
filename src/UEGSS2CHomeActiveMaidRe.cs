/*
 * Reads tid then index as two ints following the base fields; the order must match the stream.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeActiveMaidRe : UEGSCmd
{
	public int tid;
	public int index;

	public UEGSS2CHomeActiveMaidRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_ACTIVE_MAID_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_int();
		index = os.unmarshal_int();
	}
}
