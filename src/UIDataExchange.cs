//兑换系统信息表
public class UIDataExchange : UIDataBase
{
	//exchange//@GenCode
	public string name;
	public int shop_tid;
	public string icon;
	public int token_type;
	public int token_id;
	public int limitTaskId;
	public string taskPos;
	public string taskErro;
	public int type;
	public int fromIndex;

	public UIDataExchange()
	{
		
	}
	/// <summary>
	/// Reads ten values after the base fields. name and taskErro use ReadStringByID while icon and
	/// taskPos use ReadString, so each string field's reader is part of the expected layout.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadStringByID();
		
		shop_tid = ReadInt();
		
		icon = ReadString();
		
		token_type = ReadInt();
		
		token_id = ReadInt();
		
		limitTaskId = ReadInt();
		
		taskPos = ReadString();
		
		taskErro = ReadStringByID();
		
		type = ReadInt();
		
		fromIndex = ReadInt();
		
		return true;
	}

}
