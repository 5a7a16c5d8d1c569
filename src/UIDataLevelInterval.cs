/// <summary>
/// Holds a name with a lowLevel and topLevel integer pair, read in that order after the base
/// fields.
/// </summary>
public class UIDataLevelInterval : UIDataBase
{
	//levelInterval
	public string name;
	public int lowLevel;
	public int topLevel;

	public UIDataLevelInterval()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadString();
		
		lowLevel = ReadInt();
		
		topLevel = ReadInt();
		
		return true;
	}

}
