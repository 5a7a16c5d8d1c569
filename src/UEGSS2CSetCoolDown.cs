/*
 * Parses a cooldown setting: base fields, the cooldown index, then its time, both 32-bit.
 */
using GNET.Common;

public class UEGSS2CSetCoolDown : UEGSCmd
{
	public int idx;
	public int cdTime;

	public UEGSS2CSetCoolDown()
		: base((int)gss2c.SET_COOLDOWN)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idx = os.unmarshal_int();
		cdTime = os.unmarshal_int();
	}
}
