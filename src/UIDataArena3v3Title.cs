/// <summary>
/// Arena title row. The rank field is a string, not a number.
/// </summary>
public class UIDataArena3v3Title : UIDataBase
{
	//arena3v3Title//@GenCode
	public string name;
	public int titleId;
	/// <summary>
	/// 图片
	/// </summary>
	public string iconSp;
	/// <summary>
	/// 星级
	/// </summary>
	public int starLv;
	/// <summary>
	/// 主城图标
	/// </summary>
	public string rank;

	public UIDataArena3v3Title()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();
		
		titleId = ReadInt();
		
		// The icon comes before the star level, and the rank string is read last.
		iconSp = ReadString();
		
		starLv = ReadInt();
		
		rank = ReadString();
		
		return true;
	}

}
