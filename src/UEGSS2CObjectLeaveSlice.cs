using GNET.Common;

/// <summary>
/// An object leaves sight (a player logged out or left the instance, an NPC or matter is gone).
/// </summary>
public class UEGSS2CObjectLeaveSlice : UEGSCmd
{
	public long id;

	public UEGSS2CObjectLeaveSlice()
		: base((int)UEGSCmdOpcode.GSCMD_OBJECT_LEAVE_SLICE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
	}
}
