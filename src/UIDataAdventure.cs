/// <summary>
/// Adventure level row: the normal (simple) and gold (hard) upgrade task of one level.
/// </summary>
public class UIDataAdventure : UIDataBase
{
	//adventure
	public int level;
	public string name;
	public int simple_id;
	public int hard_id;
	public string icon;

	public UIDataAdventure()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		level = ReadInt();
		
		name = ReadStringByID();
		
		simple_id = ReadInt();
		
		hard_id = ReadInt();
		
		icon = ReadString();
		
		return true;
	}

}
