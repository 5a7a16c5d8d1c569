/*
 * Decodes one house record by reusing UEGSS2CHomeGetAllHouseInfoRe.House_Info, so the layout is
 * whatever that type's UnMarshal reads: world_id, house_id, house_type, tid, house_state, role_id,
 * owner_name, price, auction_over_time.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeGetHouseInfoRE : UEGSCmd
{
	public class Info
	{
		public int tid;
		public int house_type;
		public int house_id;
		public int world_id;
		public int house_state;
		public string owner_name;
		public long role_id;
		public int price;
		public int auction_over_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_int();
			house_type = os.unmarshal_int();
			house_id = os.unmarshal_int();
			world_id = os.unmarshal_int();
			house_state = os.unmarshal_int();
			owner_name = os.unmarshal_String("Unicode");
			role_id = os.unmarshal_long();
			price = os.unmarshal_int();
			auction_over_time = os.unmarshal_int();
		}
	}

	public UEGSS2CHomeGetAllHouseInfoRe.House_Info info;

	public UEGSS2CHomeGetHouseInfoRE()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_HOUSE_INFO_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// Only the nested House_Info is read after the base fields, so a change to that type's
		// field order changes this message's decoding too.
		info = new UEGSS2CHomeGetAllHouseInfoRe.House_Info();
		info.UnMarshal(os);
	}
}
