/// <summary>
/// Holds a mount row: a name, an unsigned tid, float scale and yOffset, then a description and
/// three unlock texts. All texts are read through ReadStringByID, in declaration order.
/// </summary>
public class UIDataMount : UIDataBase
{
	//mount
	public string name;
	public uint tid;
	public float scale;
	public float yOffset;
	public string desc;
	public string unlockDes1;
	public string unlockDes2;
	public string unlockDes3;

	public UIDataMount()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		tid = ReadUInt();
		
		scale = ReadFloat();
		
		yOffset = ReadFloat();
		
		desc = ReadStringByID();
		
		unlockDes1 = ReadStringByID();
		
		unlockDes2 = ReadStringByID();
		
		unlockDes3 = ReadStringByID();
		
		return true;
	}

}
