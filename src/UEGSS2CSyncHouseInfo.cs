/*
 * Parses a list of houses: after the base fields, a 32-bit count and that many house_info records.
 * Each record holds owner id, house id, owner name, status, VIP level, price and auction end time.
 */
using GNET;
using GNET.Common;

public class UEGSS2CSyncHouseInfo : UEGSCmd
{
	public class house_info
	{
		public long owner_id;
		public int house_id;
		public string owner_name;
		public int statu;
		public int vip_level;
		public int price;
		public int auction_over_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			owner_id = os.unmarshal_long();
			house_id = os.unmarshal_int();
			// The name sits in the middle of the record, so the four ints after it are read only
			// once the string has been consumed.
			owner_name = os.unmarshal_String("Unicode");
			statu = os.unmarshal_int();
			vip_level = os.unmarshal_int();
			price = os.unmarshal_int();
			auction_over_time = os.unmarshal_int();
		}
	}

	public house_info[] infos;

	public UEGSS2CSyncHouseInfo()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOUSE_INFOS)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int infos_count = os.unmarshal_int();
		// A count of 0 gives an empty array.
		infos = new house_info[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new house_info();
			infos[i].UnMarshal(os);
		}
	}
}
