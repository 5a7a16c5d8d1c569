/// <summary>
/// Daily or weekly task row (task_type 0 daily, 1 weekly), its score goal, up to three awards (AwardType numbers) and its help: help_type 0 opens a UI by link operation id, 1 walks to "map,x,y,z".
/// </summary>
public class UIDataDailyTask : UIDataBase
{
	//dailyTask
	public int taskID;
	public int task_type;
	public string name;
	public string des;
	public int maxScore;
	public int awardType1;
	public int awardID1;
	public int awardCount1;
	public int awardType2;
	public int awardID2;
	public int awardCount2;
	public int awardType3;
	public int awardID3;
	public int awardCount3;
	public int help_type;
	public string help_content;

	public UIDataDailyTask()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		taskID = ReadInt();
		
		task_type = ReadInt();
		
		name = ReadStringByID();
		
		des = ReadStringByID();
		
		maxScore = ReadInt();
		
		awardType1 = ReadInt();
		
		awardID1 = ReadInt();
		
		awardCount1 = ReadInt();
		
		awardType2 = ReadInt();
		
		awardID2 = ReadInt();
		
		awardCount2 = ReadInt();
		
		awardType3 = ReadInt();
		
		awardID3 = ReadInt();
		
		awardCount3 = ReadInt();
		
		help_type = ReadInt();
		
		help_content = ReadString();
		
		return true;
	}

}
