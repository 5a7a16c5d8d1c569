/// <summary>
/// Holds an auction category row: a name read through ReadStringByID, then three integer type
/// fields read in declaration order.
/// </summary>
public class UIDataAuctionType : UIDataBase
{
	//auctionType
	public string name;
	public int type1;
	public int type2;
	public int type3;

	public UIDataAuctionType()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		type1 = ReadInt();
		
		type2 = ReadInt();
		
		type3 = ReadInt();
		
		return true;
	}

}
