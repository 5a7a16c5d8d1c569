/// <summary>
/// Holds a servant skill row: a name, an unsigned tid, then two text-and-number pairs. The texts
/// use ReadStringByID, while descNum and compDescNum use ReadString.
/// </summary>
public class UIDataServantSkill : UIDataBase
{
	//servantSkill
	public string name;
	public uint tid;
	public string useDesc;
	public string descNum;
	public string compDesc;
	public string compDescNum;

	public UIDataServantSkill()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		tid = ReadUInt();
		
		useDesc = ReadStringByID();
		
		descNum = ReadString();
		
		compDesc = ReadStringByID();
		
		compDescNum = ReadString();
		
		return true;
	}

}
