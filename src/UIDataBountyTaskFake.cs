/// <summary>
/// Holds a bounty task row: a name via ReadStringByID, then taskId, adventureLV, a bgIcon string
/// and traceCondition, read in that order after the base fields.
/// </summary>
public class UIDataBountyTaskFake : UIDataBase
{
	//bountyTaskFake
	public string name;
	public int taskId;
	public int adventureLV;
	public string bgIcon;
	public int traceCondition;

	public UIDataBountyTaskFake()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		taskId = ReadInt();
		
		adventureLV = ReadInt();
		
		bgIcon = ReadString();
		
		traceCondition = ReadInt();
		
		return true;
	}

}
