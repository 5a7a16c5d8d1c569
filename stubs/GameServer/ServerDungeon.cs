// Stand-in for the game server: the role's dungeons (entry counts and creating a dungeon), answered from the
// role's state and the client's DYNAMIC_INSTANCE_CONFIG records.
using System.Collections.Generic;
using GNET.Common;

public class ServerDungeon
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_CREATE_INSTANCE = 208;			// [u32 instance_id] the dungeon's record

	// server to client (UEGSCmdDungeon; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_INSTANCE_CREATE_RESULT = 100;	// [u32 result][i64 who][u32 tid]
	public const ushort S2C_PLAYER_INSTANCE_TIMES_DATA = 110;	// [i32 n]([u32 tid][i32 daily_times]) x n [i32 m]([i32 difficulty][i32 reset_times]) x m

	// INSTANCE_CREATE_RESULT's results, as the client reads them
	private const uint CREATE_OK = 0;
	private const uint CREATE_DAY_TIMES_LIMIT = 377;
	private const uint CREATE_REFUSED = 1;					// no text in the client: the state stays as it was

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_CREATE_INSTANCE:
				OnCreateInstance(server, link, data.unmarshal_uint());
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
	/// A dungeon is entered at its level, within its daily limit and for its vitality, which it takes;
	/// a run over the limit is refused with the limit's result, any other refusal leaves the state as it was.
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
		server.SendGameData(link, TimesData(role));
		server.SendGameData(link, ServerHud.VitalInfo(role, -config.min_vital_req, 0));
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
		os.marshal(0);
		return os;
	}
}
