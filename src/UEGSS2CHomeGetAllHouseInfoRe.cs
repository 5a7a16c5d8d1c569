/*
 * Decodes a count-prefixed list of house records: an int count, then that many House_Info entries,
 * each filled by House_Info.UnMarshal.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeGetAllHouseInfoRe : UEGSCmd
{
	public class House_Info
	{
		public int world_id;
		public int house_id;
		public int house_type;
		public int tid;
		public int house_state;
		public long role_id;
		public string owner_name;
		public int price;
		public int auction_over_time;

		/// <summary>
		/// Fields are read in wire order; role_id is a long and owner_name a string decoded with
		/// the "Unicode" encoding name, placed between role_id and price.
		/// </summary>
		public void UnMarshal(OctetsStreamLE os)
		{
			world_id = os.unmarshal_int();
			house_id = os.unmarshal_int();
			house_type = os.unmarshal_int();
			tid = os.unmarshal_int();
			house_state = os.unmarshal_int();
			role_id = os.unmarshal_long();
			owner_name = os.unmarshal_String("Unicode");
			price = os.unmarshal_int();
			auction_over_time = os.unmarshal_int();
		}
	}

	public House_Info[] infos;

	public UEGSS2CHomeGetAllHouseInfoRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_ALL_HOUSE_INFO_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int infos_count = os.unmarshal_int();
		// The count is not stored; infos.Length carries it, and a zero count gives an empty array.
		infos = new House_Info[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new House_Info();
			infos[i].UnMarshal(os);
		}
	}
}
