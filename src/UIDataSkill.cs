/// <summary>
/// One row of the skill table: a skill shown on the skill pages, in its profession and branch.
/// </summary>
public class UIDataSkill : UIDataBase
{
	//skill
	public string name;
	public int skillId;
	public int profession;
	public int branch;
	public string desc;

	public UIDataSkill()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		skillId = ReadInt();
		
		profession = ReadInt();
		
		branch = ReadInt();
		
		desc = ReadStringByID();
		
		return true;
	}

}
