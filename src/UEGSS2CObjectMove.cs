using GNET.Common;

/// <summary>
/// Another object moves: to pos, facing dir, in use_time ms at most at speed (m/s); the move flags
/// as the player's (32: it stops there).
/// </summary>
public class UEGSS2CObjectMove : UEGSCmd
{
	public long id;
	public UnityEngine.Vector3 pos;
	public byte dir;
	public ushort use_time;
	public float speed;
	public uint move_flags;

	public UEGSS2CObjectMove()
		: base((int)UEGSCmdOpcode.GSCMD_OBJECT_MOVE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		id = os.unmarshal_long();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		dir = os.unmarshal_byte();
		use_time = os.unmarshal_ushort();
		speed = os.unmarshal_float();
		move_flags = os.unmarshal_uint();
	}
}
