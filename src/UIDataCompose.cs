public class UIDataCompose : UIDataBase
{
	//compose
	public string name;
	/// <summary>
	/// 等级
	/// </summary>
	public int lv;
	/// <summary>
	/// 战士系装备
	/// </summary>
	public string warriorEquips;
	/// <summary>
	/// 魔剑士系装备
	/// </summary>
	public string demonEquips;
	/// <summary>
	/// 魔法士系装备
	/// </summary>
	public string mageEquips;
	/// <summary>
	/// 疾魔系装备
	/// </summary>
	public string dangerEquips;
	/// <summary>
	/// 弓箭系装备
	/// </summary>
	public string archerEquips;

	public UIDataCompose()
	{
		
	}
	protected override bool ReadData()
	{
		// The base fields are read first, because every row starts with them.
		base.ReadData();
		
		name = ReadStringByID();
		
		lv = ReadInt();
		
		// The five class strings are raw text and come in this fixed column order.
		warriorEquips = ReadString();
		
		demonEquips = ReadString();
		
		mageEquips = ReadString();
		
		dangerEquips = ReadString();
		
		archerEquips = ReadString();
		
		return true;
	}

}
