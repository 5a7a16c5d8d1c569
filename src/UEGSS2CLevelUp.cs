/*
 * Reads idPlayer as a long and LV as an int, after the base fields.
 */
using GNET.Common;

public class UEGSS2CLevelUp : UEGSCmd
{
	public long idPlayer;
	public int LV;

	public UEGSS2CLevelUp()
		: base((int)Cmd.eCmdPlayerLevelUp)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idPlayer = os.unmarshal_long();
		LV = os.unmarshal_int();
	}
}
