/// <summary>
/// Holds a name and an idList string, both read with ReadString and stored unparsed.
/// </summary>
public class UIDataDailyTaskConf : UIDataBase
{
	//dailyTaskConf
	public string name;
	public string idList;

	public UIDataDailyTaskConf()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadString();
		
		idList = ReadString();
		
		return true;
	}

}
