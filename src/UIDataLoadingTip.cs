/// <summary>
/// 加载进度条提示文本配置文件表
/// </summary>
public class UIDataLoadingTip : UIDataBase
{
	//loadingTip//@GenCodeNow
	public string name;
	public int img;
	public string Tip;

	public UIDataLoadingTip()
	{
		
	}
	/// <summary>
	/// Reads name with ReadString, then the integer img, then Tip through ReadStringByID, in that
	/// order; always returns true.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCodeNow
		name = ReadString();

		img = ReadInt();

		Tip = ReadStringByID();

        return true;
	}

}
