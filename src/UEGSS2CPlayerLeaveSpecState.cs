/*
 * Parses a player leaving a special state: base fields, the 64-bit player id, then the 32-bit
 * state.
 */
using GNET.Common;

public class UEGSS2CPlayerLeaveSpecState : UEGSCmd
{
	public long playerId;
	public int state;

	public UEGSS2CPlayerLeaveSpecState()
		: base((int)Cmd.eCmdPlayerLeaveSpecState)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerId = os.unmarshal_long();
		state = os.unmarshal_int();
	}
}
