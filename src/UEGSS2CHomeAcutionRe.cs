/*
 * Decodes a house record through UEGSS2CSyncHouseInfo.house_info, then world_id and retcode as
 * ints.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeAcutionRe : UEGSCmd
{
	public class Info
	{
		public int statu;
		public long owner_id;
		public int house_id;
		public string owner_name;
		public int price;
		public int auction_over_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			statu = os.unmarshal_int();
			owner_id = os.unmarshal_long();
			house_id = os.unmarshal_int();
			owner_name = os.unmarshal_String("Unicode");
			price = os.unmarshal_int();
			auction_over_time = os.unmarshal_int();
		}
	}

	public UEGSS2CSyncHouseInfo.house_info info;
	public int world_id;
	public int retcode;

	public UEGSS2CHomeAcutionRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_AUCTION_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// A fresh house_info is made on every decode, so a reused instance never keeps fields from
		// an earlier message; world_id and retcode are read only after the nested record has
		// consumed its whole span.
		info = new UEGSS2CSyncHouseInfo.house_info();
		info.UnMarshal(os);
		world_id = os.unmarshal_int();
		retcode = os.unmarshal_int();
	}
}
