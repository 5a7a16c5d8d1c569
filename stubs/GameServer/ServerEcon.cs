// Stand-in for the game server: the economy part (fast buy, exchange, random shop, auction house, VIP, charge),
// answered from the role's stored state and the client's own records and configs.
using System.Collections.Generic;
using GNET.Common;

public class ServerEcon
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_GET_MIDAS_INFO = 61;
	public const ushort C2S_PLAYER_MIDAS = 62;
	public const ushort C2S_FAST_SHOPPING = 71;				// [u32 itemId][i32 amount]

	// server to client (src/gss2c.cs)
	public const ushort S2C_FAST_SHOPPING_RE = 154;			// [i32 id][u32 count]
	public const ushort S2C_MIDAS_INFO = 230;				// [i16 times_today]
	public const ushort S2C_MIDAS_GET_MONEY = 231;			// [i32 use_cash][i32 use_bindcash][i64 get_money][i16 times_today]

	// the client's record ids (UEDataUtil)
	private const uint VIP_CONFIG_TID = 1478;
	private const uint MIDAS_CONFIG_TID = 2343;

	private static DataMan sData;
	private static System.Random sRandom = new System.Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_GET_MIDAS_INFO:
				server.SendGameData(link, MidasInfo(link.Role));
				return true;
			case C2S_PLAYER_MIDAS:
				OnPlayerMidas(server, link);
				return true;
			case C2S_FAST_SHOPPING:
				OnFastShopping(server, link, (int)data.unmarshal_uint(), data.unmarshal_int());
				return true;
		}
		return false;
	}

	/// <summary>
	/// The item's price is the client's own (ItemPriceConfig.xml): bound cash pays first, then cash,
	/// as the client's check counts them. A count past the item's limit, an item with no price, too
	/// little cash or no room in the bag leaves the state as it was and is not answered.
	/// </summary>
	private static void OnFastShopping(GameServer server, ServerLink link, int tid, int amount)
	{
		ServerRole role = link.Role;
		UEItemPriceConf prices = UEXmlConfigMan.GetInstance().GetConfig<UEItemPriceConf>(UEXmlConfigMan.ConfigType.ItemPrice);
		int price = prices != null ? prices.GetPrice(tid) : 0;
		int maxCount = prices != null ? prices.GetMaxCount(tid) : 0;
		if (price <= 0 || amount <= 0 || (maxCount > 0 && amount > maxCount))
		{
			return;
		}
		long cost = (long)price * amount;
		if (role.BindCash + role.Cash < cost || !role.AddItem(tid, amount))
		{
			return;
		}
		PayCash(role, cost);
		ServerItem.SendChanged(server, link);

		OctetsStreamLE re = Command(S2C_FAST_SHOPPING_RE);
		re.marshal(tid);
		re.marshal((uint)amount);
		server.SendGameData(link, re);
	}

	// bound cash pays first, then cash; what bound cash paid
	private static long PayCash(ServerRole role, long cost)
	{
		long fromBind = System.Math.Min(role.BindCash, cost);
		role.BindCash -= fromBind;
		role.Cash -= cost - fromBind;
		return fromBind;
	}

	// the client's records (src/Resources/Data/records.txt), read once through its DataMan
	private static T Record<T>(uint id) where T : DATA_BASE
	{
		if (sData == null)
		{
			DataMan data = new DataMan();
			data.Init();
			sData = data;
		}
		DATA_TYPE type;
		return sData.GetData(id, ID_SPACE.ID_SPACE_CONFIG, out type) as T;
	}

	private static VIP_CONFIG.VipData VipData(ServerRole role)
	{
		VIP_CONFIG config = Record<VIP_CONFIG>(VIP_CONFIG_TID);
		return config != null && role.VipLevel < config.level_conf.Length ? config.level_conf[role.VipLevel] : null;
	}

	// the golden touches of today; a new day starts at none
	private static int MidasTimes(ServerRole role)
	{
		if (role.MidasDay != System.DateTime.UtcNow.Date)
		{
			role.MidasDay = System.DateTime.UtcNow.Date;
			role.MidasTimes = 0;
		}
		return role.MidasTimes;
	}

	private static OctetsStreamLE MidasInfo(ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_MIDAS_INFO);
		os.marshal((short)MidasTimes(role));
		return os;
	}

	/// <summary>
	/// The day's n-th golden touch costs and gives what the midas record's n-th step says; a
	/// crit multiple comes by its chance. Past the VIP level's touches a day, or short of
	/// diamonds, it is answered with the day's touches unchanged.
	/// </summary>
	private static void OnPlayerMidas(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		MIDAS_CONFIG config = Record<MIDAS_CONFIG>(MIDAS_CONFIG_TID);
		VIP_CONFIG.VipData vip = VipData(role);
		int times = MidasTimes(role);
		if (config == null || vip == null || times >= vip.max_midas_times || times >= config.midas_cost_cash.Length
			|| role.BindCash + role.Cash < config.midas_cost_cash[times])
		{
			server.SendGameData(link, MidasInfo(role));
			return;
		}
		int cost = config.midas_cost_cash[times];
		long money = config.midas_get_money[times] * CritMultiple(config);
		int fromBind = (int)PayCash(role, cost);
		role.MidasTimes++;
		// the diamonds first: the client adds the gain to its money and redraws both; the money
		// that follows sets it as stored
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = Command(S2C_MIDAS_GET_MONEY);
		os.marshal(cost - fromBind);
		os.marshal(fromBind);
		os.marshal(money);
		os.marshal((short)role.MidasTimes);
		server.SendGameData(link, os);
		role.Money += money;
		ServerItem.SendChanged(server, link);
	}

	private static int CritMultiple(MIDAS_CONFIG config)
	{
		double roll = sRandom.NextDouble();
		for (int i = 0; i < config.midasmulti.Length; i++)
		{
			roll -= config.midasmulti[i].ratio;
			if (roll < 0)
			{
				return config.midasmulti[i].multiple;
			}
		}
		return 1;
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}
}
