/*
 * Parses a player entering a special state: base fields, the 64-bit player id, then state and
 * param as 32-bit values.
 */
using GNET.Common;

public class UEGSS2CPlayerEnterSpecState : UEGSCmd
{
	public long playerId;
	public int state;
	public int param;

	public UEGSS2CPlayerEnterSpecState()
		: base((int)Cmd.eCmdPlayerEnterSpecState)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerId = os.unmarshal_long();
		state = os.unmarshal_int();
		param = os.unmarshal_int();
	}
}
