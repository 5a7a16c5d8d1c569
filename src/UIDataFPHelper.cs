/// <summary>
/// Holds a per-level fight power row: a name and level, then six groups for equip, skill, servant,
/// mount, wing and gem. Each group is an integer value, a float weight and an integer star length.
/// </summary>
public class UIDataFPHelper : UIDataBase
{
	//FPHelper//@GenCode
	public string name;
	public int level;
	public int equipFP;
	public float equipFPWeight;
	public int equipFPStarLength;
	public int skillFP;
	public float skillFPWeight;
	public int skillFPStarLength;
	public int servantFP;
	public float servantFPWeight;
	public int servantFPStarLength;
	public int mountFP;
	public float mountFPWeight;
	public int mountFPStarLength;
	public int wingFP;
	public float wingFPWeight;
	public int wingFPStarLength;
	public int gemFP;
	public float gemFPWeight;
	public int gemFPStarLength;

    public UIDataFPHelper()
	{
		
	}
	/// <summary>
	/// Reads 20 values, each group as int, float, int in that order. Adding a group means adding
	/// all three reads at the matching position in the layout.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadString();
		
		level = ReadInt();
		
		equipFP = ReadInt();
		
		equipFPWeight = ReadFloat();
		
		equipFPStarLength = ReadInt();
		
		skillFP = ReadInt();
		
		skillFPWeight = ReadFloat();
		
		skillFPStarLength = ReadInt();
		
		servantFP = ReadInt();
		
		servantFPWeight = ReadFloat();
		
		servantFPStarLength = ReadInt();
		
		mountFP = ReadInt();
		
		mountFPWeight = ReadFloat();
		
		mountFPStarLength = ReadInt();
		
		wingFP = ReadInt();
		
		wingFPWeight = ReadFloat();
		
		wingFPStarLength = ReadInt();
		
		gemFP = ReadInt();
		
		gemFPWeight = ReadFloat();
		
		gemFPStarLength = ReadInt();

		return true;
	}

}
