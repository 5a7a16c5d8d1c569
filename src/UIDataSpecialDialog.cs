/// <summary>
/// 特殊弹窗配置
/// </summary>
public class UIDataSpecialDialog : UIDataBase
{
	//specialDialog//@GenCode
	public string name;
	public int saveOnLoad;
	//载入缓存的等级条件
	public int saveOnLoadLevel;
	//载入缓存的等级比较形式，大于或小于
	public bool saveOnLoadIsBigger;
	//界面关闭时存入缓存
	public int saveOnBtnClose;

	public UIDataSpecialDialog()
	{
		
	}
    /// <summary>
    /// Returns false whenever saveOnLoad is zero or less. Otherwise, a playerLevel of zero or less
    /// returns true without checking the threshold, and any higher level is compared inclusively
    /// against saveOnLoadLevel. For example, with a level of 30 and saveOnLoadIsBigger set, 30
    /// gives true and 29 gives false; without the flag, 31 gives false.
    /// </summary>
    public bool IsSaveOnLoad(int playerLevel)
    {
        if (saveOnLoad > 0)
        {
            if (playerLevel <= 0)
            {
                return true;
            }
            else if (saveOnLoadIsBigger)
            {
                return playerLevel >= saveOnLoadLevel;
            }
            else
            {
                return playerLevel <= saveOnLoadLevel;
            }
        }
        else
        {
            return false;
        }
    }
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadString();
		
		saveOnLoad = ReadInt();
		
		saveOnLoadLevel = ReadInt();
		
		// Only exactly 1 sets the flag; 2 or -1 read as false.
		saveOnLoadIsBigger = ReadInt() == 1;
		
		saveOnBtnClose = ReadInt();
		
		return true;
	}

}
