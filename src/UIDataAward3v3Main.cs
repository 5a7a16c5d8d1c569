/// <summary>
/// Holds a name read through ReadStringByID and two integer ids, leftTid then rightTid, read in
/// that order after the base fields.
/// </summary>
public class UIDataAward3v3Main : UIDataBase
{
	//award3v3Main//@GenCode
	public string name;
	/// <summary>
	/// 段位
	/// </summary>
	public int leftTid;
	public int rightTid;

	public UIDataAward3v3Main()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();
		
		leftTid = ReadInt();
		
		rightTid = ReadInt();
		
		return true;
	}

}
