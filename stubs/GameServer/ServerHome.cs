// Stand-in for the game server: the role's home (housing). It sends the host's home on entering,
// sells the world's normal houses (INDOOR_CONFIG records) for home cash, auctions the home worlds'
// houses (HOME_CONFIG), activates a house's landmark, keeps its upkeep deposit, access rules,
// announcement, furniture, maids, visitors' messages and gifts, and takes roles into the house
// instance, answered from the roles' stored homes.
using System;
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerHome
{
	// client to server (src/UEGSC2S*.cs and the home commands of src/UEGSCmd.cs)
	public const ushort C2S_HOME_INVENTORY_QUERY = 172;		// (no fields)
	public const ushort C2S_NORMAL_HOUSE_BUY = 173;			// [i32 house_type][i32 world_id]
	public const ushort C2S_HOME_INDOOR_UPDATE = 185;		// [i32 homeType]
	public const ushort C2S_ENTER_HOME = 154;				// [i64 owner_id]
	public const ushort C2S_MAINTAIN_MONEY_CHANGE = 178;	// [i32 money]
	public const ushort C2S_HOME_LANDMARK_ACTIVE = 186;		// (no fields)
	public const ushort C2S_BEGIN_DECORATION = 169;			// (no fields)
	public const ushort C2S_END_DECORATION = 170;			// (no fields)
	public const ushort C2S_HOME_KICK_OUT = 180;			// (no fields)
	public const ushort C2S_HOME_AUCTION = 157;				// [i32 world_id][i32 house_id][i32 price]
	public const ushort C2S_GET_HOUSE_INFO = 167;			// [i32 world_id][i32 house_id]
	public const ushort C2S_GET_ALL_HOUSE_INFO = 168;		// (no fields)
	public const ushort C2S_CANCEL_HOUSE_BID = 171;			// [i32 world_id][i32 house_id]
	public const ushort C2S_HOME_GET_MAID = 175;			// [i32 tid]
	public const ushort C2S_HOME_ACTIVE_MAID = 176;			// [i32 tid]
	public const ushort C2S_PUT_FURNITURE = 164;			// [i32 index][i32 dir][i32 cellX][i32 cellZ][i32 statu][i32 tid]
	public const ushort C2S_HOME_INTERACTION = 177;			// [i32 furniture_index][i32 interaction_index][i64 roleId]
	public const ushort C2S_HOME_INTERACTION_END = 179;		// (no fields)
	public const ushort C2S_FURNITURE_UPGRADE = 192;		// [i32 dir][i32 cellX][i32 cellZ][i32 statu][u32 gain_id][u32 config_id][i32 previewId][i32 preindex]
	public const ushort C2S_OWNER_GET_ALL_GIFT = 189;		// (no fields)
	public const ushort C2S_BUY_FURNITURE = 163;			// [i32 buyType][i32 n]([i32 dir][i32 cellX][i32 cellZ][i32 statu][i32 tid][i32 previewId]) x n

	// server to client (PROTOCOL_TYPE; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_HOME_INFO_SYNC = 309;			// [i32 house_id][i32 tid][i32 state][i32 world_id][i32 time][f32 livability]
															// [i32 maintainstate][i32 house_tid][bool ishavemaid][bool is_have_gift][i32 comfortLevel]
	public const ushort S2C_NORMAL_HOUSE_BUY_RE = 310;		// [i32 result] 0 bought
	public const ushort S2C_HOME_HOUSE_QUERY_RE = 311;		// [i32 num] the normal houses left
	public const ushort S2C_HOME_INDOOR_UPDATE_RE = 318;	// [i32 result] 0 upgraded
	public const ushort S2C_FURNITURE_INFO = 304;			// [i64 owner_id][str owner_name][i32 landmark_tid][i32 home_tid][i32 gender]
															// [i32 n]([i32 statu][i32 tid][i32 index][i32 dir][i32 cellX][i32 cellZ][i32 previewId]) x n
															// [i32 m]([i32 tid][i32 index]) x m [i32 active tid][i32 active index]
	public const ushort S2C_MAINTAIN_CHANGE_RE = 316;		// [i32 money][bool result]
	public const ushort S2C_PUT_FURNITURE_RE = 303;			// (furniture: [i32 statu][i32 tid][i32 index][i32 dir][i32 cellX][i32 cellZ])
	public const ushort S2C_INTERACTION_RE = 315;			// [bool isEnter][i32 furniture_index][i32 interaction_index][i64 roleId]
	public const ushort S2C_INTERACTION_END_RE = 317;		// [i32 furniture_index][i32 interaction_index][i64 roleId]
	public const ushort S2C_FURNITURE_UPGRADE_RE = 322;		// (furniture with its previewId)[i32 deleteId]
	public const ushort S2C_OWNER_OBTAIN_RESULT = 321;		// (no fields)
	public const ushort S2C_VISTOR_GATHER_RE = 320;			// [i32 n]([u32 tid][i32 cnt]) x n [i32 giftbag_type]
	public const ushort S2C_GET_MAID_RE = 313;				// [i32 tid] 0 refused
	public const ushort S2C_ACTIVE_MAID_RE = 314;			// [i32 tid][i32 index] tid 0 refused
	private const int ACTIVE_MAID_INDEX = 0;				// UEHomeMaidMan.currentMaidId: the maid at work's index
	public const ushort S2C_BUY_FURNITURE_RE = 324;			// [i32 n](furniture with its previewId) x n [i32 buyType]
	public const ushort S2C_BEGIN_DECORATION_RE = 307;		// [i32 result] 0 decorating, 1 others are in the house
	public const ushort S2C_GET_HOUSE_INFO_RE = 305;		// (house)
	public const ushort S2C_GET_ALL_HOUSE_INFO_RE = 306;	// [i32 n](house) x n; a house: [i32 world_id][i32 house_id][i32 house_type][i32 tid]
															// [i32 house_state][i64 role_id][str owner_name][i32 price][i32 auction_over_time]
	public const ushort S2C_CANCEL_BID_RE = 308;			// [i32 world_id][i32 house_id][i32 result] 0 cancelled
	public const ushort S2C_HOME_AUCTION_RE = 323;			// [i64 owner_id][i32 house_id][str owner_name][i32 statu][i32 vip_level][i32 price]
															// [i32 auction_over_time][i32 world_id][i32 retcode] (GS_ERROR)
	public const ushort S2C_LANDMARK_ACTIVE_RE = 319;		// [i32 result] 0 activated

	public const int HOME_CASH = 2523;						// the currency a house is bought with (DlgHomeAuctionFilterBuy)
	// the indoor house types, by home_type (ClientSpecialConf indoorTypeTids)
	private static readonly int[] INDOOR_TIDS = new int[] { 6001, 6002, 6003 };
	public const int LANDMARK_TID = 9701;					// the normal houses' landmark (HOME_CONFIG; DlgHomeObjectMsgShare)
	private const int UPKEEP_WEEK = 7 * 24 * 3600;			// an upkeep charge a week
	private const int BUY_COMPOSE = 3;						// FURNITURE_CONFIG buy_type of a piece composed from materials
	private const float BID_RAISE = 1.1f;					// a bid beats the last by a tenth (UEHomeLandMan.BidCoef)
	private const uint VISIT_CONFIG = 10433;				// HOME_VISIT_CONFIG (UEDataUtil.HOME_VISIT_CONFIG_TID): the gift bags
	private const int MESSAGE_LENGTH = 40;					// a visitor's message's characters (DlgHomeBoardGuest.limitLength)
	private const int MESSAGES_A_VISITOR = 3;				// the plain messages a visitor leaves a home (DlgHomeBoard.leaveMsgNumLimit)
	private const int BOARD_LENGTH = 100;					// an announcement's characters (DlgHomeInfo.INPUTCHARACTERLIMIT)

	private static System.Random sRandom = new System.Random();

	// an auctioned house of a home world, as the roles' bids and landmarks make it
	private class House
	{
		public int World;
		public HOME_CONFIG Config;
		public int Tid;
		public UEHouseState State;
		public ServerRole Holder;		// the top bidder, or the owner
		public int Price;
		public int Over;
	}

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
			case C2S_HOME_LANDMARK_ACTIVE:
				OnLandMarkActive(server, link);
				return true;
			case C2S_MAINTAIN_MONEY_CHANGE:
				OnMaintainSaveMoney(server, link, data.unmarshal_int());
				return true;
			case C2S_ENTER_HOME:
				OnEnterHome(server, link, data.unmarshal_long());
				return true;
			case C2S_BEGIN_DECORATION:
				OnBeginDecoration(server, link);
				return true;
			case C2S_END_DECORATION:
				link.Role.HomeDecorating = false;
				return true;
			case C2S_HOME_KICK_OUT:
				OnKickOut(server, link);
				return true;
			case C2S_HOME_GET_MAID:
				OnBuyMaid(server, link, data.unmarshal_int());
				return true;
			case C2S_HOME_ACTIVE_MAID:
				OnActiveMaid(server, link, data.unmarshal_int());
				return true;
			case C2S_PUT_FURNITURE:
				OnPutFurniture(server, link, data);
				return true;
			case C2S_HOME_INTERACTION:
				int furnitureIndex = data.unmarshal_int();
				OnInteraction(server, link, furnitureIndex, data.unmarshal_int());
				return true;
			case C2S_HOME_INTERACTION_END:
				OnInteractionEnd(server, link);
				return true;
			case C2S_FURNITURE_UPGRADE:
				OnFurnitureUpgrade(server, link, data);
				return true;
			case C2S_OWNER_GET_ALL_GIFT:
				OnOwnerGetAllGift(server, link);
				return true;
			case C2S_BUY_FURNITURE:
				OnBuyFurniture(server, link, data);
				return true;
			case C2S_GET_ALL_HOUSE_INFO:
				server.SendGameData(link, AllHouseInfo(server));
				return true;
			case C2S_GET_HOUSE_INFO:
				int world = data.unmarshal_int();
				OnGetHouseInfo(server, link, world, data.unmarshal_int());
				return true;
			case C2S_HOME_AUCTION:
				int auctionWorld = data.unmarshal_int();
				int houseId = data.unmarshal_int();
				OnAuction(server, link, auctionWorld, houseId, data.unmarshal_int());
				return true;
			case C2S_CANCEL_HOUSE_BID:
				int cancelWorld = data.unmarshal_int();
				OnCancelBid(server, link, cancelWorld, data.unmarshal_int());
				return true;
		}
		return false;
	}

	// the home delivery protocols (UEC2SDlv)
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case HomeMaintainQuery.PROTOCOL_TYPE:
				server.Send(link.Session, MaintainQueryRe(link.Role));
				return true;
			case HomeWorldOpenCountDown.PROTOCOL_TYPE:
				server.Send(link.Session, OpenCountDown(server));
				return true;
			case HomeAnnouncementQuery.PROTOCOL_TYPE:
				OnBoardQuery(server, link, ((HomeAnnouncementQuery)protocol).roleid_Raise);
				return true;
			case HomeAnnouncementUpdate.PROTOCOL_TYPE:
				OnBoardUpdate(server, link, ((HomeAnnouncementUpdate)protocol).data.getString("UNICODE"));
				return true;
			case NormalHouseListGet.PROTOCOL_TYPE:
				server.Send(link.Session, NormalHouseList(server, link.Role, ((NormalHouseListGet)protocol).world_id));
				return true;
			case HomeGetVisitorMessage.PROTOCOL_TYPE:
				OnGetVisitorMessage(server, link, ((HomeGetVisitorMessage)protocol).owner_id);
				return true;
			case HomeSetVisitorMessage.PROTOCOL_TYPE:
				OnSetVisitorMessage(server, link, (HomeSetVisitorMessage)protocol);
				return true;
			case HomeAccessQuery.PROTOCOL_TYPE:
				server.Send(link.Session, AccessRe(link.Role, 0));
				return true;
			case HomeAccessUpdate.PROTOCOL_TYPE:
				OnAccessUpdate(server, link, (HomeAccessUpdate)protocol);
				return true;
		}
		return false;
	}

	// the role's home, to a role with a house the open home worlds its auction lists, and to one that
	// left the world inside a house that house again, where it no longer decorates or sits
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		Houses(server);									// auctions whose time is up go to their bidders first
		server.SendGameData(link, HomeInfoSync(role));
		if (role.HouseTid != 0)
		{
			server.Send(link.Session, OpenWorldList(server));
		}
		if (role.InHomeOf != 0)
		{
			role.HomeDecorating = false;
			role.HomeInteraction = null;
			server.SendGameData(link, FurnitureInfo(server.FindRole(role.InHomeOf)));
		}
	}

	private static HomeOpenWorldListGet_Re OpenWorldList(GameServer server)
	{
		HomeOpenWorldListGet_Re open = new HomeOpenWorldListGet_Re();
		for (int i = 0; i < OpenWorlds(server); i++)
		{
			open.open_world_list.Add(server.Settings.HomeWorlds[i]);
		}
		return open;
	}

	/// <summary>
	/// A normal house of that type takes its price in home cash and holds its default tiles
	/// (INDOOR_CONFIG's, those with a FURNITURE_CONFIG record), placed; a role that has a house, a
	/// type with no record, no house left in the world or too little home cash is refused (result 1).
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
			foreach (int tid in new int[] { indoor.default_wall_tid, indoor.default_ceiling_tid, indoor.default_floot_tid,
				indoor.default_window_tid, indoor.default_door_tid, indoor.default_light_tid, indoor.default_fireplace_tid })
			{
				if (ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) is FURNITURE_CONFIG)
				{
					role.Furniture.Add(new int[] { 1, tid, NextFurnitureIndex(role), 0, 0, 0 });
				}
			}
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_NORMAL_HOUSE_BUY_RE);
		re.marshal(bought ? 0 : 1);
		server.SendGameData(link, re);
		if (bought)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
			server.Send(link.Session, OpenWorldList(server));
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
		OctetsStreamLE re = ServerGameData.Command(S2C_HOME_INDOOR_UPDATE_RE);
		re.marshal(upgraded ? 0 : 1);
		server.SendGameData(link, re);
		if (upgraded)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	/// <summary>
	/// A house's landmark (LANDMARK_TID) is activated: its upkeep starts, the first charge a week on;
	/// no house or a landmark already active is refused (result 1).
	/// </summary>
	private static void OnLandMarkActive(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		bool activated = role.HouseTid != 0 && role.HomeLandmark == 0 && Landmark(LANDMARK_TID) != null;
		if (activated)
		{
			role.HomeLandmark = LANDMARK_TID;
			role.HomeChargeTime = GameServer.Now() + UPKEEP_WEEK;
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_LANDMARK_ACTIVE_RE);
		re.marshal(activated ? 0 : 1);
		server.SendGameData(link, re);
		if (activated)
		{
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	/// <summary>
	/// Home cash is put into the upkeep deposit of an active landmark up to the house's
	/// investment_upperlimit; no landmark, a sum not above 0, past the limit or more than the role
	/// holds is refused (result false, the deposit as it was).
	/// </summary>
	private static void OnMaintainSaveMoney(GameServer server, ServerLink link, int money)
	{
		ServerRole role = link.Role;
		INDOOR_CONFIG indoor = role.HomeLandmark != 0 ? Indoor(role.HouseTid) : null;
		bool saved = indoor != null && money > 0 && role.HomeDeposit + money <= indoor.investment_upperlimit && role.TakeItem(HOME_CASH, money);
		if (saved)
		{
			role.HomeDeposit += money;
			Upkeep(role);
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_MAINTAIN_CHANGE_RE);
		re.marshal(role.HomeDeposit);
		re.marshal(saved);
		server.SendGameData(link, re);
		if (saved)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	/// <summary>
	/// A role goes into a house whose landmark is active and not frozen: it leaves the others where
	/// it stands and is placed at the house's refresh point in the house's instance (INDOOR_CONFIG
	/// home_instance_id), then is sent the house's owner and furniture. A house that is not there,
	/// not active or frozen is not entered; its owner is sent its state.
	/// </summary>
	private static void OnEnterHome(GameServer server, ServerLink link, long ownerId)
	{
		ServerRole role = link.Role;
		ServerRole owner = server.FindRole(ownerId);
		INDOOR_CONFIG indoor = owner != null && owner.HomeLandmark != 0 ? Indoor(owner.HouseTid) : null;
		if (indoor == null || Upkeep(owner) != UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL || !MayVisit(server, owner, role))
		{
			if (owner == role)
			{
				server.SendGameData(link, HomeInfoSync(role));
			}
			return;
		}
		if (role.InHomeOf == 0)
		{
			role.HomeLeftInstance = role.InstanceId;
			role.HomeLeftX = role.PosX;
			role.HomeLeftZ = role.PosZ;
		}
		OnInteractionEnd(server, link);
		role.InHomeOf = owner.Id;
		MoveTo(server, link, indoor.home_instance_id, indoor.refresh_point_x, indoor.refresh_point_z);
		server.SendGameData(link, FurnitureInfo(owner));
		foreach (ServerLink other in InHome(server, owner))
		{
			if (other.Role.HomeInteraction != null)
			{
				server.SendGameData(link, Interaction(true, other.Role));
			}
		}
	}

	/// <summary>
	/// The home worlds' rules for a transport into a world (ServerMap.OnTransport): a role's way to a
	/// home world (DlgHomeInfo.navHome_Button, DlgHomeAuctionFilterCell.navToHouse_Btn) is let in
	/// while that world is open; a role in a house goes nowhere. Other worlds are not the home's.
	/// </summary>
	public static bool MayTransport(GameServer server, ServerRole role, int world)
	{
		int open = server.Settings.HomeWorlds.IndexOf(world);
		return role.InHomeOf == 0 && open < OpenWorlds(server);
	}

	// the links of the roles in the owner's house, the owner's among them
	private static List<ServerLink> InHome(GameServer server, ServerRole owner)
	{
		return server.InGame().FindAll(delegate(ServerLink l) { return l.Role.InHomeOf == owner.Id; });
	}

	/// <summary>
	/// A role in a house uses a placed piece of it whose FURNITURE_CONFIG has that hang point
	/// (interaction_number) and nobody else on it: all in the house are sent INTERACTION_RE. A piece
	/// not placed, a hang point it lacks or one taken is not answered.
	/// </summary>
	private static void OnInteraction(GameServer server, ServerLink link, int furnitureIndex, int hang)
	{
		ServerRole role = link.Role;
		ServerRole owner = server.FindRole(role.InHomeOf);
		int[] piece = owner != null ? owner.Furniture.Find(delegate(int[] f) { return f[2] == furnitureIndex && f[0] == 1; }) : null;
		FURNITURE_CONFIG config = piece != null ? ServerItem.Record((uint)piece[1], ID_SPACE.ID_SPACE_CONFIG) as FURNITURE_CONFIG : null;
		if (config == null || hang < 0 || hang >= config.interaction_number)
		{
			return;
		}
		List<ServerLink> inHome = InHome(server, owner);
		foreach (ServerLink other in inHome)
		{
			int[] used = other.Role.HomeInteraction;
			if (used != null && used[0] == furnitureIndex && used[1] == hang)
			{
				return;
			}
		}
		OnInteractionEnd(server, link);
		role.HomeInteraction = new int[] { furnitureIndex, hang };
		foreach (ServerLink other in inHome)
		{
			server.SendGameData(other, Interaction(false, role));
		}
	}

	// the role gets up from the piece it uses (or walks off it): all in the house are sent INTERACTION_END_RE
	public static void OnInteractionEnd(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.HomeInteraction == null)
		{
			return;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_INTERACTION_END_RE);
		os.marshal(role.HomeInteraction[0]);
		os.marshal(role.HomeInteraction[1]);
		os.marshal(role.Id);
		role.HomeInteraction = null;
		foreach (ServerLink other in InHome(server, server.FindRole(role.InHomeOf)))
		{
			server.SendGameData(other, os);
		}
	}

	private static OctetsStreamLE Interaction(bool isEnter, ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_INTERACTION_RE);
		os.marshal(isEnter);
		os.marshal(role.HomeInteraction[0]);
		os.marshal(role.HomeInteraction[1]);
		os.marshal(role.Id);
		return os;
	}

	// the role leaves the others where it stands and meets those of the instance it is placed in
	private static void MoveTo(GameServer server, ServerLink link, int instance, float x, float z)
	{
		ServerRole role = link.Role;
		ServerGameData.LeaveOthers(server, role, server.OthersInWorld(link));
		role.InstanceId = instance;
		role.PosX = x;
		role.PosZ = z;
		OctetsStreamLE pos = ServerGameData.Command(ServerGameData.S2C_NOTIFY_HOST_POS);
		pos.marshal((byte)0);							// reason: a map enter
		pos.marshal(role.InstanceId);
		server.SendGameData(link, pos);
		server.SendGameData(link, ServerGameData.SelfInfo(role));
		ServerGameData.MeetOthers(server, link, server.OthersInWorld(link));
	}

	// the owner, and whom its access rules let in: friends (either way), its league, its team, anyone
	// else (the stand-in keeps no couples)
	private static bool MayVisit(GameServer server, ServerRole owner, ServerRole role)
	{
		bool friend = owner.Friends.Contains(role.Id) || role.Friends.Contains(owner.Id);
		bool league = owner.LeagueId != 0 && owner.LeagueId == role.LeagueId;
		bool team = owner.TeamId != 0 && owner.TeamId == role.TeamId;
		return owner == role || (owner.HomeAccess[1] != 0 && friend) || (owner.HomeAccess[2] != 0 && league)
			|| (owner.HomeAccess[3] != 0 && team) || (owner.HomeAccess[4] != 0 && !friend && !league && !team);
	}

	// the visitors in the owner's house
	private static List<ServerLink> Visitors(GameServer server, ServerRole owner)
	{
		List<ServerLink> visitors = new List<ServerLink>();
		foreach (ServerLink other in server.InGame())
		{
			if (other.Role != owner && other.Role.InHomeOf == owner.Id)
			{
				visitors.Add(other);
			}
		}
		return visitors;
	}

	/// <summary>
	/// The owner in its own house starts decorating it when no visitor is there (result 0); with
	/// visitors in, result 1 (the client offers to kick them out); anyone else, result 2.
	/// </summary>
	private static void OnBeginDecoration(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		int result = role.InHomeOf != role.Id ? 2 : Visitors(server, role).Count > 0 ? 1 : 0;
		role.HomeDecorating = result == 0;
		OctetsStreamLE re = ServerGameData.Command(S2C_BEGIN_DECORATION_RE);
		re.marshal(result);
		server.SendGameData(link, re);
	}

	// the owner in its own house sends its visitors back where they came from
	private static void OnKickOut(GameServer server, ServerLink link)
	{
		if (link.Role.InHomeOf != link.Role.Id)
		{
			return;
		}
		foreach (ServerLink visitor in Visitors(server, link.Role))
		{
			OnInteractionEnd(server, visitor);
			visitor.Role.InHomeOf = 0;
			MoveTo(server, visitor, visitor.Role.HomeLeftInstance, visitor.Role.HomeLeftX, visitor.Role.HomeLeftZ);
		}
	}

	// the announcement of a role's home, with its owner; a role that is not there gets retcode 1
	private static void OnBoardQuery(GameServer server, ServerLink link, long ownerId)
	{
		ServerRole owner = server.FindRole(ownerId);
		HomeAnnouncementQuery_Re re = new HomeAnnouncementQuery_Re();
		re.retcode = (sbyte)(owner != null ? 0 : 1);
		if (owner != null)
		{
			re.roleid = owner.Id;
			re.data = Octets.wrap(owner.HomeBoard, "UNICODE");
			re.prof = owner.Prof;
			re.gender = owner.Gender;
		}
		server.Send(link.Session, re);
	}

	// the announcement of a home with an auctioned landmark (a community house has none), up to
	// BOARD_LENGTH characters; the reply's retcode is 1 when it is stored (DlgHomeInfo.OnUpdateMsgReceive),
	// 0 when refused
	private static void OnBoardUpdate(GameServer server, ServerLink link, string text)
	{
		ServerRole role = link.Role;
		bool stored = role.HomeLandmark != 0 && role.HomeLandmark != LANDMARK_TID && text.Length <= BOARD_LENGTH;
		if (stored)
		{
			role.HomeBoard = text;
		}
		HomeAnnouncementUpdate_Re re = new HomeAnnouncementUpdate_Re();
		re.retcode = (sbyte)(stored ? 1 : 0);
		server.Send(link.Session, re);
	}

	// NormalHouseListGet_Re: the community's houses (active normal houses, LANDMARK_TID), numbered in
	// the order of the roles, each marked as the asker's friend's or league mate's; one community
	// stands in every world, so the world asked about is the one answered
	private static NormalHouseListGet_Re NormalHouseList(GameServer server, ServerRole asker, int world)
	{
		NormalHouseListGet_Re re = new NormalHouseListGet_Re();
		re.world_id = world;
		foreach (ServerRole role in server.AllRoles())
		{
			INDOOR_CONFIG indoor = Indoor(role.HouseTid);
			if (indoor == null || role.HomeLandmark != LANDMARK_TID)
			{
				continue;
			}
			HouseItem house = new HouseItem();
			house.house_id = (ushort)(re.house_item_vector.Count + 1);
			house.prof = role.Prof;
			house.gender = role.Gender;
			house.roleid = role.Id;
			house.role_name = Octets.wrap(role.Name, "UNICODE");
			house.house_type = indoor.home_type;
			house.is_friend = (sbyte)(asker.Friends.Contains(role.Id) || role.Friends.Contains(asker.Id) ? 1 : 0);
			house.is_leaguemate = (sbyte)(role.LeagueId != 0 && role.LeagueId == asker.LeagueId ? 1 : 0);
			house.indoor_tid = role.HouseTid;
			house.is_have_gift = (byte)(role.HomeGifts[0] + role.HomeGifts[1] + role.HomeGifts[2] > 0 ? 1 : 0);
			re.house_item_vector.Add(house);
		}
		return re;
	}

	// HomeGetVisitorMessage_Re: the messages left in a role's home and the gift bags waiting there
	private static void OnGetVisitorMessage(GameServer server, ServerLink link, long ownerId)
	{
		ServerRole owner = server.FindRole(ownerId);
		HomeGetVisitorMessage_Re re = new HomeGetVisitorMessage_Re();
		if (owner != null)
		{
			foreach (VisitorMessage message in owner.HomeMessages)
			{
				re.message_vector.Add(message);
			}
			re.low = owner.HomeGifts[0];
			re.middle = owner.HomeGifts[1];
			re.high = owner.HomeGifts[2];
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A visitor in a home leaves a message there, up to MESSAGE_LENGTH characters; a plain one
	/// (trigger_type 0) MESSAGES_A_VISITOR times, one after gathering its gift (1) marked as with a
	/// gift. The owner, or a role not in the home, leaves none; there is no reply.
	/// </summary>
	private static void OnSetVisitorMessage(GameServer server, ServerLink link, HomeSetVisitorMessage set)
	{
		ServerRole role = link.Role;
		ServerRole owner = server.FindRole(set.owner_id);
		string content = set.content.getString("UNICODE");
		int left = 0;
		if (owner == null || owner == role || role.InHomeOf != owner.Id || content.Length == 0 || content.Length > MESSAGE_LENGTH)
		{
			return;
		}
		foreach (VisitorMessage message in owner.HomeMessages)
		{
			left += message.roleid == role.Id && message.is_have_gift == 0 ? 1 : 0;
		}
		if (set.trigger_type == 0 && left >= MESSAGES_A_VISITOR)
		{
			return;
		}
		VisitorMessage left_message = new VisitorMessage();
		left_message.roleid = role.Id;
		left_message.name = Octets.wrap(role.Name, "UNICODE");
		left_message.gender = role.Gender;
		left_message.prof = role.Prof;
		left_message.content = Octets.wrap(content, "UNICODE");
		left_message.is_have_gift = (byte)(set.trigger_type == 1 ? 1 : 0);
		left_message.house_id = Landmark(owner.HomeLandmark) != null ? Landmark(owner.HomeLandmark).house_id : 0;
		left_message.world_id = owner.HomeWorld;
		left_message.time = GameServer.Now();
		owner.HomeMessages.Add(left_message);
	}

	/// <summary>
	/// A visitor in a house gathered its gift mine (HOME_VISIT_CONFIG indoor_mine_tid): a gift bag,
	/// low, middle or high by the config's rates, waits for the owner, and the visitor gets the bag's
	/// guest gifts: VISTOR_GATHER_RE with them and the bag's type; the owner, if in the world, its
	/// HOME_INFO_SYNC. Another mine, or the owner's own, gives none.
	/// </summary>
	public static void MineGathered(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		HOME_VISIT_CONFIG config = ServerItem.Record(VISIT_CONFIG, ID_SPACE.ID_SPACE_CONFIG) as HOME_VISIT_CONFIG;
		ServerRole owner = role.InHomeOf != 0 ? server.FindRole(role.InHomeOf) : null;
		if (config == null || tid != config.indoor_mine_tid || owner == null || owner == role)
		{
			return;
		}
		double roll = sRandom.NextDouble() * (config.low_giftbag_rate + config.middle_giftbag_rate + config.high_giftbag_rate);
		int type = roll < config.low_giftbag_rate ? 0 : roll < config.low_giftbag_rate + config.middle_giftbag_rate ? 1 : 2;
		HOME_VISIT_CONFIG.GiftBag bag = new HOME_VISIT_CONFIG.GiftBag[] { config.low_giftbag, config.middle_giftbag, config.high_giftbag }[type];
		owner.HomeGifts[type]++;
		List<HOME_VISIT_CONFIG.GiftBag.Gift> gifts = new List<HOME_VISIT_CONFIG.GiftBag.Gift>(bag.guest_gifts);
		gifts.RemoveAll(delegate(HOME_VISIT_CONFIG.GiftBag.Gift g) { return g.tid == 0; });
		OctetsStreamLE os = ServerGameData.Command(S2C_VISTOR_GATHER_RE);
		os.marshal(gifts.Count);
		foreach (HOME_VISIT_CONFIG.GiftBag.Gift gift in gifts)
		{
			role.AddItem((int)gift.tid, (int)gift.count);
			os.marshal(gift.tid);
			os.marshal((int)gift.count);
		}
		os.marshal(type);
		server.SendGameData(link, os);
		ServerLink ownerLink = server.FindInWorld(owner.InstanceId, owner.Id);
		if (ownerLink != null)
		{
			server.SendGameData(ownerLink, HomeInfoSync(owner));
		}
	}

	// the owner takes the host gifts of each gift bag its visitors left (HOME_VISIT_CONFIG); with none
	// waiting, not answered
	private static void OnOwnerGetAllGift(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		HOME_VISIT_CONFIG config = ServerItem.Record(VISIT_CONFIG, ID_SPACE.ID_SPACE_CONFIG) as HOME_VISIT_CONFIG;
		if (config == null || role.HomeGifts[0] + role.HomeGifts[1] + role.HomeGifts[2] == 0)
		{
			return;
		}
		HOME_VISIT_CONFIG.GiftBag[] bags = new HOME_VISIT_CONFIG.GiftBag[] { config.low_giftbag, config.middle_giftbag, config.high_giftbag };
		for (int i = 0; i < bags.Length; i++)
		{
			foreach (HOME_VISIT_CONFIG.GiftBag.Gift gift in bags[i].host_gifts)
			{
				if (gift.tid != 0)
				{
					role.AddItem((int)gift.tid, (int)gift.count * role.HomeGifts[i]);
				}
			}
			role.HomeGifts[i] = 0;
		}
		server.SendGameData(link, ServerGameData.Command(S2C_OWNER_OBTAIN_RESULT));
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, HomeInfoSync(role));
	}

	// who may visit, as stored; a role with no active landmark is refused (retcode 1)
	private static void OnAccessUpdate(GameServer server, ServerLink link, HomeAccessUpdate update)
	{
		ServerRole role = link.Role;
		if (role.HomeLandmark != 0)
		{
			role.HomeAccess = new sbyte[] { update.is_couple, update.is_friend, update.is_league, update.is_team, update.is_strange };
		}
		server.Send(link.Session, AccessRe(role, role.HomeLandmark != 0 ? 0 : 1));
	}

	// HomeAccessUpdate_Re: the role's access rules (the answer to the query as well)
	private static HomeAccessUpdate_Re AccessRe(ServerRole role, int retcode)
	{
		HomeAccessUpdate_Re re = new HomeAccessUpdate_Re();
		re.retcode = retcode;
		re.is_couple = role.HomeAccess[0];
		re.is_friend = role.HomeAccess[1];
		re.is_league = role.HomeAccess[2];
		re.is_team = role.HomeAccess[3];
		re.is_strange = role.HomeAccess[4];
		return re;
	}

	// the upkeep state of the role's house: weeks passed are charged from the deposit; a week it
	// does not cover freezes the house
	private static UEHostHomeMainTainState Upkeep(ServerRole role)
	{
		if (role.HomeLandmark == 0)
		{
			return UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE;
		}
		int charge = UpkeepCharge(role);
		while (GameServer.Now() >= role.HomeChargeTime && role.HomeDeposit >= charge)
		{
			role.HomeDeposit -= charge;
			role.HomeChargeTime += UPKEEP_WEEK;
		}
		return GameServer.Now() >= role.HomeChargeTime ? UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE : UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL;
	}

	// a week's upkeep: the house's weekly_maintain_money times its landmark's maintain_money_rate
	private static int UpkeepCharge(ServerRole role)
	{
		INDOOR_CONFIG indoor = Indoor(role.HouseTid);
		HOME_CONFIG landmark = Landmark(role.HomeLandmark);
		return indoor != null && landmark != null ? (int)Math.Round(indoor.weekly_maintain_money * landmark.maintain_money_rate) : 0;
	}

	// HomeMaintainQuery_Re: the deposit, the next charge and when; a role with no active landmark
	// gets retcode 1
	private static HomeMaintainQuery_Re MaintainQueryRe(ServerRole role)
	{
		HomeMaintainQuery_Re re = new HomeMaintainQuery_Re();
		re.statu = (int)Upkeep(role);
		if (role.HomeLandmark == 0)
		{
			re.retcode = 1;
			return re;
		}
		re.time = role.HomeChargeTime;
		re.money = role.HomeDeposit;
		re.next_maintain_money = UpkeepCharge(role);
		return re;
	}

	// UEGSS2CSyncFurnitureInfo: the owner of the house the role goes into, its landmark and house
	private static OctetsStreamLE FurnitureInfo(ServerRole owner)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_FURNITURE_INFO);
		os.marshal(owner.Id);
		os.marshal(owner.Name);
		os.marshal(owner.HomeLandmark);
		os.marshal(owner.HouseTid);
		os.marshal((int)owner.Gender);
		os.marshal(owner.Furniture.Count);
		foreach (int[] furniture in owner.Furniture)
		{
			MarshalFurniture(os, furniture, -1);
		}
		os.marshal(owner.Maids.Count);
		for (int i = 0; i < owner.Maids.Count; i++)
		{
			os.marshal(owner.Maids[i]);
			os.marshal(i);
		}
		os.marshal(owner.ActiveMaid);
		os.marshal(ACTIVE_MAID_INDEX);
		return os;
	}

	/// <summary>
	/// The houses of the home worlds (settings.xml), each with its state from the roles: owned by
	/// the role whose landmark it is, under auction to the top bidder, or without a bid. An auction
	/// whose time is up first goes to its top bidder, whose house gets it as its landmark.
	/// </summary>
	private static List<House> Houses(GameServer server)
	{
		List<ServerRole> roles = server.AllRoles();
		List<House> houses = new List<House>();
		foreach (int world in server.Settings.HomeWorlds)
		{
			foreach (int tid in server.Settings.HomeLandmarks)
			{
				House house = new House();
				house.World = world;
				house.Tid = tid;
				house.Config = Landmark(tid);
				house.State = UEHouseState.NO_ONE_AUCTION;
				foreach (ServerRole role in roles)
				{
					if (role.HomeLandmark == tid && role.HomeWorld == world)
					{
						house.State = UEHouseState.HAVE_AUCTION;
						house.Holder = role;
					}
					else if (house.State != UEHouseState.HAVE_AUCTION && role.HomeBid != null && role.HomeBid[0] == world
						&& role.HomeBid[1] == house.Config.house_id && role.HomeBid[2] > house.Price)
					{
						house.State = UEHouseState.AUCTION;
						house.Holder = role;
						house.Price = role.HomeBid[2];
						house.Over = role.HomeBid[3];
					}
				}
				if (house.State == UEHouseState.AUCTION && GameServer.Now() >= house.Over)
				{
					house.Holder.HomeBid = null;
					house.Holder.HomeLandmark = tid;
					house.Holder.HomeWorld = world;
					house.Holder.HomeChargeTime = GameServer.Now() + UPKEEP_WEEK;
					house.State = UEHouseState.HAVE_AUCTION;
				}
				houses.Add(house);
			}
		}
		return houses;
	}

	private static House FindHouse(GameServer server, int world, int houseId)
	{
		foreach (House house in Houses(server))
		{
			if (house.World == world && house.Config.house_id == houseId)
			{
				return house;
			}
		}
		return null;
	}

	// how many home worlds are open: the first, and each whose worlds before it are sold out
	private static int OpenWorlds(GameServer server)
	{
		int open = 1;
		List<House> houses = Houses(server);
		for (int i = 0; i < server.Settings.HomeWorlds.Count - 1; i++)
		{
			foreach (House house in houses)
			{
				if (house.World == server.Settings.HomeWorlds[i] && house.State != UEHouseState.HAVE_AUCTION)
				{
					return open;
				}
			}
			open++;
		}
		return open;
	}

	// HomeWorldOpenCountDown_Re: the next world to open, and the houses sold of the open worlds' houses
	private static HomeWorldOpenCountDown_Re OpenCountDown(GameServer server)
	{
		HomeWorldOpenCountDown_Re re = new HomeWorldOpenCountDown_Re();
		int open = OpenWorlds(server);
		if (open < server.Settings.HomeWorlds.Count)
		{
			re.index = (byte)server.Settings.HomeWorlds[open];
			foreach (House house in Houses(server))
			{
				if (server.Settings.HomeWorlds.IndexOf(house.World) < open)
				{
					re.limit++;
					re.now += house.State == UEHouseState.HAVE_AUCTION ? 1 : 0;
				}
			}
		}
		return re;
	}

	private static void MarshalHouse(OctetsStreamLE os, House house)
	{
		os.marshal(house.World);
		os.marshal(house.Config.house_id);
		os.marshal(house.Config.landmark_type);
		os.marshal(house.Tid);
		os.marshal((int)house.State);
		os.marshal(house.Holder != null ? house.Holder.Id : 0L);
		os.marshal(house.Holder != null ? house.Holder.Name : string.Empty);
		os.marshal(house.Price);
		os.marshal(house.Over);
	}

	private static OctetsStreamLE AllHouseInfo(GameServer server)
	{
		List<House> houses = Houses(server);
		OctetsStreamLE os = ServerGameData.Command(S2C_GET_ALL_HOUSE_INFO_RE);
		os.marshal(houses.Count);
		foreach (House house in houses)
		{
			MarshalHouse(os, house);
		}
		return os;
	}

	// a world's house as it stands now; a house that is not there is not answered
	private static void OnGetHouseInfo(GameServer server, ServerLink link, int world, int houseId)
	{
		House house = FindHouse(server, world, houseId);
		if (house != null)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_GET_HOUSE_INFO_RE);
			MarshalHouse(os, house);
			server.SendGameData(link, os);
		}
	}

	/// <summary>
	/// A bid on a house of an open world takes its price in home cash: at least the base price of a
	/// house with no bid, or a tenth above the top bid; the first bid starts the auction's
	/// auction_hold_time. The bid it beats is given back. A role needs an active home whose house
	/// type's landmark_mask takes the house's landmark_type, and no other bid; a house sold, too
	/// low a bid, or too little home cash is refused (ERR_NOT_ENOUGH_ITEM for the cash,
	/// ERR_INVALID_OPERATION else), nothing taken.
	/// </summary>
	private static void OnAuction(GameServer server, ServerLink link, int world, int houseId, int price)
	{
		ServerRole role = link.Role;
		House house = FindHouse(server, world, houseId);
		INDOOR_CONFIG indoor = Indoor(role.HouseTid);
		GS_ERROR result = GS_ERROR.ERR_INVALID_OPERATION;
		if (house != null && indoor != null && server.Settings.HomeWorlds.IndexOf(world) < OpenWorlds(server) && house.State != UEHouseState.HAVE_AUCTION
			&& house.Holder != role && role.HomeBid == null && role.HomeLandmark != 0 && Upkeep(role) == UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL
			&& (indoor.landmark_mask & (1 << house.Config.landmark_type)) != 0
			&& price >= (house.State == UEHouseState.AUCTION ? (int)Math.Round(house.Price * BID_RAISE) : house.Config.auction_base_price))
		{
			result = role.TakeItem(HOME_CASH, price) ? GS_ERROR.ERR_SUCCESS : GS_ERROR.ERR_NOT_ENOUGH_ITEM;
		}
		if (result == GS_ERROR.ERR_SUCCESS)
		{
			if (house.Holder != null)
			{
				GiveBack(server, house.Holder, house.Holder.HomeBid[2]);
			}
			role.HomeBid = new int[] { world, houseId, price, house.State == UEHouseState.AUCTION ? house.Over : GameServer.Now() + house.Config.auction_hold_time };
			house = FindHouse(server, world, houseId);
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_HOME_AUCTION_RE);
		re.marshal(house != null && house.Holder != null ? house.Holder.Id : 0L);
		re.marshal(houseId);
		re.marshal(house != null && house.Holder != null ? house.Holder.Name : string.Empty);
		re.marshal(house != null ? (int)house.State : (int)UEHouseState.ClOSE);
		re.marshal(0);									// vip_level
		re.marshal(house != null ? house.Price : 0);
		re.marshal(house != null ? house.Over : 0);
		re.marshal(world);
		re.marshal((int)result);
		server.SendGameData(link, re);
	}

	/// <summary>
	/// The top bidder withdraws its bid and gets back its auction_return_rate of it; the house goes
	/// back to no bid. A role that does not hold the top bid is refused (result 1).
	/// </summary>
	private static void OnCancelBid(GameServer server, ServerLink link, int world, int houseId)
	{
		ServerRole role = link.Role;
		House house = FindHouse(server, world, houseId);
		bool cancelled = house != null && house.State == UEHouseState.AUCTION && house.Holder == role;
		if (cancelled)
		{
			GiveBack(server, role, (int)(house.Price * house.Config.auction_return_rate));
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_CANCEL_BID_RE);
		re.marshal(world);
		re.marshal(houseId);
		re.marshal(cancelled ? 0 : 1);
		server.SendGameData(link, re);
	}

	// home cash back to a bidder, and its bag and home to it where it is in the world
	private static void GiveBack(GameServer server, ServerRole role, int cash)
	{
		role.HomeBid = null;
		role.AddItem(HOME_CASH, cash);
		ServerLink link = server.FindInWorld(role.InstanceId, role.Id);
		if (link != null)
		{
			ServerItem.SendChanged(server, link);
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	/// <summary>
	/// The owner decorating its house buys the previewed furniture (FURNITURE_CONFIG) for their
	/// prices: buy_type 0 in home cash, 1 in cash, 2 in home cash and cash for what it lacks, 3
	/// (composed) for its mixture materials and mixture_price in home cash; each gets the next index
	/// and stays where it was previewed. Furniture not in the records, or a price or material not
	/// covered, buys nothing and is not answered.
	/// </summary>
	private static void OnBuyFurniture(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		int buyType = data.unmarshal_int();
		int count = data.unmarshal_int();
		List<int[]> bought = new List<int[]>();
		List<int> previews = new List<int>();
		Dictionary<int, int> materials = new Dictionary<int, int>();
		int homeCash = 0;
		int cash = 0;
		int homeCashFirst = 0;
		for (int i = 0; i < count; i++)
		{
			int dir = data.unmarshal_int();
			int cellX = data.unmarshal_int();
			int cellZ = data.unmarshal_int();
			int statu = data.unmarshal_int();
			int tid = data.unmarshal_int();
			previews.Add(data.unmarshal_int());
			FURNITURE_CONFIG config = ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) as FURNITURE_CONFIG;
			if (config == null)
			{
				return;
			}
			homeCash += config.buy_type == 0 ? config.price : config.buy_type == BUY_COMPOSE ? config.mixture_price : 0;
			cash += config.buy_type == 1 ? config.price : 0;
			homeCashFirst += config.buy_type == 2 ? config.price : 0;
			for (int m = 0; config.buy_type == BUY_COMPOSE && m < config.mixture.Length; m++)
			{
				int need;
				materials.TryGetValue(config.mixture[m], out need);
				materials[config.mixture[m]] = need + config.mixture_number[m];
			}
			bought.Add(new int[] { statu, tid, 0, dir, cellX, cellZ });
		}
		foreach (KeyValuePair<int, int> material in materials)
		{
			if (material.Key > 0 && role.CountItem(material.Key) < material.Value)
			{
				return;
			}
		}
		if (!role.HomeDecorating || role.InHomeOf != role.Id || bought.Count == 0 || !Pay(role, homeCash, cash, homeCashFirst))
		{
			return;
		}
		foreach (KeyValuePair<int, int> material in materials)
		{
			if (material.Key > 0)
			{
				role.TakeItem(material.Key, material.Value);
			}
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_BUY_FURNITURE_RE);
		re.marshal(bought.Count);
		for (int i = 0; i < bought.Count; i++)
		{
			bought[i][2] = NextFurnitureIndex(role);
			role.Furniture.Add(bought[i]);
			MarshalFurniture(re, bought[i], previews[i]);
		}
		re.marshal(buyType);
		server.SendGameData(link, re);
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, HomeInfoSync(role));
	}

	/// <summary>
	/// The owner decorating its house puts a piece of its furniture at a cell and direction (statu
	/// 1) or takes it back into storage (statu 0): PUT_FURNITURE_RE with the piece as stored, and
	/// its home's livability. A piece it does not have is not answered.
	/// </summary>
	private static void OnPutFurniture(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		int index = data.unmarshal_int();
		int dir = data.unmarshal_int();
		int cellX = data.unmarshal_int();
		int cellZ = data.unmarshal_int();
		int statu = data.unmarshal_int();
		int tid = data.unmarshal_int();
		int[] furniture = role.Furniture.Find(delegate(int[] f) { return f[2] == index && f[1] == tid; });
		if (furniture == null || !role.HomeDecorating || role.InHomeOf != role.Id)
		{
			return;
		}
		furniture[0] = statu != 0 ? 1 : 0;
		furniture[3] = dir;
		furniture[4] = cellX;
		furniture[5] = cellZ;
		OctetsStreamLE re = ServerGameData.Command(S2C_PUT_FURNITURE_RE);
		foreach (int value in furniture)
		{
			re.marshal(value);
		}
		server.SendGameData(link, re);
		server.SendGameData(link, HomeInfoSync(role));
	}

	/// <summary>
	/// The owner decorating its house upgrades a stored piece to the piece its FURNITURE_UPGRADE_CONFIG
	/// gives the house's type, for the cost of the tier the old piece stands in: the old piece is
	/// gone, the new one stands where it was previewed: FURNITURE_UPGRADE_RE with it and the old
	/// index, the bag. A piece it does not have, one of no lower tier, another result or materials
	/// short: not answered.
	/// </summary>
	private static void OnFurnitureUpgrade(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		int[] gained = new int[] { data.unmarshal_int(), data.unmarshal_int(), data.unmarshal_int(), data.unmarshal_int() };
		int gainId = (int)data.unmarshal_uint();
		FURNITURE_UPGRADE_CONFIG config = ServerItem.Record(data.unmarshal_uint(), ID_SPACE.ID_SPACE_CONFIG) as FURNITURE_UPGRADE_CONFIG;
		int previewId = data.unmarshal_int();
		int oldIndex = data.unmarshal_int();
		INDOOR_CONFIG indoor = Indoor(role.HouseTid);
		int[] old = role.Furniture.Find(delegate(int[] f) { return f[2] == oldIndex && f[0] == 0; });
		if (config == null || indoor == null || old == null || !role.HomeDecorating || role.InHomeOf != role.Id
			|| indoor.home_type >= config.mconfig.Length || config.mconfig[indoor.home_type].furniture != gainId)
		{
			return;
		}
		int level = Array.FindIndex(config.mconfig, delegate(FURNITURE_UPGRADE_CONFIG.UpgradeConfig c) { return c.furniture == old[1]; });
		if (level < 0 || level >= indoor.home_type)
		{
			return;
		}
		FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost.CostItem[] costs = config.mconfig[indoor.home_type].costLst[level].cost;
		foreach (FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost.CostItem cost in costs)
		{
			if (cost.tid != 0 && role.CountItem((int)cost.tid) < cost.count)
			{
				return;
			}
		}
		foreach (FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost.CostItem cost in costs)
		{
			if (cost.tid != 0)
			{
				role.TakeItem((int)cost.tid, cost.count);
			}
		}
		int[] furniture = new int[] { gained[3] != 0 ? 1 : 0, gainId, NextFurnitureIndex(role), gained[0], gained[1], gained[2] };
		role.Furniture.Remove(old);
		role.Furniture.Add(furniture);
		OctetsStreamLE re = ServerGameData.Command(S2C_FURNITURE_UPGRADE_RE);
		MarshalFurniture(re, furniture, previewId);
		re.marshal(oldIndex);
		server.SendGameData(link, re);
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, HomeInfoSync(role));
	}

	// home cash only, cash only, and home cash first with cash for what it lacks (the furniture's and
	// maids' buy types): all taken, or nothing when they are not covered
	private static bool Pay(ServerRole role, int homeCash, int cash, int homeCashFirst)
	{
		int held = role.CountItem(HOME_CASH);
		int fromHomeCash = homeCash + Math.Min(homeCashFirst, Math.Max(held - homeCash, 0));
		long fromCash = cash + homeCashFirst - (fromHomeCash - homeCash);
		if (held < fromHomeCash || role.BindCash + role.Cash < fromCash || !role.TakeItem(HOME_CASH, fromHomeCash))
		{
			return false;
		}
		ServerEcon.PayCash(role, fromCash);
		return true;
	}

	/// <summary>
	/// A maid (MAID_CONFIG) is hired into a role's active home whose livability reaches its
	/// need_livable, for its price by its maid_buy_type; a maid hired already, not in the records, a
	/// livability too low or a price not covered is refused (tid 0).
	/// </summary>
	private static void OnBuyMaid(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		MAID_CONFIG config = ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) as MAID_CONFIG;
		int type = config != null ? config.maid_buy_type : -1;
		bool hired = config != null && role.HomeLandmark != 0 && !role.Maids.Contains(tid) && Livability(role) >= config.need_livable
			&& Pay(role, type == 0 ? config.price : 0, type == 1 ? config.price : 0, type == 2 ? config.price : 0);
		if (hired)
		{
			role.Maids.Add(tid);
			ServerItem.SendChanged(server, link);
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_GET_MAID_RE);
		re.marshal(hired ? tid : 0);
		server.SendGameData(link, re);
		if (hired)
		{
			server.SendGameData(link, HomeInfoSync(role));
		}
	}

	// a hired maid is put to work in the place of the one working (the active maid's index, which
	// the client keeps its maid at work under); one not hired is refused (tid 0)
	private static void OnActiveMaid(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		bool active = role.Maids.Contains(tid);
		if (active)
		{
			role.ActiveMaid = tid;
		}
		OctetsStreamLE re = ServerGameData.Command(S2C_ACTIVE_MAID_RE);
		re.marshal(active ? tid : 0);
		re.marshal(ACTIVE_MAID_INDEX);
		server.SendGameData(link, re);
	}

	// a home's livability: its house's and its landmark's livable_point and its placed furniture's livable_value
	public static int Livability(ServerRole role)
	{
		INDOOR_CONFIG indoor = Indoor(role.HouseTid);
		HOME_CONFIG landmark = Landmark(role.HomeLandmark);
		int livability = (indoor != null ? indoor.livable_point : 0) + (landmark != null ? landmark.livable_point : 0);
		foreach (int[] furniture in role.Furniture)
		{
			FURNITURE_CONFIG config = ServerItem.Record((uint)furniture[1], ID_SPACE.ID_SPACE_CONFIG) as FURNITURE_CONFIG;
			livability += config != null && furniture[0] == 1 ? config.livable_value : 0;
		}
		return livability;
	}

	private static int NextFurnitureIndex(ServerRole role)
	{
		int index = 0;
		foreach (int[] furniture in role.Furniture)
		{
			index = Math.Max(index, furniture[2]);
		}
		return index + 1;
	}

	// UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo
	private static void MarshalFurniture(OctetsStreamLE os, int[] furniture, int previewId)
	{
		foreach (int value in furniture)
		{
			os.marshal(value);
		}
		os.marshal(previewId);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_HOME_HOUSE_QUERY_RE);
		os.marshal(HousesLeft(server));
		return os;
	}

	// UEGSS2CHostHomeInfoSync: a house without a landmark (tid 0) has its upkeep not active
	private static OctetsStreamLE HomeInfoSync(ServerRole role)
	{
		INDOOR_CONFIG indoor = role.HouseTid != 0 ? Indoor(role.HouseTid) : null;
		HOME_CONFIG landmark = Landmark(role.HomeLandmark);
		OctetsStreamLE os = ServerGameData.Command(S2C_HOME_INFO_SYNC);
		os.marshal(landmark != null ? landmark.house_id : 0);
		os.marshal(role.HomeLandmark);
		os.marshal((int)(role.HomeBid != null ? UEHostHomeState.HOME_PLAYER_AUCTION : indoor != null ? UEHostHomeState.HOME_PLAYER_OWN : UEHostHomeState.HOME_PLAYER_NOHOME));
		os.marshal(role.HomeWorld);
		os.marshal(role.HomeChargeTime);
		os.marshal((float)Livability(role));
		os.marshal((int)(indoor != null ? Upkeep(role) : UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL));
		os.marshal(role.HouseTid);
		os.marshal(role.Maids.Count > 0);				// ishavemaid
		os.marshal(role.HomeGifts[0] + role.HomeGifts[1] + role.HomeGifts[2] > 0);	// is_have_gift
		os.marshal(0);									// comfortLevel
		return os;
	}

	private static INDOOR_CONFIG Indoor(int tid)
	{
		return ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) as INDOOR_CONFIG;
	}

	private static HOME_CONFIG Landmark(int tid)
	{
		return tid != 0 ? ServerItem.Record((uint)tid, ID_SPACE.ID_SPACE_CONFIG) as HOME_CONFIG : null;
	}
}
