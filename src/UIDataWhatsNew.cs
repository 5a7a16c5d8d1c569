/// <summary>
/// Holds a what's-new entry with texts, five textures, five buttons with labels, twenty common
/// texts, and begin and end times. ReadData reads them and then converts the time strings into
/// BeginDateTime and EndDateTime. DoesCurrentTimeDisplay checks those against
/// UETimeUtil.GetServDateTime and ignores isshow.
/// </summary>
public class UIDataWhatsNew : UIDataBase
{
	// whatsNew
	public const int MAX_COMMON_TEXT_COUNT = 20;
	public string name;
	// 活动开始与结束的时间限定
	public bool isshow;
	public string BeginTime;
	public string EndTime;
	public string descTitle;
	public string Texture1;
	public string Texture2;
	public string Texture3;
	public string Texture4;
	public string Texture5;
	public string desc;
	public int button1;
	public int button2;
	public int button3;
	public int button4;
	public int button5;
	public string buttonText1;
	public string buttonText2;
	public string buttonText3;
	public string buttonText4;
	public string buttonText5;
	public string[] commondesc = new string[MAX_COMMON_TEXT_COUNT];
	// 日期字符串转换后的datetime
	public System.DateTime BeginDateTime;
	public System.DateTime EndDateTime;

	public UIDataWhatsNew()
	{

	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();

		// Any nonzero value, including negatives, sets isshow.
		isshow = ReadInt() == 0 ? false : true;

		BeginTime = ReadString();

		EndTime = ReadString();

		descTitle = ReadStringByID();

		Texture1 = ReadString();

		Texture2 = ReadString();

		Texture3 = ReadString();

		Texture4 = ReadString();

		Texture5 = ReadString();

		desc = ReadStringByID();

		// Buttons are read interleaved with their labels, button1 then buttonText1 and so on,
		// unlike the declaration order.
		button1 = ReadInt();

		buttonText1 = ReadStringByID();

		button2 = ReadInt();

		buttonText2 = ReadStringByID();

		button3 = ReadInt();

		buttonText3 = ReadStringByID();

		button4 = ReadInt();

		buttonText4 = ReadStringByID();

		button5 = ReadInt();

		buttonText5 = ReadStringByID();

		for (int i = 0; i < MAX_COMMON_TEXT_COUNT; i++)
		{
			commondesc[i] = ReadStringByID();
		}

		// 日期的转换
		SetDateTime();

		return true;
	}

	/// <summary>
	/// 当前时间判断
	/// </summary>
	/// <returns></returns>
	public bool DoesCurrentTimeDisplay()
	{
		System.DateTime currentTime = UETimeUtil.GetServDateTime();

		// Returns false only when CompareDateTime reports the current time before the begin or
		// after the end; a result of zero at either bound still displays.
		if (CommonUtility.CompareDateTime(currentTime, BeginDateTime) < 0
			|| CommonUtility.CompareDateTime(currentTime, EndDateTime) > 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 进行日期字符串到datetime的转换
	/// </summary>
	private void SetDateTime()
	{
		BeginDateTime = CommonUtility.ConverStringToDateTime(BeginTime, false);
		EndDateTime = CommonUtility.ConverStringToDateTime(EndTime, false);
		// An end time that converts to DateTime.MinValue is replaced by MaxValue, so the entry
		// then has no upper bound.
		if (EndDateTime == System.DateTime.MinValue)
		{
			EndDateTime = System.DateTime.MaxValue;
		}
	}
}
