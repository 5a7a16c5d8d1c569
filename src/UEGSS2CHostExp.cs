/*
 * Reads exp as an int and storeExp as a long, in that order after the base fields.
 */
using GNET.Common;

public class UEGSS2CHostExp : UEGSCmd
{
	public int exp;
	public long storeExp;

	public UEGSS2CHostExp()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_SET_EXP)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		exp = os.unmarshal_int();
		storeExp = os.unmarshal_long();
	}
}
