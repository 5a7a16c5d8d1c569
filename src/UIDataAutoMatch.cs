/// <summary>
/// Auto-match row: a dungeon id, the default and selectable level ranges, a description and an
/// entry limit.
/// </summary>
public class UIDataAutoMatch : UIDataBase
{
	//autoMatch
	/// <summary>
	/// 副本中文名称
	/// </summary>
	public string DungeonName;
	/// <summary>
	/// 副本的ID
	/// </summary>
	public uint DungeonId;
	/// <summary>
	/// 默认自动匹配最小等级
	/// </summary>
	public int DefaultCheckMinLv;
	/// <summary>
	/// 默认自动匹配最大等级
	/// </summary>
	public int DefaultCheckMaxLv;
	/// <summary>
	/// 勾选框可选择的最小等级
	/// </summary>
	public int ShowMinLv;
	/// <summary>
	/// 勾选框可选择的最大等级
	/// </summary>
	public int ShowMaxLv;
	public string Desc;
	/// <summary>
	/// 进入副本限制的等级
	/// </summary>
	public int StartNum;

	public UIDataAutoMatch()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		DungeonName = ReadString();
		
		DungeonId = ReadUInt();
		
		// The default min and max come before the selectable min and max. Nothing here checks that
		// min is not greater than max.
		DefaultCheckMinLv = ReadInt();
		
		DefaultCheckMaxLv = ReadInt();
		
		ShowMinLv = ReadInt();
		
		ShowMaxLv = ReadInt();
		
		Desc = ReadStringByID();
		
		StartNum = ReadInt();
		
		return true;
	}

}
