// Stand-in for the game server: the role's wings (unlock, training, breakthrough, time-limited use, the worn
// wing and quenching), answered from the role's state and the client's WING_* records.
using System;
using System.Collections.Generic;
using GNET.Common;

public class ServerWing
{
	// client to server (src/UEGSCmd.cs, UEGSC2SWingQuenching*.cs)
	public const ushort C2S_WING_UNLOCK = 118;				// [u32 wingID]
	public const ushort C2S_PLAYER_WING = 121;				// [u32 wingID][u8 oper]
	public const ushort C2S_WING_TIME_LIMIT_ACTIVE = 122;	// [u32 wingID]

	// server to client (gss2c; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_WING_INFO = 245;				// [i32 worn][u8 go_ahead][u8 purpose][i16 num](Wing) x num
	public const ushort S2C_PLAYER_WING = 361;				// [i32 role id][i32 wingID]
	public const ushort S2C_WING_TIME_LIMIT_INFO = 362;		// [i32 num]([i32 wingID][i32 end stamp]) x num

	public const byte STAGE_DONE = 2;		// UEHostWing: stage 2 is a wing broken through, ready to wear
	private const int ATTRS = 10;			// WING_UPGRADE_CONFIG.ATTR_NUM

	// one wing of the role (UEGSS2CWingInfo.WingInfo)
	public class Wing
	{
		public int Tid;
		public byte Stage;
		public int[] SubLevel = new int[ATTRS];
		public int Bless;
		public int ItemIndex;
	}

	private static object sLock = new object();
	private static DataMan sData;

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_WING_UNLOCK:
				OnUnlock(server, link, data.unmarshal_int());
				return true;
			case C2S_PLAYER_WING:
				int wingId = data.unmarshal_int();
				OnWear(server, link, wingId, data.unmarshal_byte());
				return true;
			case C2S_WING_TIME_LIMIT_ACTIVE:
				OnTimeLimitActive(server, link, data.unmarshal_int());
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: the role's wings and the worn one, then the time-limited wings it has used
	/// (an ended one with stamp 0).
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		List<int> ended = new List<int>();
		foreach (KeyValuePair<int, int> pair in role.WingTimeLimits)
		{
			if (pair.Value > 0 && pair.Value <= now)
			{
				ended.Add(pair.Key);
			}
		}
		foreach (int tid in ended)
		{
			role.WingTimeLimits[tid] = 0;
			if (role.WingId == tid)
			{
				role.WingId = 0;
			}
		}
		server.SendGameData(link, WingInfo(role, (byte)WING_CMD_TYPE.E_WING_CMD_SYNC, role.Wings));
		if (role.WingTimeLimits.Count > 0)
		{
			OctetsStreamLE os = Command(S2C_WING_TIME_LIMIT_INFO);
			os.marshal(role.WingTimeLimits.Count);
			foreach (KeyValuePair<int, int> pair in role.WingTimeLimits)
			{
				os.marshal(pair.Key);
				os.marshal(pair.Value);
			}
			server.SendGameData(link, os);
		}
	}

	/// <summary>
	/// A wing of the role's level whose wing before it is complete is unlocked at stage 0; any other
	/// request leaves the state as it was (the client has no failure reply).
	/// </summary>
	private static void OnUnlock(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		WING_CONFIG config = Record<WING_CONFIG>(tid);
		if (config == null || Find(role, tid) != null || role.Level < config.unlock_level
			|| (config.unlock_front_id > 0 && !IsDone(Find(role, (int)config.unlock_front_id))))
		{
			return;
		}
		Wing wing = new Wing();
		wing.Tid = tid;
		role.Wings.Add(wing);
		server.SendGameData(link, WingInfo(role, (byte)WING_CMD_TYPE.E_WING_CMD_OPEN, new List<Wing>() { wing }));
	}

	/// <summary>
	/// The role wears a complete wing, or a time-limited one while its time runs, or takes its
	/// wing off; the role and the others in its instance see it. Anything else is refused with no
	/// reply.
	/// </summary>
	private static void OnWear(GameServer server, ServerLink link, int tid, byte oper)
	{
		ServerRole role = link.Role;
		if (oper == (byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_TAKEOFF)
		{
			tid = 0;
		}
		else
		{
			int end;
			bool timeLimited = role.WingTimeLimits.TryGetValue(tid, out end) && end > (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (oper != (byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH || (!IsDone(Find(role, tid)) && !timeLimited))
			{
				return;
			}
		}
		role.WingId = tid;
		OctetsStreamLE os = Command(S2C_PLAYER_WING);
		os.marshal((int)role.Id);
		os.marshal(tid);
		server.SendGameData(link, os);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, os);
		}
	}

	/// <summary>
	/// A wing whose record allows it, not yet unlocked and never lent before, is lent for the
	/// record's time_limit seconds. The client checks the record's tasks; this server keeps no
	/// tasks. Refused with no reply otherwise.
	/// </summary>
	private static void OnTimeLimitActive(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		WING_CONFIG config = Record<WING_CONFIG>(tid);
		if (config == null || config.is_time_limit_active == 0 || Find(role, tid) != null || role.WingTimeLimits.ContainsKey(tid))
		{
			return;
		}
		int end = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (int)config.time_limit;
		role.WingTimeLimits[tid] = end;
		OctetsStreamLE os = Command(S2C_WING_TIME_LIMIT_INFO);
		os.marshal(1);
		os.marshal(tid);
		os.marshal(end);
		server.SendGameData(link, os);
	}

	// UEGSS2CWingInfo of these wings of the role
	private static OctetsStreamLE WingInfo(ServerRole role, byte purpose, List<Wing> wings)
	{
		OctetsStreamLE os = Command(S2C_WING_INFO);
		os.marshal(role.WingId);
		os.marshal((byte)1);			// go_ahead: the data is whole
		os.marshal(purpose);
		os.marshal((short)wings.Count);
		foreach (Wing wing in wings)
		{
			os.marshal(wing.Tid);
			os.marshal(wing.Stage);
			MarshalSubLevels(os, wing);
			os.marshal(wing.Bless);
			os.marshal(wing.ItemIndex);
			os.marshal(0);				// quench_suc_times
			os.marshal(0);				// quench_point_conut
		}
		return os;
	}

	private static void MarshalSubLevels(OctetsStreamLE os, Wing wing)
	{
		for (int i = 0; i < ATTRS; i++)
		{
			os.marshal(wing.SubLevel[i]);
		}
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}

	private static Wing Find(ServerRole role, int tid)
	{
		foreach (Wing wing in role.Wings)
		{
			if (wing.Tid == tid)
			{
				return wing;
			}
		}
		return null;
	}

	private static bool IsDone(Wing wing)
	{
		return wing != null && wing.Stage == STAGE_DONE;
	}

	// a config record of the client's data (src/Resources/Data/records.txt)
	private static T Record<T>(int id) where T : DATA_BASE
	{
		lock (sLock)
		{
			if (sData == null)
			{
				sData = new DataMan();
				sData.Init();
			}
			DATA_TYPE type;
			return sData.GetData((uint)id, ID_SPACE.ID_SPACE_CONFIG, out type) as T;
		}
	}
}
