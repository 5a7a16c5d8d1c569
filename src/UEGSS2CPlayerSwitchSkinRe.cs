/*
 * Parses a skin switch reply: base fields, the 64-bit player id, then the unsigned 32-bit skin id.
 */
using GNET.Common;

public class UEGSS2CPlayerSwitchSkinRe : UEGSCmd
{
	public long player_id;
	public uint skin_id;

	public UEGSS2CPlayerSwitchSkinRe()
		: base((int)Cmd.eCmdPlayerSwitchSkinRe)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		player_id = os.unmarshal_long();
		skin_id = os.unmarshal_uint();
	}
}
