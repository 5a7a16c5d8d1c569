using GNET.Common;

/// <summary>
/// A servant's changed details in a game-server command: [u32 tid][i32 level][i64 exp][u8 star]
/// [u8 state], little-endian.
/// </summary>
public class InfoServant
{
	public uint tid;
	public int level;
	public long exp;
	public byte star;
	public byte state;

	public void UnMarshal(OctetsStreamLE os)
	{
		tid = os.unmarshal_uint();
		level = os.unmarshal_int();
		exp = os.unmarshal_long();
		star = os.unmarshal_byte();
		state = os.unmarshal_byte();
	}
}
