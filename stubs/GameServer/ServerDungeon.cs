// Stand-in for the game server: the role's dungeons (entry counts and creating a dungeon), answered from the
// role's state and the client's DYNAMIC_INSTANCE_CONFIG records.
using System.Collections.Generic;
using GNET.Common;

public class ServerDungeon
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_RESET_INSTANCE_TIMES = 207;		// [u32 instance_id] the dungeon's record
	public const ushort C2S_CREATE_INSTANCE = 208;			// [u32 instance_id] the dungeon's record

	// server to client (UEGSCmdDungeon; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_INSTANCE_CREATE_RESULT = 100;	// [u32 result][i64 who][u32 tid]
	public const ushort S2C_PLAYER_INSTANCE_TIMES_DATA = 110;	// [i32 n]([u32 tid][i32 daily_times]) x n [i32 m]([i32 difficulty][i32 reset_times]) x m

	// INSTANCE_CREATE_RESULT's results, as the client reads them
	private const uint CREATE_OK = 0;
	private const uint CREATE_DAY_TIMES_LIMIT = 377;
	private const uint CREATE_PREMISE_NOT_ENOUGH = 379;	// short of the dungeon's ticket (premise_item)
	private const uint CREATE_REFUSED = 1;					// no text in the client: the state stays as it was
	private const uint VIP_CONFIG_ID = 1478;

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_CREATE_INSTANCE:
				OnCreateInstance(server, link, data.unmarshal_uint());
				return true;
			case C2S_RESET_INSTANCE_TIMES:
				OnResetInstanceTimes(server, link, data.unmarshal_uint());
				return true;
		}
		return false;
	}

	// the role's entry counts of today
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, TimesData(link.Role));
	}

	private static DYNAMIC_INSTANCE_CONFIG Config(uint tid)
	{
		return ServerItem.Record(tid, ID_SPACE.ID_SPACE_CONFIG) as DYNAMIC_INSTANCE_CONFIG;
	}

	/// <summary>
	/// A dungeon is entered at its level, within its daily limit, for its vitality and its ticket, which it
	/// takes; a run over the limit or without the ticket is refused with its result, any other refusal
	/// leaves the state as it was.
	/// </summary>
	private static void OnCreateInstance(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		DYNAMIC_INSTANCE_CONFIG config = Config(tid);
		int times;
		role.DungeonTimes.TryGetValue(tid, out times);
		uint result = CREATE_OK;
		if (config == null || role.Level < config.level || role.Level < config.min_player_level
			|| (config.max_player_level > 0 && role.Level > config.max_player_level) || role.Vital < config.min_vital_req)
		{
			result = CREATE_REFUSED;
		}
		else if (times >= config.daily_limit)
		{
			result = CREATE_DAY_TIMES_LIMIT;
		}
		else if (config.premise_item.id > 0 && role.CountItem(config.premise_item.id) < config.premise_item.count)
		{
			result = CREATE_PREMISE_NOT_ENOUGH;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_INSTANCE_CREATE_RESULT);
		os.marshal(result);
		os.marshal(role.Id);
		os.marshal(tid);
		server.SendGameData(link, os);
		if (result != CREATE_OK)
		{
			return;
		}
		role.DungeonTimes[tid] = times + 1;
		role.Vital -= config.min_vital_req;
		if (config.premise_item.id > 0 && role.TakeItem(config.premise_item.id, config.premise_item.count))
		{
			ServerItem.SendChanged(server, link);
		}
		server.SendGameData(link, TimesData(role));
		server.SendGameData(link, ServerHud.VitalInfo(role, -config.min_vital_req, 0));
	}

	/// <summary>
	/// A dungeon of a difficulty whose runs are used up today starts its count again, for the cash its
	/// difficulty's DUNGEON_TIMES_PRICE_CONFIG asks for the next reset (bound cash first), as often a day
	/// as the role's VIP level allows; a refused one is not answered.
	/// </summary>
	private static void OnResetInstanceTimes(GameServer server, ServerLink link, uint tid)
	{
		ServerRole role = link.Role;
		DYNAMIC_INSTANCE_CONFIG config = Config(tid);
		VIP_CONFIG vip = ServerItem.Record(VIP_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as VIP_CONFIG;
		int times;
		int resets;
		role.DungeonTimes.TryGetValue(tid, out times);
		if (config == null || vip == null || times < config.daily_limit || config.difficulty < (int)UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_COMMON
			|| config.difficulty > (int)UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_HARD || role.VipLevel >= vip.level_conf.Length)
		{
			return;
		}
		role.DungeonResets.TryGetValue(config.difficulty, out resets);
		long price = ResetPrice(config.difficulty, resets + 1);
		if (resets >= vip.level_conf[role.VipLevel].max_dungeon_buy_times || price < 0 || role.BindCash + role.Cash < price)
		{
			return;
		}
		ServerEcon.PayCash(role, price);
		role.DungeonTimes[tid] = 0;
		role.DungeonResets[config.difficulty] = resets + 1;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, TimesData(role));
	}

	// the price of the nth reset of the common and hard dungeons (SPECIAL_ID_CONFIG's price records); -1 when none
	private static long ResetPrice(int difficulty, int nth)
	{
		SPECIAL_ID_CONFIG special = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		if (special == null)
		{
			return -1;
		}
		int priceId = difficulty == (int)UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_COMMON ? special.reset_normal_instanc_cash_tid : special.reset_hero_instance_cash_tid;
		DUNGEON_TIMES_PRICE_CONFIG prices = ServerItem.Record((uint)priceId, ID_SPACE.ID_SPACE_CONFIG) as DUNGEON_TIMES_PRICE_CONFIG;
		return prices != null && nth <= prices.price_conf.Length ? prices.price_conf[nth - 1] : -1;
	}

	// UEGSS2CPlayerInstanceTimesData: the runs made of each dungeon today
	private static OctetsStreamLE TimesData(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_INSTANCE_TIMES_DATA);
		os.marshal(role.DungeonTimes.Count);
		foreach (KeyValuePair<uint, int> times in role.DungeonTimes)
		{
			os.marshal(times.Key);
			os.marshal(times.Value);
		}
		os.marshal(role.DungeonResets.Count);
		foreach (KeyValuePair<int, int> resets in role.DungeonResets)
		{
			os.marshal(resets.Key);
			os.marshal(resets.Value);
		}
		return os;
	}
}
