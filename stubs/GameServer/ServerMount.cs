// Stand-in for the game server: the MOUNT part's game commands (unlock, stars, stages, lent mounts,
// riding), answered from the role's stored mounts and the MOUNT_* records the client reads.
using System;
using System.Collections.Generic;
using GNET.Common;

public class ServerMount
{
	// client to server (the C2S classes of src/UEGSCmd.cs)
	public const ushort C2S_MOUNT_UNLOCK = 107;				// [i32 tid]
	public const ushort C2S_MOUNT_UPGRADE = 108;			// [i32 tid]
	public const ushort C2S_MOUNT_BREAK = 109;				// [i32 tid]
	public const ushort C2S_MOUNT_RIDE = 110;				// [i32 tid][u8 ride: 0 off, 1 on, 2 ride out]
	public const ushort C2S_MOUNT_TIME_LIMIT_ACTIVE = 117;	// [u32 tid]

	// server to client (gss2c; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_MOUNT_INFO = 225;				// [i32 tid][i32 switch_tid][u8 readnext]([i16 num](Mount) x num)
	public const ushort S2C_MOUNT_UPGRADE = 226;			// [i32 tid][u8 slot][u8 result: 0 a star rose][u8 x8 stars]
	public const ushort S2C_MOUNT_BREAK = 227;				// [i32 tid][u8 result: 1 broken through][u8 level][u8 x8 stars][i32 bless]
	public const ushort S2C_MOUNT_RIDE = 228;				// [i64 role][i32 tid][u8 level][u8 type: 0 off, 1 on][u8 active]
	public const ushort S2C_MOUNT_TIME_LIMIT_ACTIVE = 244;	// [i16 num]([u32 tid][i64 end]) x num
	public const ushort S2C_MOUNT_UNLOCK = 258;				// [i32 switch_tid][i32 tid][u8 level][u8 x8 stars][i32 bless]
	public const ushort S2C_MOUNT_EQUIP_INFO = 265;			// [u32 power][i16 num]([i32 tid][i32 slots]([i32 equip][i32 cultivate][i32 quality]) x slots) x num
	public const ushort S2C_UPDATE_SELF_SPEED = 353;		// [f32 run][f32 mount][i32 fly]

	public const int STARS = 8;						// MOUNT_STAGE_CONFIG.MOUNT_ATTR.ATTR_NUM
	public const int SLOTS = 3;						// the equipment slots of a mount (UEHostMount.MountInfo.UnLockMount)
	private const int STAR_FULL = 10;				// UEHostMount.IsMountStarFull
	private const int DAY = 24 * 3600;
	private const float RUN_SPEED = 5f;				// ServerGameData's run speed

	/// <summary>
	/// An unlocked mount of a role.
	/// </summary>
	public class Mount
	{
		public int Id;
		public byte Level = 1;
		public byte[] Stars = new byte[STARS];
		public int Bless;
		public int[] Equips = new int[SLOTS];
		public int[] Cultivates = new int[SLOTS];
		public int[] Qualities = new int[SLOTS];
	}

	private static DataMan sData;
	private static Random sRandom = new Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_MOUNT_UNLOCK:
				OnUnlock(server, link, data.unmarshal_int());
				return true;
			case C2S_MOUNT_UPGRADE:
				OnUpgrade(server, link, data.unmarshal_int());
				return true;
			case C2S_MOUNT_BREAK:
				OnBreak(server, link, data.unmarshal_int());
				return true;
			case C2S_MOUNT_RIDE:
				int tid = data.unmarshal_int();
				OnRide(server, link, tid, data.unmarshal_byte());
				return true;
			case C2S_MOUNT_TIME_LIMIT_ACTIVE:
				OnTimeLimitActive(server, link, (int)data.unmarshal_uint());
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: the role's mounts and the one ridden out, their equipment, and the lent mounts.
	/// The role enters on foot.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		role.RidingMount = 0;
		OctetsStreamLE info = Command(S2C_MOUNT_INFO);
		info.marshal(0);
		info.marshal(role.ActiveMount);
		info.marshal((byte)1);
		info.marshal((short)role.Mounts.Count);
		for (int i = 0; i < role.Mounts.Count; i++)
		{
			Mount mount = role.Mounts[i];
			info.marshal(mount.Id);
			info.marshal(mount.Level);
			MarshalStars(info, mount);
			info.marshal(mount.Bless);
		}
		server.SendGameData(link, info);

