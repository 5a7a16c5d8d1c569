// Stand-in for the game server: the role's wings (unlock, training, breakthrough, time-limited use, the worn
// wing and quenching), answered from the role's state and the client's WING_* records.
using System;
using System.Collections.Generic;
using GNET.Common;

public class ServerWing
{
	// client to server (src/UEGSCmd.cs, UEGSC2SWingQuenching*.cs)
	public const ushort C2S_WING_UNLOCK = 118;				// [u32 wingID]
	public const ushort C2S_WING_TRAIN = 119;				// [u32 wingID]
	public const ushort C2S_WING_UPGRADE = 120;				// [u32 wingID] the breakthrough
	public const ushort C2S_PLAYER_WING = 121;				// [u32 wingID][u8 oper]
	public const ushort C2S_WING_TIME_LIMIT_ACTIVE = 122;	// [u32 wingID]
	public const ushort C2S_WING_QUENCHING = 190;			// [i32 wingTid][i32 point][i32 x 5 element units][bool typeOnly]
	public const ushort C2S_WING_QUENCHING_CONFIRM = 193;	// [i32 wingTid][i32 point][bool save]

	// server to client (gss2c; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_WING_INFO = 245;				// [i32 worn][u8 go_ahead][u8 purpose][i16 num](Wing) x num
	public const ushort S2C_WING_TRAIN_RE = 246;			// [i32 wingID][u8 slot][i32 x 10 sub_level][i32 item_index]
	public const ushort S2C_WING_UPGRADE_RE = 247;			// [i32 wingID][u8 failed][u8 stage][i32 x 10 sub_level][i32 bless]
	public const ushort S2C_PLAYER_WING = 361;				// [i32 role id][i32 wingID]
	public const ushort S2C_WING_TIME_LIMIT_INFO = 362;		// [i32 num]([i32 wingID][i32 end stamp]) x num
	public const ushort S2C_WINGQUENCH_RE = 363;			// [i32 wingTid][i32 point][i32 success][i32 type][i32 value]
	public const ushort S2C_WINGQUENCH_RESULT_CONFIRM_RE = 364;	// [i32 wingTid][i32 point][i32 type][i32 value][bool saved]

	// WINGQUENCH_RE's success, as the client reads it: a result rolled, the roll failed, a result
	// held from before (sent on entering)
	private const int QUENCH_ROLLED = 0;
	private const int QUENCH_FAILED = 1;
	private const int QUENCH_HELD = 2;
	// the element materials of a quench by QuenchingPointAttr (DlgWingRefinement.materialIDs)
	private static readonly int[] ELEMENT_ITEMS = new int[] { 1881, 1882, 1883, 1884, 1885 };

	public const byte STAGE_DONE = 2;		// UEHostWing: stage 2 is a wing broken through, ready to wear
	private const int ATTRS = 10;			// WING_UPGRADE_CONFIG.ATTR_NUM
	private const float SURE = 10000f;		// active_need_item_ratio of a sure breakthrough

	// one wing of the role (UEGSS2CWingInfo.WingInfo)
	public class Wing
	{
		public int Tid;
		public byte Stage;
		public int[] SubLevel = new int[ATTRS];
		public int Bless;
		public int ItemIndex;
		public List<int[]> Points = new List<int[]>();	// the quenched points: { type, value }
		public int[] Held;								// a rolled result not yet kept or dropped: { point, type, value }
	}

