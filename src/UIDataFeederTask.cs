/// <summary>
/// Holds a single integer task_id read after the base fields.
/// </summary>
public class UIDataFeederTask : UIDataBase
{
	//feederTask//@GenCode
	public int task_id;

	public UIDataFeederTask()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		task_id = ReadInt();
		
		return true;
	}

}
