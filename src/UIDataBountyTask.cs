/// <summary>
/// Bounty task row: the task, the adventure level it needs and its board icon.
/// </summary>
public class UIDataBountyTask : UIDataBase
{
	//bountyTask
	public int taskID;
	public int adventureLV;
	public string bgIcon;

	public UIDataBountyTask()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		taskID = ReadInt();
		
		adventureLV = ReadInt();
		
		bgIcon = ReadString();
		
		return true;
	}

}
