//排行榜
public class UIDataRank : UIDataBase
{
	//rank//@GenCode
	public string name;
	public int type;
	public int fromIndex;

	public UIDataRank()
	{
		
	}
	/// <summary>
	/// Reads name through ReadStringByID, then the integers type and fromIndex, in that order.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();
		
		type = ReadInt();
		
		fromIndex = ReadInt();
		
		return true;
	}

}
