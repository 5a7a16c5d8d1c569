/// <summary>
/// Holds a name and three integer limits, on level, task and adventure level, read in that order
/// after the base fields.
/// </summary>
public class UIDataGeneralLimit : UIDataBase
{
	//generalLimit//@GenCode
	public string name;
	public int limitLv;
	public int limitTask;
	public int limitAdventureLevel;

	public UIDataGeneralLimit()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadString();
		
		limitLv = ReadInt();
		
		limitTask = ReadInt();
		
		limitAdventureLevel = ReadInt();
		
		return true;
	}

}
