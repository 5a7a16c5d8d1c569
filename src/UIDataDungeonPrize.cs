/// <summary>
/// One row of the dungeonPrize table: an item a dungeon may award, shown on its page.
/// </summary>
public class UIDataDungeonPrize : UIDataBase
{
	//dungeonPrize
	public int dungeonId;
	public uint itemId;
	public int count;

	public UIDataDungeonPrize()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		dungeonId = ReadInt();
		
		itemId = ReadUInt();
		
		count = ReadInt();
		
		return true;
	}

}
