/// <summary>
/// Unlock limit row: the general limit it names and the tip shown while it isn't met.
/// </summary>
public class UIDataUnLock : UIDataBase
{
	public int limitId;
	public string errorTip;

	public UIDataUnLock()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		limitId = ReadInt();
		
		errorTip = ReadStringByID();
		
		return true;
	}

}