		OctetsStreamLE equips = Command(S2C_MOUNT_EQUIP_INFO);
		equips.marshal((uint)0);
		equips.marshal((short)role.Mounts.Count);
		for (int i = 0; i < role.Mounts.Count; i++)
		{
			Mount mount = role.Mounts[i];
			equips.marshal(mount.Id);
			equips.marshal(SLOTS);
			for (int j = 0; j < SLOTS; j++)
			{
				equips.marshal(mount.Equips[j]);
				equips.marshal(mount.Cultivates[j]);
				equips.marshal(mount.Qualities[j]);
			}
		}
		server.SendGameData(link, equips);

		if (role.MountTimeLimits.Count > 0)
		{
			server.SendGameData(link, TimeLimits(role, new List<int>(role.MountTimeLimits.Keys)));
		}
	}

	/// <summary>
	/// A mount unlocks by the first kind its record asks for: a number of mounts that can be ridden,
	/// or items, which are taken. Tasks and servants are not kept here, so those mounts are refused.
	/// The first mount that can be ridden becomes the one ridden out. A refused unlock is not answered.
	/// </summary>
	private static void OnUnlock(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(tid);
		if (conf == null || FindMount(role, tid) != null)
		{
			return;
		}
		if (conf.unlock_req_mount_num > 0)
		{
			if (CallableCount(role) < conf.unlock_req_mount_num)
			{
				return;
			}
		}
		else if (conf.unlock_req_item[0].unlock_req_item_tid > 0 || conf.unlock_req_item[1].unlock_req_item_tid > 0)
		{
			for (int i = 0; i < conf.unlock_req_item.Length; i++)
			{
				if (role.CountItem((int)conf.unlock_req_item[i].unlock_req_item_tid) < conf.unlock_req_item[i].unlock_req_item_num)
				{
					return;
				}
			}
			for (int i = 0; i < conf.unlock_req_item.Length; i++)
			{
				if (conf.unlock_req_item[i].unlock_req_item_num > 0)
				{
					role.TakeItem((int)conf.unlock_req_item[i].unlock_req_item_tid, (int)conf.unlock_req_item[i].unlock_req_item_num);
				}
			}
			ServerItem.SendChanged(server, link);
		}
		else
		{
			return;
		}

		Mount mount = new Mount();
		mount.Id = tid;
		for (int i = 0; i < SLOTS; i++)
		{
			mount.Qualities[i] = (int)conf.mount_slot[i].quality;
		}
		role.Mounts.Add(mount);
		if (role.ActiveMount == 0 && IsCallable(role, tid))
		{
			role.ActiveMount = tid;
		}

		OctetsStreamLE os = Command(S2C_MOUNT_UNLOCK);
		os.marshal(role.ActiveMount);
		os.marshal(tid);
		os.marshal(mount.Level);
		MarshalStars(os, mount);
		os.marshal(mount.Bless);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// One upgrade takes the stage's money and stones and raises the lowest open star by the chance
	/// the star record gives for it (result 0); a failed try keeps what it took (result 1). Full
	/// stars, a host below the stage's level, or too little money or stones are refused with result
	/// 1 and nothing taken.
	/// </summary>
	private static void OnUpgrade(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		MOUNT_STAGE_CONFIG stage = mount != null ? Stage(tid, mount.Level) : null;
		if (mount == null || stage == null)
		{
			return;
		}
		int slot = -1;
		for (int i = 0; i < STARS; i++)
		{
			if (stage.attrs[i].is_open_attr > 0 && mount.Stars[i] < STAR_FULL && (slot < 0 || mount.Stars[i] < mount.Stars[slot]))
			{
				slot = i;
			}
		}
		byte result = 1;
		if (slot >= 0 && role.Level >= stage.break_next_req_level
			&& Pay(server, link, stage.up_star_need_money, stage.up_star_need_item_id, stage.up_star_need_item_num))
		{
			MOUNT_STAR_CONFIG star = Config<MOUNT_STAR_CONFIG>((int)stage.attrs[slot].star_config_id);
			float chance = star != null ? star.up_star_ratio[mount.Stars[slot]] : 1f;
			if (sRandom.NextDouble() < chance)
			{
				mount.Stars[slot]++;
				result = 0;
			}
		}
		OctetsStreamLE os = Command(S2C_MOUNT_UPGRADE);
		os.marshal(tid);
		os.marshal((byte)Math.Max(slot, 0));
		os.marshal(result);
		MarshalStars(os, mount);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A mount with full stars below its top stage, on a stage that can break, breaks through with
	/// the stage's money and stones: at once when its blessing is full, else by the stage's chance; a
	/// failed try adds blessing. A break through starts the next stage with no stars and no blessing.
	/// A refused one (stars not full, the host's level too low, too little money or stones) is
	/// answered as not broken, with nothing taken.
	/// </summary>
	private static void OnBreak(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		MOUNT_STAGE_CONFIG stage = mount != null ? Stage(tid, mount.Level) : null;
		if (mount == null || stage == null)
		{
			return;
		}
		byte result = 0;
		if (mount.Level < MaxStage(tid) && stage.can_break == 1 && StarsFull(mount, stage) && role.Level >= stage.break_next_req_level
			&& Pay(server, link, stage.break_next_need_money, (int)stage.break_next_need_item_id, stage.break_next_need_item_num))
		{
			if (mount.Bless >= stage.break_bless_top || sRandom.NextDouble() < stage.break_success_ratio)
			{
				mount.Level++;
				mount.Stars = new byte[STARS];
				mount.Bless = 0;
				result = 1;
			}
			else
			{
				mount.Bless = Math.Min(stage.break_bless_top, mount.Bless + sRandom.Next(stage.break_failed_get_bless_downlimit, stage.break_failed_get_bless_uplimit + 1));
			}
		}
		OctetsStreamLE os = Command(S2C_MOUNT_BREAK);
		os.marshal(tid);
		os.marshal(result);
		os.marshal(mount.Level);
		MarshalStars(os, mount);
		os.marshal(mount.Bless);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Rides a mount that can be ridden (its stage reached, or lent and not run out), gets off, or
	/// makes one the mount ridden out (switching the ridden one too). Riding sets the host's speed to
	/// the stage's, and the others in the instance see it. Any other mount is refused unanswered.
	/// </summary>
	private static void OnRide(GameServer server, ServerLink link, int tid, byte ride)
	{
		ServerRole role = link.Role;
		if (ride == 0)
		{
			if (role.RidingMount != 0)
			{
				SendRide(server, link, role.RidingMount, 0);
			}
			return;
		}
		if (!IsCallable(role, tid))
		{
			return;
		}
		if (ride == 2)
		{
			role.ActiveMount = tid;
			OctetsStreamLE os = Command(S2C_MOUNT_INFO);
			os.marshal(0);
			os.marshal(tid);
			os.marshal((byte)0);
			server.SendGameData(link, os);
			if (role.RidingMount == 0)
			{
				return;
			}
		}
		SendRide(server, link, tid, 1);
	}

	private static void SendRide(GameServer server, ServerLink link, int tid, byte type)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		role.RidingMount = type == 1 ? tid : 0;
		OctetsStreamLE os = Command(S2C_MOUNT_RIDE);
		os.marshal(role.Id);
		os.marshal(tid);
		os.marshal(mount != null ? mount.Level : (byte)1);
		os.marshal(type);
		os.marshal((byte)1);
		server.SendGameData(link, os);
		List<ServerLink> others = server.OthersInWorld(link);
		for (int i = 0; i < others.Count; i++)
		{
			server.SendGameData(others[i], os);
		}

		MOUNT_STAGE_CONFIG stage = Stage(tid, mount != null ? mount.Level : 1);
		OctetsStreamLE speed = Command(S2C_UPDATE_SELF_SPEED);
		speed.marshal(RUN_SPEED);
		speed.marshal(type == 1 && stage != null ? stage.speed : 0f);
		speed.marshal(0);
		server.SendGameData(link, speed);
	}

	/// <summary>
	/// A mount with a time limit that can't be ridden yet is lent for its record's days; one already
	/// lent is answered with its end unchanged.
	/// </summary>
	private static void OnTimeLimitActive(GameServer server, ServerLink link, int tid)
	{
		ServerRole role = link.Role;
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(tid);
		if (conf == null || conf.time_limit == 0 || IsCallable(role, tid))
		{
			return;
		}
		role.MountTimeLimits[tid] = Now() + (long)conf.time_limit * DAY;
		server.SendGameData(link, TimeLimits(role, new List<int>(new int[] { tid })));
	}

	private static OctetsStreamLE TimeLimits(ServerRole role, List<int> tids)
	{
		OctetsStreamLE os = Command(S2C_MOUNT_TIME_LIMIT_ACTIVE);
		os.marshal((short)tids.Count);
		for (int i = 0; i < tids.Count; i++)
		{
			long end = role.MountTimeLimits[tids[i]];
			os.marshal((uint)tids[i]);
			os.marshal(end > Now() ? end : 0L);
		}
		return os;
	}

	// takes the money and items when the role has them all
	private static bool Pay(GameServer server, ServerLink link, uint money, int item, int count)
	{
		ServerRole role = link.Role;
		if (role.Money < money || (item > 0 && role.CountItem(item) < count))
		{
			return false;
		}
		role.Money -= money;
		if (item > 0 && count > 0)
		{
			role.TakeItem(item, count);
		}
		ServerItem.SendChanged(server, link);
		return true;
	}

	public static Mount FindMount(ServerRole role, int tid)
	{
		for (int i = 0; i < role.Mounts.Count; i++)
		{
			if (role.Mounts[i].Id == tid)
			{
				return role.Mounts[i];
			}
		}
		return null;
	}

	// unlocked at its record's unlock stage, or lent and not run out (UEHostMount.CanCurMountBeCalled)
	private static bool IsCallable(ServerRole role, int tid)
	{
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(tid);
		Mount mount = FindMount(role, tid);
		long end;
		return conf != null && (mount != null && mount.Level >= conf.unlock_stage
			|| role.MountTimeLimits.TryGetValue(tid, out end) && end > Now());
	}

	private static int CallableCount(ServerRole role)
	{
		int count = 0;
		for (int i = 0; i < role.Mounts.Count; i++)
		{
			MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(role.Mounts[i].Id);
			if (conf != null && role.Mounts[i].Level >= conf.unlock_stage)
			{
				count++;
			}
		}
		return count;
	}

	// the stage record of a mount's stage (1-based), as UEHostMount.GetMountStageConfigByLevel
	private static MOUNT_STAGE_CONFIG Stage(int tid, int level)
	{
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(tid);
		if (conf == null || level < 1 || level > conf.stage_mount_ids.Length)
		{
			return null;
		}
		return Config<MOUNT_STAGE_CONFIG>((int)conf.stage_mount_ids[level - 1]);
	}

	// the stages before the first empty stage id (UEHostMount.GetMountMaxStage)
	private static int MaxStage(int tid)
	{
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(tid);
		int stages = 0;
		while (conf != null && stages < conf.stage_mount_ids.Length && conf.stage_mount_ids[stages] != 0)
		{
			stages++;
		}
		return stages;
	}

	private static bool StarsFull(Mount mount, MOUNT_STAGE_CONFIG stage)
	{
		for (int i = 0; i < STARS; i++)
		{
			if (stage.attrs[i].is_open_attr > 0 && mount.Stars[i] < STAR_FULL)
			{
				return false;
			}
		}
		return true;
	}

	// a config record of the client's records.txt, read through its DataMan
	private static T Config<T>(int id) where T : class
	{
		lock (sRandom)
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

	private static void MarshalStars(OctetsStreamLE os, Mount mount)
	{
		for (int i = 0; i < STARS; i++)
		{
			os.marshal(mount.Stars[i]);
		}
	}

	private static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}
}
