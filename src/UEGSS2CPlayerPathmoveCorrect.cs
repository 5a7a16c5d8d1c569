/*
 * Parses a path-move correction: base fields, the player's 64-bit id, the unsigned path tid, the
 * segment index, then time_acc as a 32-bit value.
 */
using GNET.Common;

public class UEGSS2CPlayerPathmoveCorrect : UEGSCmd
{
	public long pid;
	public uint path_tid;
	public int path_segment;
	public int time_acc;

	public UEGSS2CPlayerPathmoveCorrect()
		: base((int)Cmd.eCmdPlayerPathmoveCorrect)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		pid = os.unmarshal_long();
		path_tid = os.unmarshal_uint();
		path_segment = os.unmarshal_int();
		time_acc = os.unmarshal_int();
	}
}
