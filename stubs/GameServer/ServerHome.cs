// Stand-in for the game server: the role's home (housing). It sends the host's home on entering and
// sells the world's normal houses (INDOOR_CONFIG records) for home cash, answered from the roles'
// stored homes.
using System;
using System.Collections.Generic;
using GNET.Common;

public class ServerHome
{
	// client to server (src/UEGSC2SHomeInventoryQuery.cs, UEGSC2SNormalHouseBuy.cs, UEGSC2SHomeIndoorUpdate.cs)
	public const ushort C2S_HOME_INVENTORY_QUERY = 172;		// (no fields)
	public const ushort C2S_NORMAL_HOUSE_BUY = 173;			// [i32 house_type][i32 world_id]
	public const ushort C2S_HOME_INDOOR_UPDATE = 185;		// [i32 homeType]

	// server to client (PROTOCOL_TYPE; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_HOME_INFO_SYNC = 309;			// [i32 house_id][i32 tid][i32 state][i32 world_id][i32 time][f32 livability]
															// [i32 maintainstate][i32 house_tid][bool ishavemaid][bool is_have_gift][i32 comfortLevel]
	public const ushort S2C_NORMAL_HOUSE_BUY_RE = 310;		// [i32 result] 0 bought
	public const ushort S2C_HOME_HOUSE_QUERY_RE = 311;		// [i32 num] the normal houses left
	public const ushort S2C_HOME_INDOOR_UPDATE_RE = 318;	// [i32 result] 0 upgraded

	public const int HOME_CASH = 2523;						// the currency a house is bought with (DlgHomeAuctionFilterBuy)
	// the indoor house types, by home_type (ClientSpecialConf indoorTypeTids)
	private static readonly int[] INDOOR_TIDS = new int[] { 6001, 6002, 6003 };

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_HOME_INVENTORY_QUERY:
				server.SendGameData(link, HouseQueryRe(server));
				return true;
			case C2S_NORMAL_HOUSE_BUY:
				int houseType = data.unmarshal_int();
				OnNormalHouseBuy(server, link, houseType, data.unmarshal_int());
				return true;
			case C2S_HOME_INDOOR_UPDATE:
				OnIndoorUpdate(server, link, data.unmarshal_int());
				return true;
		}
		return false;
	}

	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, HomeInfoSync(link.Role));
	}

	/// <summary>
	/// A normal house of that type takes its price in home cash; a role that has a house, a type
	/// with no record, no house left in the world or too little home cash is refused (result 1).
	/// </summary>
	private static void OnNormalHouseBuy(GameServer server, ServerLink link, int houseType, int worldId)
	{
		ServerRole role = link.Role;
		INDOOR_CONFIG indoor = houseType >= 0 && houseType < INDOOR_TIDS.Length ? Indoor(INDOOR_TIDS[houseType]) : null;
		bool bought = role.HouseTid == 0 && indoor != null && HousesLeft(server) > 0 && role.TakeItem(HOME_CASH, indoor.price);
		if (bought)
		{
			role.HouseTid = INDOOR_TIDS[houseType];
			role.HomeWorld = worldId;
		}
		OctetsStreamLE re = Command(S2C_NORMAL_HOUSE_BUY_RE);
		re.marshal(bought ? 0 : 1);
		server.SendGameData(link, re);
		if (bought)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	/// <summary>
	/// A house is upgraded to a higher type for that type's price less the current house's price
	/// times its priceCompensate (DlgHomeAuctionFilterBuy), while houses are left; no house, a type
	/// not higher or with no record, or too little home cash is refused (result 1).
	/// </summary>
	private static void OnIndoorUpdate(GameServer server, ServerLink link, int homeType)
	{
		ServerRole role = link.Role;
		INDOOR_CONFIG current = role.HouseTid != 0 ? Indoor(role.HouseTid) : null;
		INDOOR_CONFIG indoor = homeType >= 0 && homeType < INDOOR_TIDS.Length ? Indoor(INDOOR_TIDS[homeType]) : null;
		bool upgraded = current != null && indoor != null && homeType > current.home_type && HousesLeft(server) > 0
			&& role.TakeItem(HOME_CASH, (int)Math.Round(indoor.price - current.price * current.priceCompensate, MidpointRounding.ToEven));
		if (upgraded)
		{
			role.HouseTid = INDOOR_TIDS[homeType];
		}
		OctetsStreamLE re = Command(S2C_HOME_INDOOR_UPDATE_RE);
		re.marshal(upgraded ? 0 : 1);
		server.SendGameData(link, re);
		if (upgraded)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	// the normal houses of the world (settings.xml) less those the roles own
	private static int HousesLeft(GameServer server)
	{
		int left = server.Settings.HomeHouses;
		foreach (ServerRole role in server.AllRoles())
		{
			if (role.HouseTid != 0)
			{
				left--;
			}
		}
		return Math.Max(left, 0);
	}

	private static OctetsStreamLE HouseQueryRe(GameServer server)
	{
		OctetsStreamLE os = Command(S2C_HOME_HOUSE_QUERY_RE);
		os.marshal(HousesLeft(server));
		return os;
	}

	// UEGSS2CHostHomeInfoSync: a normal house has no landmark (tid 0), so its upkeep is not active
	private static OctetsStreamLE HomeInfoSync(ServerRole role)
	{
		INDOOR_CONFIG indoor = role.HouseTid != 0 ? Indoor(role.HouseTid) : null;
		OctetsStreamLE os = Command(S2C_HOME_INFO_SYNC);
		os.marshal(0);									// house_id
		os.marshal(0);									// tid
		os.marshal((int)(indoor != null ? UEHostHomeState.HOME_PLAYER_OWN : UEHostHomeState.HOME_PLAYER_NOHOME));
		os.marshal(role.HomeWorld);
		os.marshal(0);									// time
		os.marshal(indoor != null ? (float)indoor.livable_point : 0f);
		os.marshal((int)(indoor != null ? UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE : UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL));
		os.marshal(role.HouseTid);
		os.marshal(false);								// ishavemaid
		os.marshal(false);								// is_have_gift
		os.marshal(0);									// comfortLevel
		return os;
	}

	private static INDOOR_CONFIG Indoor(int tid)
	{
		return ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) as INDOOR_CONFIG;
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}
}
