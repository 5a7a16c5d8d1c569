/*
 * Parses a long cooldown: base fields, two 32-bit values (timestamp, then id), then cd_type and
 * limit_count as unsigned 16-bit values.
 */
using GNET.Common;

public class UEGSS2CSetLongCoolDown : UEGSCmd
{
	public int timestamp;
	public int id;
	public ushort cd_type;
	public ushort limit_count;

	public UEGSS2CSetLongCoolDown()
		: base((int)gss2c.SET_LONG_COOLDOWN)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		timestamp = os.unmarshal_int();
		id = os.unmarshal_int();
		cd_type = os.unmarshal_ushort();
		limit_count = os.unmarshal_ushort();
	}
}
