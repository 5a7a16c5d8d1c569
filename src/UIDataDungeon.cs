/// <summary>
/// One row of the dungeon table: a dungeon with its single-player (sp_id) and team (mp_id)
/// instance ids; the rows come in groups, one group a dungeon kind.
/// </summary>
public class UIDataDungeon : UIDataBase
{
	//dungeon
	public string name;
	public int sp_id;
	public int mp_id;
	public int level;
	public string desc;
	public string icon;

	public UIDataDungeon()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		sp_id = ReadInt();
		
		mp_id = ReadInt();
		
		level = ReadInt();
		
		desc = ReadStringByID();
		
		icon = ReadString();
		
		return true;
	}

}
