/// <summary>
/// One row of the servantItem table: a servant of the collection, in the order it is shown.
/// </summary>
public class UIDataServantItem : UIDataBase
{
	//servantItem
	public string name;
	/// <summary>
	/// 灵侍ID (SERVANT_CONFIG)
	/// </summary>
	public uint tid;

	public UIDataServantItem()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		tid = ReadUInt();
		
		return true;
	}

}
