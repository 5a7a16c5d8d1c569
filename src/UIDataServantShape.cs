/// <summary>
/// Holds a name read through ReadStringByID and an unsigned tid, read in that order.
/// </summary>
public class UIDataServantShape : UIDataBase
{
	//servantShape
	public string name;
	/// <summary>
	/// 形象ID
	/// </summary>
	public uint tid;

	public UIDataServantShape()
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
