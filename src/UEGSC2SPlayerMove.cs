using GNET;

/// <summary>
/// Message 246: a move stamp of the host (UEHostMove): where it is, the way it faces, the time (ms)
/// it moved since the last stamp, its speed, and the move flags (32: it stopped there; the special
/// move in the low 4 bits).
/// </summary>
public class UEGSC2SPlayerMove : UEGSCmd
{
	public float pos_x;
	public float pos_y;
	public float pos_z;
	public byte dir;
	public ushort use_time;
	public float speed;
	public byte move_flags;

	public UEGSC2SPlayerMove() : base(246)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(pos_x);
		os.marshal(pos_y);
		os.marshal(pos_z);
		os.marshal(dir);
		os.marshal(use_time);
		os.marshal(speed);
		os.marshal(move_flags);
		return os;
	}
}
