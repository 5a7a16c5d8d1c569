/// <summary>
/// Holds two integers, param and ArenaId, then five floats: x, y, z, length and width, read in that
/// order. Unlike most rows here, it reads no name.
/// </summary>
public class UIDataChaosWar : UIDataBase
{
	//chaosWar//@GenCode
	public int param;
	public int ArenaId;
	public float x;
	public float y;
	public float z;
	public float length;
	public float width;

	public UIDataChaosWar()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		param = ReadInt();

		ArenaId = ReadInt();

		x = ReadFloat();

		y = ReadFloat();

		z = ReadFloat();

		length = ReadFloat();

		width = ReadFloat();

		return true;
	}

}
