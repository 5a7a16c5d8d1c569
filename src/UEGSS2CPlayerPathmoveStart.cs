/*
 * Parses a path-move start, which has the same layout as the segment end: player id, unsigned path
 * tid, segment.
 */
using GNET.Common;

public class UEGSS2CPlayerPathmoveStart : UEGSCmd
{
	public long pid;
	public uint path_tid;
	public int path_segment;

	public UEGSS2CPlayerPathmoveStart()
		: base((int)Cmd.eCmdPlayerPathmoveStart)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		pid = os.unmarshal_long();
		path_tid = os.unmarshal_uint();
		path_segment = os.unmarshal_int();
	}
}
