/*
 * Parses a player entering a slice by reading the base fields, then a new UEGSS2CPlayerInfo.Info
 * record in that type's layout.
 */
using GNET.Common;

public class UEGSS2CPlayerEnterSlice : UEGSCmd
{
	public UEGSS2CPlayerInfo.Info info;

	public UEGSS2CPlayerEnterSlice()
		: base((int)UEGSCmdOpcode.GSCMD_PLAYER_ENTER_SLICE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info = new UEGSS2CPlayerInfo.Info();
		info.UnMarshal(os);
	}
}
