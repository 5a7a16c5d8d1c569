/// <summary>
/// Holds one activity award row: a name, timing settings, an award condition with two integer
/// parameters, and nine list fields kept as raw, unparsed strings. ReadData fills them after the
/// base fields.
/// </summary>
public class UIDataActivityAwardTempl : UIDataBase
{
	//activity
	public string name;
	public int open_time_type;
	public string time_begin;
	public string time_end;
	public int delay;
	public int period;
	public int award_cond;
	public int award_cond_param1;
	public int award_cond_param2;
	public string threshold_list;
	public string award_content_id_list;
	public string award_double_vip_list;
	public string award_charge_id_list;
	public string award_show_vip_level;
	public string award_number_list;
	public string award_price_list;
	public string award_ori_price_list;
	public string award_weight_list;

	public UIDataActivityAwardTempl()
	{
		
	}
	/// <summary>
	/// Consumes eighteen values in declaration order, every string through ReadString. Moving or
	/// dropping a read shifts each later field onto the wrong value.
	/// </summary>
	protected override bool ReadData()
	{
		base.ReadData();
		
		name = ReadString();
		
		open_time_type = ReadInt();
		
		time_begin = ReadString();
		
		time_end = ReadString();
		
		delay = ReadInt();
		
		period = ReadInt();
		
		award_cond = ReadInt();
		
		award_cond_param1 = ReadInt();
		
		award_cond_param2 = ReadInt();
		
		threshold_list = ReadString();
		
		award_content_id_list = ReadString();
		
		award_double_vip_list = ReadString();
		
		award_charge_id_list = ReadString();
		
		award_show_vip_level = ReadString();
		
		award_number_list = ReadString();
		
		award_price_list = ReadString();
		
		award_ori_price_list = ReadString();
		
		award_weight_list = ReadString();
		
		return true;
	}

}
