/// <summary>
/// Holds a profession switch row: a name and prof, then a left and a right branch, each with an id,
/// name, description, skin, weapon and animation.
/// </summary>
public class UIDataSwitchProf : UIDataBase
{
	//switchProf
	public string name;
	public int prof;
	public int branchLeft;
	public string branchNameLeft;
	public string branchDesLeft;
	public int skinLeft;
	public int weaponLeft;
	public string animationLeft;
	public int branchRight;
	public string branchNameRight;
	public string branchDesRight;
	public int skinRight;
	public int weaponRight;
	public string animationRight;

	public UIDataSwitchProf()
	{
		
	}
	/// <summary>
	/// Reads all left-branch values before any right-branch ones. In each branch, the name and
	/// description use ReadStringByID and the animation uses ReadString.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		prof = ReadInt();
		
		branchLeft = ReadInt();
		
		branchNameLeft = ReadStringByID();
		
		branchDesLeft = ReadStringByID();
		
		skinLeft = ReadInt();
		
		weaponLeft = ReadInt();
		
		animationLeft = ReadString();
		
		branchRight = ReadInt();
		
		branchNameRight = ReadStringByID();
		
		branchDesRight = ReadStringByID();
		
		skinRight = ReadInt();
		
		weaponRight = ReadInt();
		
		animationRight = ReadString();
		
		return true;
	}

}