	private static Random sRandom = new Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_WING_UNLOCK:
				OnUnlock(server, link, data.unmarshal_int());
				return true;
			case C2S_WING_TRAIN:
				OnTrain(server, link, data.unmarshal_int());
				return true;
			case C2S_WING_UPGRADE:
				OnBreak(server, link, data.unmarshal_int());
				return true;
			case C2S_PLAYER_WING:
				int wingId = data.unmarshal_int();
				OnWear(server, link, wingId, data.unmarshal_byte());
				return true;
			case C2S_WING_TIME_LIMIT_ACTIVE:
				OnTimeLimitActive(server, link, data.unmarshal_int());
				return true;
			case C2S_WING_QUENCHING:
				int quenchTid = data.unmarshal_int();
				int point = data.unmarshal_int();
				int[] units = new int[ELEMENT_ITEMS.Length];
				for (int i = 0; i < units.Length; i++)
				{
					units[i] = data.unmarshal_int();
				}
				OnQuench(server, link, quenchTid, point, units, data.unmarshal_boolean());
				return true;
			case C2S_WING_QUENCHING_CONFIRM:
				int confirmTid = data.unmarshal_int();
				int confirmPoint = data.unmarshal_int();
				OnQuenchConfirm(server, link, confirmTid, confirmPoint, data.unmarshal_boolean());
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
		foreach (Wing wing in role.Wings)
		{
			if (wing.Held != null)
			{
				server.SendGameData(link, QuenchRe(wing, wing.Held[0], QUENCH_HELD, wing.Held[1], wing.Held[2]));
			}
		}
		if (role.WingTimeLimits.Count > 0)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_WING_TIME_LIMIT_INFO);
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
	/// Training takes the money and the material row that item_index names, raises one open
	/// attribute that is not full by one step and names the next row; a full, complete or missing
	/// wing, or too little money or material, is refused with no reply.
	/// </summary>
	private static void OnTrain(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		Wing wing = Find(role, tid);
		WING_UPGRADE_CONFIG upgrade = wing != null ? Upgrade(tid) : null;
		if (upgrade == null || IsDone(wing) || IsFull(wing, upgrade))
		{
			return;
		}
		WING_UPGRADE_CONFIG.UpgradeItem row = upgrade.up_req_item[wing.ItemIndex];
		if (role.Money < upgrade.up_need_money || role.CountItem(row.up_req_item_tid) < row.up_req_item_num)
		{
			return;
		}
		role.Money -= upgrade.up_need_money;
		role.TakeItem(row.up_req_item_tid, row.up_req_item_num);

		List<int> open = new List<int>();
		for (int i = 0; i < ATTRS; i++)
		{
			if (upgrade.attr_item[i].is_open_attr > 0 && wing.SubLevel[i] < upgrade.attr_item[i].times)
			{
				open.Add(i);
			}
		}
		int slot = open[sRandom.Next(open.Count)];
		wing.SubLevel[slot]++;
		// the next material row that names an item, in turn
		for (int i = 1; i <= upgrade.up_req_item.Length; i++)
		{
			int next = (wing.ItemIndex + i) % upgrade.up_req_item.Length;
			if (upgrade.up_req_item[next].up_req_item_tid > 0)
			{
				wing.ItemIndex = next;
				break;
			}
		}

		// the packs and money first, so the page shows the counts left when the answer redraws it
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_WING_TRAIN_RE);
		os.marshal(tid);
		os.marshal((byte)slot);
		MarshalSubLevels(os, wing);
		os.marshal(wing.ItemIndex);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// The breakthrough of a fully trained wing takes its stones and money; it succeeds at the
	/// record's ratio, or surely once the blessing has reached its limit. A failure adds to the
	/// blessing; success makes the wing complete (stage 2). Refused with no reply otherwise.
	/// </summary>
	private static void OnBreak(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		Wing wing = Find(role, tid);
		WING_UPGRADE_CONFIG upgrade = wing != null ? Upgrade(tid) : null;
		if (upgrade == null || IsDone(wing) || !IsFull(wing, upgrade)
			|| role.Money < upgrade.active_need_money || role.CountItem((int)upgrade.active_need_item_id) < upgrade.active_need_item_num)
		{
			return;
		}
		role.Money -= upgrade.active_need_money;
		role.TakeItem((int)upgrade.active_need_item_id, upgrade.active_need_item_num);

		bool succeed = wing.Bless >= upgrade.bless_limit || sRandom.NextDouble() * SURE < upgrade.active_need_item_ratio;
		if (succeed)
		{
			wing.Stage = STAGE_DONE;
			wing.Bless = 0;
		}
		else
		{
			wing.Bless = Math.Min(upgrade.bless_limit, wing.Bless + sRandom.Next(upgrade.incr_bless_down_limit, upgrade.incr_bless_up_limit + 1));
		}

		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_WING_UPGRADE_RE);
		os.marshal(tid);
		os.marshal((byte)(succeed ? 0 : 1));
		os.marshal(wing.Stage);
		MarshalSubLevels(os, wing);
		os.marshal(wing.Bless);
		server.SendGameData(link, os);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_WING);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_WING_TIME_LIMIT_INFO);
		os.marshal(1);
		os.marshal(tid);
		os.marshal(end);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Quenching a point of a complete wing: the next point or one quenched before (typeOnly: only
	/// its type changes). It takes the fee, the record's consumed item and the element materials
	/// given; each unit adds suc_prob_uint (type_only_suc_prob_uint) to the chance. A success draws
	/// the type by the units of each element and the value from the record's quality bands, and
	/// holds it until the role keeps or drops it. Refused with no answer: another result held, a
	/// point not open, no material, or too little money or items.
	/// </summary>
	private static void OnQuench(GameServer server, ServerLink link, int tid, int point, int[] units, bool typeOnly)
	{
		ServerRole role = link.Role;
		Wing wing = Find(role, tid);
		WING_CONFIG config = Record<WING_CONFIG>(tid);
		WING_QUENCHING_CONFIG quench = config != null ? Record<WING_QUENCHING_CONFIG>((int)config.quenching_tid) : null;
		if (quench == null || !IsDone(wing) || wing.Held != null || point < 0 || point > wing.Points.Count
			|| point >= quench.quench_point_count || (typeOnly && point == wing.Points.Count))
		{
			return;
		}
		int fee = typeOnly ? quench.type_only_fee : quench.fee;
		int total = 0;
		for (int i = 0; i < units.Length; i++)
		{
			if (units[i] < 0 || role.CountItem(ELEMENT_ITEMS[i]) < units[i])
			{
				return;
			}
			total += units[i];
		}
		if (total == 0 || role.Money < fee || role.CountItem(quench.consumeItemTid) < quench.consumeItemNum)
		{
			return;
		}
		role.Money -= fee;
		role.TakeItem(quench.consumeItemTid, quench.consumeItemNum);
		for (int i = 0; i < units.Length; i++)
		{
			role.TakeItem(ELEMENT_ITEMS[i], units[i]);
		}
		ServerItem.SendChanged(server, link);

		float chance = total * (typeOnly ? quench.type_only_suc_prob_uint : quench.suc_prob_uint);
		if (sRandom.NextDouble() >= chance)
		{
			server.SendGameData(link, QuenchRe(wing, point, QUENCH_FAILED, 0, 0));
			return;
		}
		int type = 0;
		for (int pick = sRandom.Next(total); pick >= units[type]; type++)
		{
			pick -= units[type];
		}
		WING_QUENCHING_CONFIG.QuenchingQuality[] bands = quench.quenchingQualities;
		int value = typeOnly ? wing.Points[point][1] : sRandom.Next(bands[0].lowerLimit, bands[bands.Length - 1].upperLimit + 1);
		wing.Held = new int[] { point, type, value };
		server.SendGameData(link, QuenchRe(wing, point, QUENCH_ROLLED, type, value));
	}

	/// <summary>
	/// The held result of that point is kept (the point takes it; the next point is opened) or
	/// dropped; with none held for the point there is no answer.
	/// </summary>
	private static void OnQuenchConfirm(GameServer server, ServerLink link, int tid, int point, bool save)
	{
		Wing wing = Find(link.Role, tid);
		if (wing == null || wing.Held == null || wing.Held[0] != point)
		{
			return;
		}
		int[] held = wing.Held;
		wing.Held = null;
		if (save)
		{
			int[] result = new int[] { held[1], held[2] };
			if (point == wing.Points.Count)
			{
				wing.Points.Add(result);
			}
			else
			{
				wing.Points[point] = result;
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_WINGQUENCH_RESULT_CONFIRM_RE);
		os.marshal(tid);
		os.marshal(point);
		os.marshal(held[1]);
		os.marshal(held[2]);
		os.marshal(save);
		server.SendGameData(link, os);
	}

	private static OctetsStreamLE QuenchRe(Wing wing, int point, int success, int type, int value)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_WINGQUENCH_RE);
		os.marshal(wing.Tid);
		os.marshal(point);
		os.marshal(success);
		os.marshal(type);
		os.marshal(value);
		return os;
	}

	// UEGSS2CWingInfo of these wings of the role
	private static OctetsStreamLE WingInfo(ServerRole role, byte purpose, List<Wing> wings)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_WING_INFO);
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
			os.marshal(wing.Points.Count);
			foreach (int[] point in wing.Points)
			{
				os.marshal(point[0]);
				os.marshal(point[1]);
			}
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

	// every open attribute trained its times (attr_max_num = incr_attr_each_up x times)
	private static bool IsFull(Wing wing, WING_UPGRADE_CONFIG upgrade)
	{
		for (int i = 0; i < ATTRS; i++)
		{
			if (upgrade.attr_item[i].is_open_attr > 0 && wing.SubLevel[i] < upgrade.attr_item[i].times)
			{
				return false;
			}
		}
		return true;
	}

	public static WING_UPGRADE_CONFIG Upgrade(int tid)
	{
		WING_CONFIG config = Record<WING_CONFIG>(tid);
		return config != null ? Record<WING_UPGRADE_CONFIG>((int)config.upgrade_tid) : null;
	}

	// a config record of the client's data (src/Resources/Data/records.txt)
	private static T Record<T>(int id) where T : DATA_BASE
	{
		return ServerItem.Record((uint)id, ID_SPACE.ID_SPACE_CONFIG) as T;
	}
}
