/*
 * Parses a death notice: base fields, then the dead player's id and the killer's id, both 64-bit.
 */
using GNET.Common;

public class UEGSS2CPlayerDied : UEGSCmd
{
	public long idPlayer;
	public long idKiller;

	public UEGSS2CPlayerDied()
		: base((int)Cmd.eCmdPlayerDied)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idPlayer = os.unmarshal_long();
		idKiller = os.unmarshal_long();
	}
}
