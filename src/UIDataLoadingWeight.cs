/// <summary>
/// 加载进度条随机权重配置文件表
/// </summary>
public class UIDataLoadingWeight : UIDataBase
{
	//loadingWeight//@GenCodeNow
	public string name;
	/// <summary>
	/// Ten integer weights numbered 0 to 9, stored as separate fields rather than as an array.
	/// </summary>
	public int ImgWeight0;
	public int ImgWeight1;
	public int ImgWeight2;
	public int ImgWeight3;
	public int ImgWeight4;
	public int ImgWeight5;
	public int ImgWeight6;
	public int ImgWeight7;
	public int ImgWeight8;
	public int ImgWeight9;

	public UIDataLoadingWeight()
	{
		
	}
	/// <summary>
	/// Reads name, then ImgWeight0 through ImgWeight9 in order, eleven values after the base
	/// fields. The weights are neither summed nor checked here.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCodeNow
		name = ReadString();

		ImgWeight0 = ReadInt();

		ImgWeight1 = ReadInt();

		ImgWeight2 = ReadInt();

		ImgWeight3 = ReadInt();

		ImgWeight4 = ReadInt();

		ImgWeight5 = ReadInt();

		ImgWeight6 = ReadInt();

		ImgWeight7 = ReadInt();

		ImgWeight8 = ReadInt();

		ImgWeight9 = ReadInt();

        return true;
	}

}
