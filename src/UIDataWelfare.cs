/// <summary>
/// Holds a welfare page row: titles, icons, UI names, descriptions, a link id, push settings and
/// popup flags. ReadData reads 22 values after the base fields.
/// </summary>
public class UIDataWelfare : UIDataBase
{
	//welfare
	public string name;
	public string title1;
	public string title2;
	public string icon;
	public string icon2;
	public int active_id;
	public string award_ui_name;
	public string buy_ui_name;
	public int pre_notice_time;
	public string desc1;
	public string desc2;
	public string desc3;
	public string desc4;
	public string desc5;
	public string bg;
	public int link_id;
	public int push_priority;
	public string push_award_indexs;
	public string push_award_states;
	public bool hide_if_all_awards_geted;
	public bool pop_if_login_role;
	public string pop_bg;

	public UIDataWelfare()
	{
		
	}
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadStringByID();
		
		title1 = ReadStringByID();
		
		title2 = ReadStringByID();
		
		icon = ReadString();
		
		icon2 = ReadString();
		
		active_id = ReadInt();
		
		award_ui_name = ReadString();
		
		buy_ui_name = ReadString();
		
		pre_notice_time = ReadInt();
		
		desc1 = ReadStringByID();
		
		desc2 = ReadStringByID();
		
		bg = ReadString();
		
		link_id = ReadInt();
		
		push_priority = ReadInt();
		
		push_award_indexs = ReadString();
		
		push_award_states = ReadString();
		
		// desc3 to desc5 are read here, after push_award_states, not beside desc1 and desc2 as
		// declared; the read order, not the field order, must match the data.
		desc3 = ReadStringByID();
		
		desc4 = ReadStringByID();
		
		desc5 = ReadStringByID();
		
		// Both flags treat any value above zero as true.
		hide_if_all_awards_geted = ReadInt() > 0;
		
		pop_if_login_role = ReadInt() > 0;
		
		pop_bg = ReadString();
		
		return true;
	}

}
