/// <summary>
/// 加载进度条配置文件表
/// </summary>
public class UIDataLoading : UIDataBase
{
	//loading//@GenCodeNow
	public string name;
	public int level;

	public UIDataLoading()
	{
		
	}
	/// <summary>
	/// Reads name through ReadStringByID and then the integer level, always returning true.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCodeNow
		name = ReadStringByID();

		level = ReadInt();

        return true;
	}

}
