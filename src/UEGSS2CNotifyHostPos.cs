/*
 * Reads reason as one byte, then inst_id as an int, after the base fields.
 */
using GNET.Common;

public class UEGSS2CNotifyHostPos : UEGSCmd
{
	public byte reason;
	public int inst_id;

	public UEGSS2CNotifyHostPos()
		: base((int)gss2c.NOTIFY_HOST_POS)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		reason = os.unmarshal_byte();
		inst_id = os.unmarshal_int();
	}
}
