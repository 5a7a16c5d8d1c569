/// <summary>
/// Skin row: the skin template id, its name and icon.
/// </summary>
public class UIDataSkin : UIDataBase
{
	//skin
	public int tid;
	public string name;
	public string icon;
	public int skinType;

	public UIDataSkin()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		tid = ReadInt();
		
		name = ReadStringByID();
		
		icon = ReadString();
		
		skinType = ReadInt();
		
		return true;
	}

}
