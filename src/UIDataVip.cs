/// <summary>
/// Holds a VIP level row: a name, a gift id and fifteen privilege entries of six values each,
/// filled by 92 reads after the base fields.
/// </summary>
public class UIDataVip : UIDataBase
{
	//vip//@GenCode
	public string name;
	public int gift_id;
	//特权结构的数组
	public struct PRIVILEGE_STRUCT
	{
		public int privilege_level;
		public string privilege_name;
		public string privilege_desc;
		public string privilege_ico;
		public int privilege_linkid;
		public int privilege_isrecommand;
	}
	public PRIVILEGE_STRUCT[] privilegeInfos = new PRIVILEGE_STRUCT[15];

	public UIDataVip()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		//@GenCode
		name = ReadString();
		
		gift_id = ReadInt();
		
		for ( int i = 0; i < privilegeInfos.Length; i++ )
		{
			// Each element is replaced with a fresh struct and then set through the array index,
			// so the stored element changes rather than a copy.
			privilegeInfos[i] = new PRIVILEGE_STRUCT();
			privilegeInfos[i].privilege_level = ReadInt();
			privilegeInfos[i].privilege_name = ReadStringByID();
			privilegeInfos[i].privilege_desc = ReadStringByID();
			privilegeInfos[i].privilege_ico = ReadString();
			privilegeInfos[i].privilege_linkid = ReadInt();
			privilegeInfos[i].privilege_isrecommand = ReadInt();
		}
		
		return true;
	}

}
