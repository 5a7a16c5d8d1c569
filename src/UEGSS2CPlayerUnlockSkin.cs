/*
 * Parses a skin unlock: base fields, the unsigned skin id, then its 32-bit end time.
 */
using GNET.Common;

public class UEGSS2CPlayerUnlockSkin : UEGSCmd
{
	public uint skin_id;
	public int end_time;

	public UEGSS2CPlayerUnlockSkin()
		: base((int)gss2c.PLAYER_UNLOCK_SKIN)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		skin_id = os.unmarshal_uint();
		end_time = os.unmarshal_int();
	}
}
