/// <summary>
/// Holds a name read through ReadStringByID and a bgIcon read through ReadString, in that order.
/// </summary>
public class UIDataBountyTaskTarget : UIDataBase
{
	//bountyTaskTarget
	public string name;
	public string bgIcon;

	public UIDataBountyTaskTarget()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		bgIcon = ReadString();
		
		return true;
	}

}
