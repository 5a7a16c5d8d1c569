// Stand-in for the game server: the mounts' game commands (unlock, stars, stages, lent mounts,
// riding, mount equipment and its slots, shared rides), answered from the role's stored mounts, its
// bag and the MOUNT_* records the client reads.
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
	public const ushort C2S_MOUNT_EQUIP = 140;				// [i32 tid][u8 pack][i16 index][i32 slot]
	public const ushort C2S_MOUNT_UNLOAD_EQUIP = 141;		// [i32 tid][i32 slot]
	public const ushort C2S_MOUNT_EQUIP_EMPOWER = 142;		// [u8 pack][i32 num][u16 index x num]
	public const ushort C2S_MOUNT_EQUIP_UPGRADE = 143;		// [i32 tid][i32 slot]
	public const ushort C2S_MOUNT_EQUIP_SLOT_CULTIVATE = 188;	// [i32 tid][i32 slot]
	public const ushort C2S_BIND_RIDE_INVITE = 148;			// [i64 who]
	public const ushort C2S_BIND_RIDE_INVITE_REPLY = 149;	// [i64 who][i32 param: 0 yes]
	public const ushort C2S_BIND_RIDE_APPLY = 151;			// [i64 who]
	public const ushort C2S_BIND_RIDE_APPLY_REPLY = 152;	// [i64 who][i32 param: 0 yes]
	public const ushort C2S_BIND_RIDE_CANCEL = 153;

	// server to client (gss2c; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_MOUNT_INFO = 225;				// [i32 tid][i32 switch_tid][u8 readnext]([i16 num](Mount) x num)
	public const ushort S2C_MOUNT_UPGRADE = 226;			// [i32 tid][u8 slot][u8 result: 0 a star rose][u8 x8 stars]
	public const ushort S2C_MOUNT_BREAK = 227;				// [i32 tid][u8 result: 0 broken through][u8 level][u8 x8 stars][i32 bless]
	public const ushort S2C_MOUNT_RIDE = 228;				// [i64 role][i32 tid][u8 level][u8 type: 0 off, 1 on][u8 active]
	public const ushort S2C_MOUNT_TIME_LIMIT_ACTIVE = 244;	// [i16 num]([u32 tid][i64 end]) x num
	public const ushort S2C_MOUNT_UNLOCK = 258;				// [i32 switch_tid][i32 tid][u8 level][u8 x8 stars][i32 bless]
	public const ushort S2C_MOUNT_EQUIP = 263;				// [i32 tid][i32 slot][i32 equip][i16 index]
	public const ushort S2C_MOUNT_UNLOAD_EQUIP = 264;		// [i32 tid][i32 slot]
	public const ushort S2C_MOUNT_EQUIP_INFO = 265;			// [u32 power][i16 num]([i32 tid][i32 slots]([i32 equip][i32 cultivate][i32 quality]) x slots) x num
	public const ushort S2C_MOUNT_EQUIP_EMPOWER = 268;		// [u32 power]
	public const ushort S2C_MOUNT_EQUIP_UPGRADE = 269;		// [i32 tid][i32 slot][i32 equip][u32 power]
	public const ushort S2C_MOUNT_EQUIP_SLOT_CULTIVATE = 378;	// [i32 quality][i32 cultivate][i32 tid][i32 slot]
	public const ushort S2C_MOUNT_RIDE_INVITE = 275;		// [i64 who]
	public const ushort S2C_MOUNT_RIDE_INVITE_REPLY = 276;	// [i64 who][i32 param]
	public const ushort S2C_MOUNT_RIDE_JOIN = 277;			// [i64 leader][i64 member][u8 seat]
	public const ushort S2C_MOUNT_RIDE_APPLY = 278;			// [i64 who]
	public const ushort S2C_MOUNT_RIDE_APPLY_REPLY = 279;	// [i64 who][i32 param]
	public const ushort S2C_MOUNT_RIDE_CANCEL = 281;		// [i64 leader: 0 the leader left][i64 member][u8 seat]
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
			case C2S_MOUNT_EQUIP:
				tid = data.unmarshal_int();
				byte pack = data.unmarshal_byte();
				short index = data.unmarshal_short();
				OnEquip(server, link, tid, pack, index, data.unmarshal_int());
				return true;
			case C2S_MOUNT_UNLOAD_EQUIP:
				tid = data.unmarshal_int();
				OnUnloadEquip(server, link, tid, data.unmarshal_int());
				return true;
			case C2S_MOUNT_EQUIP_EMPOWER:
				pack = data.unmarshal_byte();
				ushort[] indexes = new ushort[data.unmarshal_int()];
				for (int i = 0; i < indexes.Length; i++)
				{
					indexes[i] = data.unmarshal_ushort();
				}
				OnEmpower(server, link, pack, indexes);
				return true;
			case C2S_MOUNT_EQUIP_UPGRADE:
				tid = data.unmarshal_int();
				OnEquipUpgrade(server, link, tid, data.unmarshal_int());
				return true;
			case C2S_MOUNT_EQUIP_SLOT_CULTIVATE:
				tid = data.unmarshal_int();
				OnSlotCultivate(server, link, tid, data.unmarshal_int());
				return true;
			case C2S_BIND_RIDE_INVITE:
				OnBindRideAsk(server, link, link, server.FindInWorld(link.Role.InstanceId, data.unmarshal_long()), S2C_MOUNT_RIDE_INVITE);
				return true;
			case C2S_BIND_RIDE_APPLY:
				OnBindRideAsk(server, link, server.FindInWorld(link.Role.InstanceId, data.unmarshal_long()), link, S2C_MOUNT_RIDE_APPLY);
				return true;
			case C2S_BIND_RIDE_INVITE_REPLY:
				long who = data.unmarshal_long();
				ServerLink leader = server.FindInWorld(link.Role.InstanceId, who);
				OnBindRideAnswer(server, link, leader, leader, link, data.unmarshal_int(), S2C_MOUNT_RIDE_INVITE_REPLY);
				return true;
			case C2S_BIND_RIDE_APPLY_REPLY:
				who = data.unmarshal_long();
				OnBindRideAnswer(server, link, server.FindInWorld(link.Role.InstanceId, who), link, server.FindInWorld(link.Role.InstanceId, who), data.unmarshal_int(), S2C_MOUNT_RIDE_APPLY_REPLY);
				return true;
			case C2S_BIND_RIDE_CANCEL:
				OnBindRideCancel(server, link);
				return true;
		}
		return false;
	}

	/// <summary>
	/// On entering: the role's mounts and the one ridden out, their equipment, and the lent mounts.
	/// The role enters on foot, sharing no ride.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		role.RidingMount = 0;
		role.BindRideLeader = 0;
		role.BindRideAsks.Clear();
		OctetsStreamLE info = ServerGameData.Command(S2C_MOUNT_INFO);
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

		OctetsStreamLE equips = ServerGameData.Command(S2C_MOUNT_EQUIP_INFO);
		equips.marshal(role.MountEquipPower);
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

		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_UNLOCK);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_UPGRADE);
		os.marshal(tid);
		os.marshal((byte)Math.Max(slot, 0));
		os.marshal(result);
		MarshalStars(os, mount);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A mount with full stars below its top stage, on a stage that can break, breaks through with
	/// the stage's money and stones: at once when its blessing is full, else by the stage's chance; a
	/// failed try adds blessing (result 1). A break through (result 0) starts the next stage with no
	/// stars and no blessing. A refused one (stars not full, the host's level too low, too little
	/// money or stones) is answered as not broken, with nothing taken.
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
		byte result = 1;
		if (mount.Level < MaxStage(tid) && stage.can_break == 1 && StarsFull(mount, stage) && role.Level >= stage.break_next_req_level
			&& Pay(server, link, stage.break_next_need_money, (int)stage.break_next_need_item_id, stage.break_next_need_item_num))
		{
			if (mount.Bless >= stage.break_bless_top || sRandom.NextDouble() < stage.break_success_ratio)
			{
				mount.Level++;
				mount.Stars = new byte[STARS];
				mount.Bless = 0;
				result = 0;
			}
			else
			{
				mount.Bless = Math.Min(stage.break_bless_top, mount.Bless + sRandom.Next(stage.break_failed_get_bless_downlimit, stage.break_failed_get_bless_uplimit + 1));
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_BREAK);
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
			OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_INFO);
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
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_RIDE);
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
		OctetsStreamLE speed = ServerGameData.Command(S2C_UPDATE_SELF_SPEED);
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

	/// <summary>
	/// Puts a mount equipment of the bag in a slot of an unlocked mount that reached the equipment's
	/// stage, when the slot's quality is not below the equipment's, for the equipment's money; one
	/// already in the slot goes back to the bag. A refused one is not answered.
	/// </summary>
	private static void OnEquip(GameServer server, ServerLink link, int tid, byte pack, short index, int slot)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		ServerIvtrItem item = pack < role.Packs.Length && role.Packs[pack] != null && index >= 0 && index < role.Packs[pack].Length ? role.Packs[pack][index] : null;
		MOUNT_EQUIP_ESSENCE equip = item != null ? ServerItem.Essence(item.Tid) as MOUNT_EQUIP_ESSENCE : null;
		if (mount == null || equip == null || slot < 0 || slot >= SLOTS || mount.Level < equip.limit_level
			|| mount.Qualities[slot] < equip.item_prop.item_quality || role.Money < equip.load_money)
		{
			return;
		}
		if (mount.Equips[slot] > 0 && !role.AddItem(mount.Equips[slot], 1))
		{
			return;
		}
		role.Money -= equip.load_money;
		role.TakeItem((int)item.Tid, 1);
		mount.Equips[slot] = (int)item.Tid;
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_EQUIP);
		os.marshal(tid);
		os.marshal(slot);
		os.marshal(mount.Equips[slot]);
		os.marshal(index);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Takes a slot's equipment back to the bag for its money; refused unanswered when the slot is
	/// empty, the money short or the bag full.
	/// </summary>
	private static void OnUnloadEquip(GameServer server, ServerLink link, int tid, int slot)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		MOUNT_EQUIP_ESSENCE equip = mount != null && slot >= 0 && slot < SLOTS ? ServerItem.Essence((uint)mount.Equips[slot]) as MOUNT_EQUIP_ESSENCE : null;
		if (equip == null || role.Money < equip.unload_money || !role.AddItem(mount.Equips[slot], 1))
		{
			return;
		}
		role.Money -= equip.unload_money;
		mount.Equips[slot] = 0;
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_UNLOAD_EQUIP);
		os.marshal(tid);
		os.marshal(slot);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Uses up the mount equipment in those bag slots: each adds the power its levels took (the
	/// need_exp of its upgrade record up to its level) to the role's equipment power. Slots that hold
	/// no mount equipment add nothing.
	/// </summary>
	private static void OnEmpower(GameServer server, ServerLink link, byte pack, ushort[] indexes)
	{
		ServerRole role = link.Role;
		for (int i = 0; i < indexes.Length; i++)
		{
			ServerIvtrItem item = pack < role.Packs.Length && role.Packs[pack] != null && indexes[i] < role.Packs[pack].Length ? role.Packs[pack][indexes[i]] : null;
			MOUNT_EQUIP_ESSENCE equip = item != null ? ServerItem.Essence(item.Tid) as MOUNT_EQUIP_ESSENCE : null;
			MOUNT_EQUIP_UPGRADE_CONFIG conf = equip != null ? Config<MOUNT_EQUIP_UPGRADE_CONFIG>(equip.upgrade_id) : null;
			if (conf == null)
			{
				continue;
			}
			uint power = 0;
			for (int j = 0; j <= equip.level && j < conf.need_exp.Length; j++)
			{
				power += (uint)conf.need_exp[j];
			}
			role.MountEquipPower += power * (uint)item.Count;
			role.TakeItem((int)item.Tid, item.Count);
		}
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_EQUIP_EMPOWER);
		os.marshal(role.MountEquipPower);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Raises a slot's equipment to its next level for the power its level needs; refused unanswered
	/// at its top level or with too little power.
	/// </summary>
	private static void OnEquipUpgrade(GameServer server, ServerLink link, int tid, int slot)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		MOUNT_EQUIP_ESSENCE equip = mount != null && slot >= 0 && slot < SLOTS ? ServerItem.Essence((uint)mount.Equips[slot]) as MOUNT_EQUIP_ESSENCE : null;
		MOUNT_EQUIP_UPGRADE_CONFIG conf = equip != null ? Config<MOUNT_EQUIP_UPGRADE_CONFIG>(equip.upgrade_id) : null;
		if (conf == null || equip.next_level_tid <= 0 || equip.level >= equip.max_level || equip.level < 0 || equip.level >= conf.need_exp.Length
			|| role.MountEquipPower < conf.need_exp[equip.level])
		{
			return;
		}
		role.MountEquipPower -= (uint)conf.need_exp[equip.level];
		mount.Equips[slot] = equip.next_level_tid;
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_EQUIP_UPGRADE);
		os.marshal(tid);
		os.marshal(slot);
		os.marshal(mount.Equips[slot]);
		os.marshal(role.MountEquipPower);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// Cultivates a slot one step of its record (MOUNT_CONFIG.mount_slot's upgrade_cfg_id): the
	/// step's two items are taken, and the slot's quality becomes the step's level if higher.
	/// Refused unanswered past the last step or with too few items.
	/// </summary>
	private static void OnSlotCultivate(GameServer server, ServerLink link, int tid, int slot)
	{
		ServerRole role = link.Role;
		Mount mount = FindMount(role, tid);
		MOUNT_CONFIG mountConf = Config<MOUNT_CONFIG>(tid);
		MOUNT_EQUIP_SLOT_UPGRADE_CONFIG conf = mount != null && slot >= 0 && slot < SLOTS ? Config<MOUNT_EQUIP_SLOT_UPGRADE_CONFIG>(mountConf.mount_slot[slot].upgrade_cfg_id) : null;
		int step = conf != null ? mount.Cultivates[slot] : -1;
		if (step < 0 || step >= conf.cultivate_size || step >= conf.info.Length
			|| role.CountItem(conf.info[step].id) < conf.info[step].num || role.CountItem(conf.info[step].id2) < conf.info[step].num2)
		{
			return;
		}
		role.TakeItem(conf.info[step].id, conf.info[step].num);
		role.TakeItem(conf.info[step].id2, conf.info[step].num2);
		ServerItem.SendChanged(server, link);
		mount.Cultivates[slot]++;
		mount.Qualities[slot] = Math.Max(mount.Qualities[slot], conf.info[step].level);
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_EQUIP_SLOT_CULTIVATE);
		os.marshal(mount.Qualities[slot]);
		os.marshal(mount.Cultivates[slot]);
		os.marshal(tid);
		os.marshal(slot);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// An invite (the leader asks) or an application (the member asks) to share the leader's ride:
	/// passed to the one who answers, when the leader rides a mount of more than one seat with a
	/// seat free and the member is on foot. Any other is refused unanswered.
	/// </summary>
	private static void OnBindRideAsk(GameServer server, ServerLink asker, ServerLink leader, ServerLink member, ushort id)
	{
		if (leader == null || member == null || leader == member || FreeSeat(server, leader) < 0
			|| member.Role.RidingMount != 0 || member.Role.BindRideLeader != 0)
		{
			return;
		}
		ServerLink answerer = asker == leader ? member : leader;
		answerer.Role.BindRideAsks.Add(asker.Role.Id);
		OctetsStreamLE os = ServerGameData.Command(id);
		os.marshal(asker.Role.Id);
		server.SendGameData(answerer, os);
	}

	/// <summary>
	/// The answer to an invite or application that waits: the asker is told, and a yes seats the
	/// member behind the leader while a seat is still free; all in the instance see it.
	/// </summary>
	private static void OnBindRideAnswer(GameServer server, ServerLink answerer, ServerLink asker, ServerLink leader, ServerLink member, int param, ushort id)
	{
		if (asker == null || !answerer.Role.BindRideAsks.Remove(asker.Role.Id))
		{
			return;
		}
		OctetsStreamLE os = ServerGameData.Command(id);
		os.marshal(answerer.Role.Id);
		os.marshal(param);
		server.SendGameData(asker, os);
		int seat = FreeSeat(server, leader);
		if (param != 0 || seat < 0 || member.Role.RidingMount != 0 || member.Role.BindRideLeader != 0)
		{
			return;
		}
		member.Role.BindRideLeader = leader.Role.Id;
		member.Role.BindRideSeat = (byte)seat;
		SendBindRide(server, member, S2C_MOUNT_RIDE_JOIN, leader.Role.Id, member.Role.Id, (byte)seat);
	}

	/// <summary>
	/// A member leaves its seat; a leader ends the shared ride, and all its members leave.
	/// </summary>
	private static void OnBindRideCancel(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.BindRideLeader != 0)
		{
			SendBindRide(server, link, S2C_MOUNT_RIDE_CANCEL, role.BindRideLeader, role.Id, role.BindRideSeat);
			role.BindRideLeader = 0;
			return;
		}
		List<ServerLink> members = Members(server, link);
		for (int i = 0; i < members.Count; i++)
		{
			members[i].Role.BindRideLeader = 0;
		}
		if (members.Count > 0)
		{
			SendBindRide(server, link, S2C_MOUNT_RIDE_CANCEL, 0, role.Id, 0);
		}
	}

	private static void SendBindRide(GameServer server, ServerLink link, ushort id, long leader, long member, byte seat)
	{
		OctetsStreamLE os = ServerGameData.Command(id);
		os.marshal(leader);
		os.marshal(member);
		os.marshal(seat);
		server.SendGameData(link, os);
		List<ServerLink> others = server.OthersInWorld(link);
		for (int i = 0; i < others.Count; i++)
		{
			server.SendGameData(others[i], os);
		}
	}

	// the first seat behind the leader's that no member holds on the mount it rides; -1 when none
	private static int FreeSeat(GameServer server, ServerLink leader)
	{
		MOUNT_CONFIG conf = Config<MOUNT_CONFIG>(leader.Role.RidingMount);
		if (conf == null || leader.Role.BindRideLeader != 0)
		{
			return -1;
		}
		List<ServerLink> members = Members(server, leader);
		for (int seat = 1; seat < conf.link_limit; seat++)
		{
			bool taken = false;
			for (int i = 0; i < members.Count; i++)
			{
				taken |= members[i].Role.BindRideSeat == seat;
			}
			if (!taken)
			{
				return seat;
			}
		}
		return -1;
	}

	// the roles seated on the leader's mount
	private static List<ServerLink> Members(GameServer server, ServerLink leader)
	{
		List<ServerLink> members = server.OthersInWorld(leader);
		members.RemoveAll(delegate(ServerLink other) { return other.Role.BindRideLeader != leader.Role.Id; });
		return members;
	}

	private static OctetsStreamLE TimeLimits(ServerRole role, List<int> tids)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_MOUNT_TIME_LIMIT_ACTIVE);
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
	public static MOUNT_STAGE_CONFIG Stage(int tid, int level)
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
		return ServerItem.Record((uint)id, ID_SPACE.ID_SPACE_CONFIG) as T;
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

}
