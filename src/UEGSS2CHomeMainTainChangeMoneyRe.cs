/*
 * Reads money as an int and then result as a boolean; the int comes first in the stream.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeMainTainChangeMoneyRe : UEGSCmd
{
	public int money;
	public bool result;

	public UEGSS2CHomeMainTainChangeMoneyRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_MAINTAIN_CHANGE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		money = os.unmarshal_int();
		result = os.unmarshal_boolean();
	}
}
