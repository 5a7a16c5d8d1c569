// Stand-in for the game server: the economy (fast buy, exchange, random shop, auction house, VIP, charge),
// answered from the role's stored state and the client's own records and configs.
using System.Collections.Generic;
using System.IO;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerEcon
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_AUCTION_OP = 60;				// [u32 cmdID][u32 len][len bytes]: UEC2SCmd's AUCTION_OP_*
	public const ushort C2S_GET_MIDAS_INFO = 61;
	public const ushort C2S_PLAYER_MIDAS = 62;
	public const ushort C2S_FAST_SHOPPING = 71;				// [u32 itemId][i32 amount]
	public const ushort C2S_REFRESH_RANDOM_STORE = 88;		// [i32 store_id]
	public const ushort C2S_PLAYER_EXCHANGE = 123;			// [i32 store_tid][i32 item_tid]: an exchange entry of the store

	// server to client (src/gss2c.cs)
	public const ushort S2C_FAST_SHOPPING_RE = 154;			// [i32 id][u32 count]
	public const ushort S2C_RANDOM_STORE_DATA = 188;		// [u8 isTimeUpRefresh][u32 n]([u32 store_id][u32 m]([u32 entry]) x m) x n
	public const ushort S2C_MIDAS_INFO = 230;				// [i16 times_today]
	public const ushort S2C_MIDAS_GET_MONEY = 231;			// [i32 use_cash][i32 use_bindcash][i64 get_money][i16 times_today]
	public const ushort S2C_EXCHANGE_LIMIT_ITEM_INFO = 284;	// [i32 n]([i32 id][i32 count][i32 limit]) x n
	public const ushort S2C_LONG_COOLDOWN_DATA = 365;		// [i32 n]([i32 id][u16 cd_type][u16 count][i32 timestamp]) x n
	public const ushort S2C_SET_LONG_COOLDOWN = 366;		// [i32 timestamp][i32 id][u16 cd_type][u16 count]

	// UEC2SCmd's auction sub-commands, and the mail senders of UEPrtclAuction
	private const uint AUCTION_OP_OPEN = 1;
	private const uint AUCTION_OP_REOPEN = 2;
	private const uint AUCTION_OP_PUT_BAG = 3;
	private const uint MAILBOX_SYSTEM_AUCTION_CLOSE = 3;
	private const uint MAILBOX_AUCTION_SELLER = 5;
	private const int AUCTION_SECONDS = 24 * 3600;			// a listing's time on sale
	private const int AUCTION_PAGE = 8;						// listings a search page holds

	// the client's record ids (UEDataUtil)
	private const uint SPECIAL_ID_CONFIG_TID = 57;
	private const uint VIP_CONFIG_TID = 1478;
	private const uint MIDAS_CONFIG_TID = 2343;

	private static List<uint> sRandomStores;
	private static System.Random sRandom = new System.Random();
	// the roles with listings or auction mails, on each server: the auction house across accounts
	private static Dictionary<GameServer, List<ServerRole>> sSellers = new Dictionary<GameServer, List<ServerRole>>();
	private static long sNextAuctionId = 1;
	private static int sNextMailId = 1;

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_AUCTION_OP:
				OnAuctionOP(server, link, data.unmarshal_uint(), data);
				return true;
			case C2S_GET_MIDAS_INFO:
				server.SendGameData(link, MidasInfo(link.Role));
				return true;
			case C2S_PLAYER_MIDAS:
				OnPlayerMidas(server, link);
				return true;
			case C2S_REFRESH_RANDOM_STORE:
				OnRefreshRandomStore(server, link, (uint)data.unmarshal_int());
				return true;
			case C2S_PLAYER_EXCHANGE:
				OnPlayerExchange(server, link, (uint)data.unmarshal_int(), (uint)data.unmarshal_int());
				return true;
			case C2S_FAST_SHOPPING:
				OnFastShopping(server, link, (int)data.unmarshal_uint(), data.unmarshal_int());
				return true;
		}
		return false;
	}

	/// <summary>
	/// A new role: the settings' cash charged in all, and the VIP level it reaches (VIP_CONFIG need_charge).
	/// </summary>
	public static void NewRole(ServerRole role, GameServerSettings settings)
	{
		role.CashAdd = settings.CashAdd;
		VIP_CONFIG config = Record<VIP_CONFIG>(VIP_CONFIG_TID);
		for (int i = 0; config != null && i < config.level_conf.Length; i++)
		{
			if (config.level_conf[i].need_charge <= role.CashAdd)
			{
				role.VipLevel = (byte)i;
			}
		}
	}

	/// <summary>
	/// On entering: today's exchanges of the limited entries.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, ExchangeLimits(link.Role));
		server.SendGameData(link, RandomStoreData(link.Role, RollDueRandomStores(link.Role)));
		server.SendGameData(link, LongCoolDowns(link.Role));
	}

	/// <summary>
	/// The auction house's delivery protocols (UEPrtclAuction answers them); true when one was taken.
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case AuctionOpenSelfShop.PROTOCOL_TYPE:
				server.Send(link.Session, SelfShop(link.Role));
				return true;
			case AuctionClose.PROTOCOL_TYPE:
				OnAuctionClose(server, link, ((AuctionClose)protocol).auction_id);
				return true;
			case AuctionListWithFilters.PROTOCOL_TYPE:
				server.Send(link.Session, AuctionList(server, (AuctionListWithFilters)protocol));
				return true;
			case AuctionBid.PROTOCOL_TYPE:
				OnAuctionBid(server, link, (AuctionBid)protocol);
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

		OctetsStreamLE re = ServerGameData.Command(S2C_FAST_SHOPPING_RE);
		re.marshal(tid);
		re.marshal((uint)amount);
		server.SendGameData(link, re);
	}

	// bound cash pays first, then cash; what bound cash paid
	public static long PayCash(ServerRole role, long cost)
	{
		long fromBind = System.Math.Min(role.BindCash, cost);
		role.BindCash -= fromBind;
		role.Cash -= cost - fromBind;
		return fromBind;
	}

	// the client's records (src/Resources/Data/records.txt), read once through its DataMan
	private static T Record<T>(uint id) where T : DATA_BASE
	{
		return ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG) as T;
	}

	private static VIP_CONFIG.VipData VipData(ServerRole role)
	{
		VIP_CONFIG config = Record<VIP_CONFIG>(VIP_CONFIG_TID);
		return config != null && role.VipLevel < config.level_conf.Length ? config.level_conf[role.VipLevel] : null;
	}

	// the role's exchanges of each limited entry today; a new day starts with none
	private static Dictionary<uint, int> ExchangesToday(ServerRole role)
	{
		if (role.ExchangeDay != System.DateTime.UtcNow.Date)
		{
			role.ExchangeDay = System.DateTime.UtcNow.Date;
			role.ExchangeCounts.Clear();
		}
		return role.ExchangeCounts;
	}

	// UEGSS2CExchangeLimitItemInfo: each limited entry exchanged today, with its limit
	private static OctetsStreamLE ExchangeLimits(ServerRole role)
	{
		Dictionary<uint, int> counts = ExchangesToday(role);
		OctetsStreamLE os = ServerGameData.Command(S2C_EXCHANGE_LIMIT_ITEM_INFO);
		os.marshal(counts.Count);
		foreach (KeyValuePair<uint, int> pair in counts)
		{
			os.marshal((int)pair.Key);
			os.marshal(pair.Value);
			os.marshal(role.ExchangeLimits[pair.Key]);
		}
		return os;
	}

	/// <summary>
	/// An entry of the store is exchanged as its record says: the role's level in range, the cost
	/// items, money and cash (bound cash first) taken, the item given, once more today for a store's
	/// limited entry. A request the state does not allow leaves it as it was, unanswered.
	/// </summary>
	private static void OnPlayerExchange(GameServer server, ServerLink link, uint storeTid, uint entryTid)
	{
		ServerRole role = link.Role;
		EXCHANGE_STORE_CONFIG store = Record<EXCHANGE_STORE_CONFIG>(storeTid);
		ITEM_EXCHANGE_CONFIG entry = Record<ITEM_EXCHANGE_CONFIG>(entryTid);
		bool dueRoll = store != null && store.is_random_store != 0 && RollDueRandomStores(role);
		List<uint> rolled;
		bool offered = store != null && (store.is_random_store != 0
			? role.RandomStores.TryGetValue(storeTid, out rolled) && rolled.Contains(entryTid)
			: System.Array.FindIndex(store.store_items, delegate(EXCHANGE_STORE_CONFIG.StroeItem i) { return i.item_id == entryTid; }) >= 0);
		if (dueRoll)
		{
			server.SendGameData(link, RandomStoreData(role, true));
		}
		if (!offered || entry == null
			|| (entry.require_player_level_min > 0 && role.Level < entry.require_player_level_min)
			|| (entry.require_player_level_max > 0 && role.Level > entry.require_player_level_max))
		{
			return;
		}
		DAILY_EXCHANGE_LIMIT_ITEM_CONFIG limit = Record<DAILY_EXCHANGE_LIMIT_ITEM_CONFIG>((uint)store.daily_limit_item_tid);
		bool limited = limit != null && limit.item_tid == entryTid;
		int today;
		ExchangesToday(role).TryGetValue(entryTid, out today);
		if ((limited && today >= limit.limit_times) || role.Money < entry.cost_money || role.BindCash + role.Cash < entry.cost_cash)
		{
			return;
		}
		for (int i = 0; i < entry.cost_items.Length; i++)
		{
			if (entry.cost_items[i].id != 0 && role.CountItem((int)entry.cost_items[i].id) < entry.cost_items[i].count)
			{
				return;
			}
		}
		if (!role.AddItem((int)entry.item_id, entry.item_count))
		{
			return;
		}
		for (int i = 0; i < entry.cost_items.Length; i++)
		{
			if (entry.cost_items[i].id != 0)
			{
				role.TakeItem((int)entry.cost_items[i].id, entry.cost_items[i].count);
			}
		}
		role.Money -= entry.cost_money;
		PayCash(role, entry.cost_cash);
		ServerItem.SendChanged(server, link);
		if (store.is_random_store != 0)
		{
			// a random store's goods are sold once
			role.RandomStores[storeTid].Remove(entryTid);
			server.SendGameData(link, RandomStoreData(role, false));
		}
		if (entry.is_limited != 0)
		{
			server.SendGameData(link, CountLimitedExchange(role, entryTid, entry.reset_type));
		}
		if (limited)
		{
			role.ExchangeCounts[entryTid] = today + 1;
			role.ExchangeLimits[entryTid] = limit.limit_times;
			server.SendGameData(link, ExchangeLimits(role));
		}
	}

	// a limited entry's exchanges still count in their period (day, week or month, as the client's UETimeUtil; forever)
	private static bool CoolDownLasts(UEHostCoolTime.LongCoolDown cool, int now)
	{
		switch ((UEHostCoolTime.LongCoolDownCdType)cool.Cd_type)
		{
			case UEHostCoolTime.LongCoolDownCdType.CD_TYPE_DAY:
				return UETimeUtil.InSameDay(cool.timestamp, now);
			case UEHostCoolTime.LongCoolDownCdType.CD_TYPE_WEEK:
				return UETimeUtil.InSameWeek(cool.timestamp, now);
			case UEHostCoolTime.LongCoolDownCdType.CD_TYPE_MONTH:
				return UETimeUtil.InSameMonth(cool.timestamp, now);
		}
		return true;
	}

	// UEGSS2CLongCoolDown: the limited entries exchanged in their period
	private static OctetsStreamLE LongCoolDowns(ServerRole role)
	{
		List<UEHostCoolTime.LongCoolDown> cools = role.ExchangeCoolDowns.FindAll(delegate(UEHostCoolTime.LongCoolDown c) { return CoolDownLasts(c, Now()); });
		OctetsStreamLE os = ServerGameData.Command(S2C_LONG_COOLDOWN_DATA);
		os.marshal(cools.Count);
		for (int i = 0; i < cools.Count; i++)
		{
			os.marshal(cools[i].Id);
			os.marshal(cools[i].Cd_type);
			os.marshal(cools[i].Exchange_Count);
			os.marshal(cools[i].timestamp);
		}
		return os;
	}

	// one more exchange of a limited entry (ITEM_EXCHANGE_CONFIG is_limited) in the period of its reset_type
	private static OctetsStreamLE CountLimitedExchange(ServerRole role, uint entryTid, int resetType)
	{
		UEHostCoolTime.LongCoolDown cool = role.ExchangeCoolDowns.Find(delegate(UEHostCoolTime.LongCoolDown c) { return c.Id == (int)entryTid; });
		if (cool == null)
		{
			cool = new UEHostCoolTime.LongCoolDown();
			cool.Id = (int)entryTid;
			role.ExchangeCoolDowns.Add(cool);
		}
		cool.Cd_type = (ushort)resetType;
		cool.Exchange_Count = (ushort)(CoolDownLasts(cool, Now()) ? cool.Exchange_Count + 1 : 1);
		cool.timestamp = Now();
		OctetsStreamLE os = ServerGameData.Command(S2C_SET_LONG_COOLDOWN);
		os.marshal(cool.timestamp);
		os.marshal(cool.Id);
		os.marshal(cool.Cd_type);
		os.marshal(cool.Exchange_Count);
		return os;
	}

	// the random stores: the exchange rows of type 1 in the client's UI data
	private static List<uint> RandomStores()
	{
		if (sRandomStores == null)
		{
			List<uint> stores = new List<uint>();
			List<UIDataExchange> rows = new UIDataMan().GetDataList<UIDataExchange>(UIDataType.Exchange);
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i].type == 1)
				{
					stores.Add((uint)rows[i].shop_tid);
				}
			}
			sRandomStores = stores;
		}
		return sRandomStores;
	}

	// the day's refresh slot: one every random_store_refresh_interval seconds from midnight (UTC), one a day without
	private static long RandomStoreSlot()
	{
		SPECIAL_ID_CONFIG config = Record<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_TID);
		long seconds = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int interval = config != null && config.random_store_refresh_interval > 0 ? config.random_store_refresh_interval : 24 * 3600;
		return seconds / (24 * 3600) * (24 * 3600 / interval) + seconds % (24 * 3600) / interval;
	}

	// random_item_count of the store's entries, drawn by weight without repeats
	private static void RollRandomStore(ServerRole role, uint storeTid)
	{
		EXCHANGE_STORE_CONFIG store = Record<EXCHANGE_STORE_CONFIG>(storeTid);
		List<EXCHANGE_STORE_CONFIG.StroeItem> pool = new List<EXCHANGE_STORE_CONFIG.StroeItem>();
		for (int i = 0; store != null && i < store.store_items.Length; i++)
		{
			if (store.store_items[i].item_id != 0 && store.store_items[i].item_weight > 0)
			{
				pool.Add(store.store_items[i]);
			}
		}
		List<uint> rolled = new List<uint>();
		while (store != null && rolled.Count < store.random_item_count && pool.Count > 0)
		{
			int total = 0;
			for (int i = 0; i < pool.Count; i++)
			{
				total += pool[i].item_weight;
			}
			int roll = sRandom.Next(total);
			int pick = 0;
			while (roll >= pool[pick].item_weight)
			{
				roll -= pool[pick].item_weight;
				pick++;
			}
			rolled.Add((uint)pool[pick].item_id);
			pool.RemoveAt(pick);
		}
		role.RandomStores[storeTid] = rolled;
	}

	// a refresh time passed since the last roll: each random store is rolled anew; whether it was
	private static bool RollDueRandomStores(ServerRole role)
	{
		long slot = RandomStoreSlot();
		if (role.RandomStoreSlot == slot)
		{
			return false;
		}
		role.RandomStoreSlot = slot;
		List<uint> stores = RandomStores();
		for (int i = 0; i < stores.Count; i++)
		{
			RollRandomStore(role, stores[i]);
		}
		return true;
	}

	private static OctetsStreamLE RandomStoreData(ServerRole role, bool timeUp)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_RANDOM_STORE_DATA);
		os.marshal((byte)(timeUp ? 1 : 0));
		os.marshal((uint)role.RandomStores.Count);
		foreach (KeyValuePair<uint, List<uint>> store in role.RandomStores)
		{
			os.marshal(store.Key);
			os.marshal((uint)store.Value.Count);
			for (int i = 0; i < store.Value.Count; i++)
			{
				os.marshal(store.Value[i]);
			}
		}
		return os;
	}

	/// <summary>
	/// A paid refresh rolls the random store anew for its reset price in cash, bound cash first;
	/// too little cash or no such random store leaves it as it was.
	/// </summary>
	private static void OnRefreshRandomStore(GameServer server, ServerLink link, uint storeTid)
	{
		ServerRole role = link.Role;
		EXCHANGE_STORE_CONFIG store = Record<EXCHANGE_STORE_CONFIG>(storeTid);
		if (store == null || store.is_random_store == 0 || role.BindCash + role.Cash < store.mannual_reset_privce)
		{
			return;
		}
		PayCash(role, store.mannual_reset_privce);
		RollRandomStore(role, storeTid);
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, RandomStoreData(role, false));
	}

	/// <summary>
	/// A VIP level's gift: its price (VIP_CONFIG award_gift_price) in cash, bound cash first, and
	/// its awards (the client's UI data BatchAward row award_content_id: -2 money, -1 bound cash,
	/// else items; of the role's profession or any) given; false, and nothing taken, when the cash
	/// is short or the items find no room.
	/// </summary>
	public static bool PayVipGift(GameServer server, ServerLink link, int level)
	{
		ServerRole role = link.Role;
		VIP_CONFIG config = Record<VIP_CONFIG>(VIP_CONFIG_TID);
		if (config == null || level >= config.level_conf.Length || role.BindCash + role.Cash < config.level_conf[level].award_gift_price)
		{
			return false;
		}
		UIDataBatchAward gift = new UIDataMan().GetData(UIDataType.BatchAward, config.level_conf[level].award_content_id) as UIDataBatchAward;
		int[] ids = gift != null ? new int[] { gift.award_id1, gift.award_id2, gift.award_id3, gift.award_id4, gift.award_id5 } : new int[0];
		int[] counts = gift != null ? new int[] { gift.award_mount1, gift.award_mount2, gift.award_mount3, gift.award_mount4, gift.award_mount5 } : new int[0];
		int[] profs = gift != null ? new int[] { gift.award_prof1, gift.award_prof2, gift.award_prof3, gift.award_prof4, gift.award_prof5 } : new int[0];
		List<int> given = new List<int>();
		for (int i = 0; i < ids.Length; i++)
		{
			if (ids[i] > 0 && counts[i] > 0 && (profs[i] == 0 || profs[i] == role.Prof))
			{
				if (!role.AddItem(ids[i], counts[i]))
				{
					for (int j = 0; j < given.Count; j++)
					{
						role.TakeItem(ids[given[j]], counts[given[j]]);
					}
					return false;
				}
				given.Add(i);
			}
		}
		PayCash(role, config.level_conf[level].award_gift_price);
		for (int i = 0; i < ids.Length; i++)
		{
			if (ids[i] == -2)
			{
				role.Money += counts[i];
			}
			else if (ids[i] == -1)
			{
				role.BindCash += counts[i];
			}
		}
		ServerItem.SendChanged(server, link);
		return true;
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
		OctetsStreamLE os = ServerGameData.Command(S2C_MIDAS_INFO);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_MIDAS_GET_MONEY);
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

	private static int Now()
	{
		return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// the roles with listings or auction mails on that server
	private static List<ServerRole> Sellers(GameServer server)
	{
		List<ServerRole> sellers;
		if (!sSellers.TryGetValue(server, out sellers))
		{
			sellers = new List<ServerRole>();
			sSellers[server] = sellers;
		}
		return sellers;
	}

	private static void AddSeller(GameServer server, ServerRole role)
	{
		if (!Sellers(server).Contains(role))
		{
			Sellers(server).Add(role);
		}
	}

	// UEGSC2SAuctionOP: the sub-command's fields as UEC2SCmd writes them; a short one is not answered
	private static void OnAuctionOP(GameServer server, ServerLink link, uint op, OctetsStreamLE data)
	{
		byte[] content = new byte[data.unmarshal_uint()];
		for (int i = 0; i < content.Length; i++)
		{
			content[i] = data.unmarshal_byte();
		}
		BinaryReader br = new BinaryReader(new MemoryStream(content));
		try
		{
			switch (op)
			{
				case AUCTION_OP_OPEN:
					OnAuctionOpen(server, link, br.ReadUInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadUInt32());
					break;
				case AUCTION_OP_REOPEN:
					OnAuctionReOpen(server, link, br.ReadUInt16(), br.ReadUInt32(), br.ReadInt32(), br.ReadUInt32());
					break;
				case AUCTION_OP_PUT_BAG:
					OnAuctionPutBag(server, link, br.ReadUInt16());
					break;
			}
		}
		catch (EndOfStreamException)
		{
			BelraVex.UELogMan.LogWarning("GameServer: short auction command " + op);
		}
	}

	// the unit price lies in the item's auction range (ITEM_PROP)
	private static bool PriceAllowed(uint tid, uint price)
	{
		DATA_ESSENCE essence = ServerItem.Essence(tid);
		return essence != null && price > 0 && price >= essence.item_prop.auction_price_min && price <= essence.item_prop.auction_price_max;
	}

	// the deposit a listing of one costs, by the item's quality (SPECIAL_ID_CONFIG, as the client shows it)
	private static long DepositFee(uint tid)
	{
		DATA_ESSENCE essence = ServerItem.Essence(tid);
		SPECIAL_ID_CONFIG config = Record<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_TID);
		int quality = essence != null ? essence.item_prop.item_quality : -1;
		return config != null && quality >= 0 && quality < config.auction_deposit_fee.Length ? config.auction_deposit_fee[quality] : 0;
	}

	// a listing's price is the whole count's at the unit price
	private static AuctionDetail NewListing(ServerRole seller, uint tid, int count, uint price, Octets item)
	{
		AuctionDetail detail = new AuctionDetail();
		detail.auction_id = sNextAuctionId++;
		detail.seller_roleid = seller.Id;
		detail.info.item_id = tid;
		detail.info.count = count;
		detail.info.price = (uint)(price * count);
		detail.info.item = item;
		detail.end_time = Now() + AUCTION_SECONDS;
		return detail;
	}

	private static Mail AuctionMail(uint sender, AuctionItemInfo item, uint money)
	{
		Mail mail = new Mail();
		mail.header.id = sNextMailId++;
		mail.header.sender = sender;
		mail.header.send_time = Now();
		mail.attach_item = item;
		mail.attach_money = money;
		return mail;
	}

	private static Mail FindMail(ServerRole role, int mailId)
	{
		return role.AuctionMails.Find(delegate(Mail m) { return m.header.id == mailId; });
	}

	/// <summary>
	/// A pack slot's item goes on sale: it leaves the bag and the deposit is paid in money. The
	/// item must stand there in that count, the price lie in its range and a sale slot be free.
	/// </summary>
	private static void OnAuctionOpen(GameServer server, ServerLink link, uint tid, int bag, int slot, int count, uint price)
	{
		ServerRole role = link.Role;
		AuctionOpen_Re re = new AuctionOpen_Re();
		ServerIvtrItem item = bag >= 0 && bag < role.Packs.Length && role.Packs[bag] != null && slot >= 0 && slot < role.Packs[bag].Length ? role.Packs[bag][slot] : null;
		long fee = DepositFee(tid) * count;
		if (item == null || item.Tid != tid || count <= 0 || count > item.Count)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_FOUND;
		}
		else if (!PriceAllowed(tid, price))
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_PRICE;
		}
		else if (role.AuctionListings.Count + role.AuctionMails.Count >= UEAuctionMan.DEFAULT_BAR_COUNT + role.AuctionBarUnlocked)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_BAR_FULL;
		}
		else if (role.Money < fee)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_ENOUGH;
		}
		else
		{
			role.Money -= fee;
			item.Count -= count;
			if (item.Count == 0)
			{
				role.Packs[bag][slot] = null;
			}
			role.PacksChanged |= 1 << bag;
			re.auction_detail = NewListing(role, tid, count, price, new Octets(item.Detail()));
			role.AuctionListings.Add(re.auction_detail);
			AddSeller(server, role);
			ServerItem.SendChanged(server, link);
		}
		server.Send(link.Session, re);
	}

	// a returned item goes on sale again, all of it, at a new price; its mail gives way to the listing
	private static void OnAuctionReOpen(GameServer server, ServerLink link, int mailId, uint tid, int count, uint price)
	{
		ServerRole role = link.Role;
		AuctionReOpen_Re re = new AuctionReOpen_Re();
		re.mail_id = mailId;
		Mail mail = FindMail(role, mailId);
		long fee = mail != null ? DepositFee(tid) * mail.attach_item.count : 0;
		if (mail == null || mail.header.sender == MAILBOX_AUCTION_SELLER || mail.attach_item.item_id != tid || mail.attach_item.count != count)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_FOUND;
		}
		else if (!PriceAllowed(tid, price))
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_PRICE;
		}
		else if (role.Money < fee)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_ENOUGH;
		}
		else
		{
			role.Money -= fee;
			role.AuctionMails.Remove(mail);
			re.auction_detail = NewListing(role, tid, mail.attach_item.count, price, mail.attach_item.item);
			role.AuctionListings.Add(re.auction_detail);
			ServerItem.SendChanged(server, link);
		}
		server.Send(link.Session, re);
	}

	// a mail's money (a sale) goes to the cash, its item (a return) to the bag when there is room
	private static void OnAuctionPutBag(GameServer server, ServerLink link, int mailId)
	{
		ServerRole role = link.Role;
		GetAuctionMailAttach_Re re = new GetAuctionMailAttach_Re();
		re.mail_id = mailId;
		Mail mail = FindMail(role, mailId);
		if (mail == null)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_FOUND;
		}
		else if (mail.header.sender == MAILBOX_AUCTION_SELLER)
		{
			role.Cash += mail.attach_money;
			re.have_cash = 1;
		}
		else if (!role.AddItem((int)mail.attach_item.item_id, mail.attach_item.count))
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_PACK_FULL;
		}
		if (re.retcode == 0)
		{
			role.AuctionMails.Remove(mail);
			ServerItem.SendChanged(server, link);
		}
		server.Send(link.Session, re);
	}

	private static AuctionOpenSelfShop_Re SelfShop(ServerRole role)
	{
		AuctionOpenSelfShop_Re re = new AuctionOpenSelfShop_Re();
		re.auction_bar_unlocked = role.AuctionBarUnlocked;
		for (int i = 0; i < role.AuctionListings.Count; i++)
		{
			re.auction_details.Add(role.AuctionListings[i]);
		}
		for (int i = 0; i < role.AuctionMails.Count; i++)
		{
			re.auction_mails.Add(role.AuctionMails[i]);
		}
		return re;
	}

	// a listing taken off: the item waits in a mail
	private static void OnAuctionClose(GameServer server, ServerLink link, long auctionId)
	{
		ServerRole role = link.Role;
		AuctionClose_Re re = new AuctionClose_Re();
		re.auction_id = auctionId;
		AuctionDetail detail = role.AuctionListings.Find(delegate(AuctionDetail d) { return d.auction_id == auctionId; });
		if (detail == null)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_FOUND;
		}
		else
		{
			role.AuctionListings.Remove(detail);
			Mail mail = AuctionMail(MAILBOX_SYSTEM_AUCTION_CLOSE, detail.info, 0);
			role.AuctionMails.Add(mail);
			re.mail_id = mail.header.id;
		}
		server.Send(link.Session, re);
	}

	// whether the listing passes the search: its item's types (0 any) or a part of its name
	private static bool Passes(AuctionDetail detail, AuctionListWithFilters p)
	{
		DATA_ESSENCE essence = ServerItem.Essence(detail.info.item_id);
		if (essence == null)
		{
			return false;
		}
		if (p.search_type == (byte)UEAuctionMan.SearchType.Name)
		{
			string name = ServerItem.Data().GetNameByID(ID_SPACE.ID_SPACE_ESSENCE, detail.info.item_id);
			return name.IndexOf(p.name.getString("UNICODE"), System.StringComparison.OrdinalIgnoreCase) >= 0;
		}
		return (p.main_type == 0 || p.main_type == essence.item_prop.auction_type0)
			&& (p.sub_type == 0 || p.sub_type == essence.item_prop.auction_type1)
			&& (p.leaf_type == 0 || p.leaf_type == essence.item_prop.auction_type2);
	}

	// the order the search asks: by price or by quality, each way; the records give items no use
	// level, so that order leaves them as listed
	private static int Compare(AuctionDetail a, AuctionDetail b, AuctionListWithFilters p)
	{
		long diff = 0;
		byte way = p.level_sort;
		if (p.prior_type == (byte)UEAuctionMan.PRIOR_TYPE.QUALITY)
		{
			diff = ServerItem.Essence(a.info.item_id).item_prop.item_quality - ServerItem.Essence(b.info.item_id).item_prop.item_quality;
			way = p.quality_sort;
		}
		else if (p.prior_type == (byte)UEAuctionMan.PRIOR_TYPE.PRICE)
		{
			diff = (long)a.info.price - b.info.price;
			way = p.price_sort;
		}
		return way == (byte)UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW ? -System.Math.Sign(diff) : System.Math.Sign(diff);
	}

	/// <summary>
	/// The others' listings that pass the search, in its order, one page of them from begin.
	/// </summary>
	private static AuctionListWithFilters_Re AuctionList(GameServer server, AuctionListWithFilters p)
	{
		List<AuctionDetail> found = new List<AuctionDetail>();
		List<ServerRole> sellers = Sellers(server);
		for (int i = 0; i < sellers.Count; i++)
		{
			for (int j = 0; sellers[i].Id != p.roleid && j < sellers[i].AuctionListings.Count; j++)
			{
				if (Passes(sellers[i].AuctionListings[j], p))
				{
					found.Add(sellers[i].AuctionListings[j]);
				}
			}
		}
		found.Sort(delegate(AuctionDetail a, AuctionDetail b) { return Compare(a, b, p); });
		AuctionListWithFilters_Re re = new AuctionListWithFilters_Re();
		re.begin = p.begin;
		re.total = (found.Count + AUCTION_PAGE - 1) / AUCTION_PAGE;
		for (int i = p.begin * AUCTION_PAGE; i >= 0 && i < found.Count && i < (p.begin + 1) * AUCTION_PAGE; i++)
		{
			re.auction_details.Add(found[i]);
		}
		return re;
	}

	/// <summary>
	/// A bid at the listing's price buys it: the buyer's cash pays and the item goes to its bag;
	/// the seller's money, less the tax of its VIP level, waits in a mail, and an online seller is
	/// told. Its own listing, another price, too little cash or no room is refused.
	/// </summary>
	private static void OnAuctionBid(GameServer server, ServerLink link, AuctionBid p)
	{
		ServerRole buyer = link.Role;
		AuctionBid_Re re = new AuctionBid_Re();
		re.auction_id = p.auction_id;
		ServerRole seller = null;
		AuctionDetail detail = null;
		List<ServerRole> sellers = Sellers(server);
		for (int i = 0; i < sellers.Count && detail == null; i++)
		{
			seller = sellers[i];
			detail = seller.AuctionListings.Find(delegate(AuctionDetail d) { return d.auction_id == p.auction_id; });
		}
		if (detail == null || seller == buyer)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_FOUND;
		}
		else if (p.price != detail.info.price)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_PRICE;
		}
		else if (buyer.Cash < detail.info.price)
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_NOT_ENOUGH;
		}
		else if (!buyer.AddItem((int)detail.info.item_id, detail.info.count))
		{
			re.retcode = (int)NET_ERROR.ERR_AUCTION_PACK_FULL;
		}
		else
		{
			buyer.Cash -= detail.info.price;
			seller.AuctionListings.Remove(detail);
			VIP_CONFIG.VipData vip = VipData(seller);
			uint tax = vip != null ? (uint)System.Math.Floor(detail.info.price * vip.auction_tax) : 0;
			seller.AuctionMails.Add(AuctionMail(MAILBOX_AUCTION_SELLER, detail.info, detail.info.price - tax));
			re.info = detail.info;
			ServerItem.SendChanged(server, link);
			ServerLink sellerLink = server.FindInWorld(seller.InstanceId, seller.Id);
			if (sellerLink != null)
			{
				AuctionNotify notify = new AuctionNotify();
				notify.auction_id = detail.auction_id;
				server.Send(sellerLink.Session, notify);
			}
		}
		server.Send(link.Session, re);
	}

}
