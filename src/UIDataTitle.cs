/// <summary>
/// Holds a title row: name, titleID, imgPath, the unlock and timeLimit texts, titleType, titleColor
/// and titleFightPower, read in that order. name, unlock and timeLimit go through ReadStringByID.
/// </summary>
public class UIDataTitle : UIDataBase
{
	//title
	public string name;
	public int titleID;
	public string imgPath;
	public string unlock;
	public string timeLimit;
	public int titleType;
	public string titleColor;
	public int titleFightPower;

	public UIDataTitle()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		titleID = ReadInt();
		
		imgPath = ReadString();
		
		unlock = ReadStringByID();
		
		timeLimit = ReadStringByID();
		
		titleType = ReadInt();
		
		titleColor = ReadString();
		
		titleFightPower = ReadInt();
		
		return true;
	}

}
