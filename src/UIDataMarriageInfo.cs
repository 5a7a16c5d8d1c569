/// <summary>
/// Holds a marriage system name and four skill slots, each with a name, icon and description.
/// ReadData reads 13 values after the base fields, slot by slot. Names and descriptions go through
/// ReadStringByID and icons through ReadString, so one slot's three values sit together in the
/// stream.
/// </summary>
public class UIDataMarriageInfo : UIDataBase
{
	/// <summary>
	/// 婚姻系统名称
	/// </summary>
	public string MarryName;
	public string SKillName1;
	public string SkillIcon1;
	public string SkillDesc1;
	public string SKillName2;
	public string SkillIcon2;
	public string SkillDesc2;
	public string SKillName3;
	public string SkillIcon3;
	public string SkillDesc3;
	public string SKillName4;
	public string SkillIcon4;
	public string SkillDesc4;

	public UIDataMarriageInfo()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		MarryName = ReadStringByID();
		
		SKillName1 = ReadStringByID();
		
		SkillIcon1 = ReadString();
		
		SkillDesc1 = ReadStringByID();
		
		SKillName2 = ReadStringByID();
		
		SkillIcon2 = ReadString();
		
		SkillDesc2 = ReadStringByID();
		
		SKillName3 = ReadStringByID();
		
		SkillIcon3 = ReadString();
		
		SkillDesc3 = ReadStringByID();
		
		SKillName4 = ReadStringByID();
		
		SkillIcon4 = ReadString();
		
		SkillDesc4 = ReadStringByID();

		return true;
	}
}
