/*
 * Parses speed updates: base fields, two floats for speed and mount speed, then fly_speed as a
 * 32-bit integer rather than a float.
 */
using GNET.Common;

public class UEGSS2CUpdateSelfSpeed : UEGSCmd
{
	public float speed;
	public float mount_speed;
	public int fly_speed;

	public UEGSS2CUpdateSelfSpeed()
		: base((int)gss2c.UPDATE_SELF_SPEED)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		speed = os.unmarshal_float();
		mount_speed = os.unmarshal_float();
		fly_speed = os.unmarshal_int();
	}
}
