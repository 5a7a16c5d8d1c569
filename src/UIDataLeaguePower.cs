/// <summary>
/// 职位权限表
/// </summary>
public class UIDataLeaguePower : UIDataBase
{
	//league_power//@GenCode
	public string name;
	public int chairman;
	public int vice_chairman;
	public int law_man;
	public int elite;
	public int member;

	public UIDataLeaguePower()
	{
		
	}
	/// <summary>
	/// Reads name through ReadStringByID, then one integer each for chairman, vice_chairman,
	/// law_man, elite and member, in that order. Reordering these reads assigns values to the wrong
	/// position.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();
		
		chairman = ReadInt();
		
		vice_chairman = ReadInt();
		
		law_man = ReadInt();
		
		elite = ReadInt();
		
		member = ReadInt();
		
		return true;
	}

}
