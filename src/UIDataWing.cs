/// <summary>
/// Holds a wing row: a name via ReadStringByID, an unsigned tid, float scale and yOffset, desc via
/// ReadString and an unsigned level, read in that order.
/// </summary>
public class UIDataWing : UIDataBase
{
	//wing
	public string name;
	public uint tid;
	public float scale;
	public float yOffset;
	public string desc;
	public uint level;

	public UIDataWing()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		tid = ReadUInt();
		
		scale = ReadFloat();
		
		yOffset = ReadFloat();
		
		desc = ReadString();
		
		level = ReadUInt();
		
		return true;
	}

}
