// Stand-in for the game server: the HUD and the character (PK mode and value, rename, fatigue, observing, carrying,
// experience and level-ups, death and revive), answered from the role's state and the records the client reads
// (src/Resources/Data/records.txt through the client's DataMan).
using GNET;
using GNET.Common;

public class ServerHud
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_CLEAR_FATIGUE = 59;
	public const ushort C2S_SET_PVP_MODEL = 111;			// [i8 pvpMask]
	public const ushort C2S_RESET_PK_VALUE = 128;
	public const ushort C2S_PLAYER_EQUIP_DETAIL = 206;		// [i64 id]
	public const ushort C2S_BIND_PLAYER_INVITE = 210;		// [i64 who]
	public const ushort C2S_BIND_PLAYER_CANCEL = 211;
	public const ushort C2S_RESSURECT = 214;				// [i32 type: 1 free, 0 paid]
	public const ushort C2S_BIND_PLAYER_INVITE_REPLY = 217;	// [i64 inviter][i32 param: 0 agree, 1 refuse]

	// server to client (gss2c, Cmd; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_RECEIVE_EXP = 31;				// [i32 exp][u8 expType][u8 reason][i32 param]([f32 x][f32 z] for a kill)
	public const ushort S2C_PK_LEVEL_NOTIFY = 131;			// [i64 roleId][u8 pkLevel]
	public const ushort S2C_PK_VALUE_NOTIFY = 132;			// [i64 roleId][i32 pkValue]
	public const ushort S2C_HOST_RESURRECT_INFO = 149;		// [i32 dead_count][i32 resurrect_delay][i32 instance_reborn_times]
	public const ushort S2C_VITAL_INFO = 222;				// [i32 vital][i16 times_today][i32 delta][u8 reason]
	public const ushort S2C_PLAYER_BIND_INVITE = 232;		// [i64 inviter]
	public const ushort S2C_PLAYER_BIND_INVITE_RE = 233;	// [i64 invitee][i32 param]
	public const ushort S2C_PLAYER_BIND_START = 234;		// [i64 mover][i64 follower]
	public const ushort S2C_PLAYER_BIND_STOP = 235;		// [i64 who]
	public const ushort S2C_SET_FORCE_ATTACK_RE = 236;		// [i8 froce_attack]
	public const ushort S2C_NOTIFY_HOST_DIED = 342;		// [i64 idKiller][bool autoRevive]
	public const ushort S2C_FATIGUE_INFO = 367;			// [i32 fatigue][i32 clear_times]
	public const ushort S2C_OBJECT_IS_INVALID = 374;		// [i64 target]
	public const ushort S2C_PLAYER_REVIVE = 401;			// [i64 idPlayer][i32 sReviveType][f32 x][f32 y][f32 z]
	public const ushort S2C_PLAYER_LEVEL_UP = 402;			// [i64 idPlayer][i32 LV]
	public const ushort S2C_PLAYER_RENAME = 414;			// [i64 playerID][string newName]
	public const ushort S2C_PLAYER_EXT_PROP = 418;			// [i64 roleid](UEGSS2COwnExtProp's fields)
	public const ushort S2C_PLAYER_INFO_FOR_OBSERVE = 419;	// [i64 roleid](UEGSS2CPlayerInfo.Info)
	public const ushort S2C_SET_EXP = 459;					// [i32 exp][i64 storeExp]
	public const ushort S2C_SELF_POWER = 416;				// UEGSS2CPlayerFightValue: [i32 x 9] the fight power by part

	// the records the client reads by fixed id (UEDataUtil, DlgRevive)
	private const uint SPECIAL_ID_CONFIG_ID = 57;
	private const uint VIP_CONFIG_ID = 1478;
	private const uint FATIGUE_CONFIG_ID = 5402;
	private const uint RESURRECT_TIME_CONFIG_ID = 2583;
	private const int RESURRECT_STEPS = 10;					// RESURRECT_TIME_CONFIG.ResurrectList
	public const int REVIVE_FREE = 1;
	private const byte EXP_TYPE_CURRENT = 0;				// UEGSS2CReceiveExp.ExpType

	// the level from which the PK mode may change (DlgHostInfo checks it too)
	public const int PVP_MODEL_LEVEL = 30;
	// the level from which a player may carry or be carried (DlgTargetMenu checks it too)
	public const int BIND_LEVEL = 28;


	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_SET_PVP_MODEL:
				OnSetPvpModel(server, link, data.unmarshal_sbyte());
				return true;
			case C2S_RESET_PK_VALUE:
				OnResetPkValue(server, link);
				return true;
			case C2S_CLEAR_FATIGUE:
				OnClearFatigue(server, link);
				return true;
			case C2S_BIND_PLAYER_INVITE:
				OnBindInvite(server, link, data.unmarshal_long());
				return true;
			case C2S_RESSURECT:
				OnRessurect(server, link, data.unmarshal_int());
				return true;
			case C2S_BIND_PLAYER_INVITE_REPLY:
				OnBindInviteReply(server, link, data.unmarshal_long(), data.unmarshal_int());
				return true;
			case C2S_BIND_PLAYER_CANCEL:
				OnBindCancel(server, link);
				return true;
			case C2S_PLAYER_EQUIP_DETAIL:
				OnPlayerEquipDetail(server, link, data.unmarshal_long());
				return true;
		}
		return false;
	}

	// the delivery protocols of the part in the game; true when one was taken
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		PlayerRename rename = protocol as PlayerRename;
		if (rename == null)
		{
			return false;
		}
		OnPlayerRename(server, link, rename.newname.getString("UNICODE").Trim());
		return true;
	}

	// a new role's level, PK value, vitality and fatigue from the settings
	public static void NewRole(ServerRole role, GameServerSettings settings)
	{
		role.Level = settings.Level;
		role.PkValue = settings.PkValue;
		role.Vital = settings.Vital;
		role.Fatigue = settings.Fatigue;
	}

	// the host's PK mode, value and level, its vitality and its fatigue
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		server.SendGameData(link, ForceAttack(role));
		OctetsStreamLE level = ServerGameData.Command(S2C_PK_LEVEL_NOTIFY);
		level.marshal(role.Id);
		level.marshal(role.PkLevel);
		server.SendGameData(link, level);
		server.SendGameData(link, PkValue(role));
		server.SendGameData(link, VitalInfo(role, 0, 0));
		server.SendGameData(link, FatigueInfo(role));
		SendProps(server, link, 0);
	}

	/// <summary>
	/// The role's stats and fight power (OWN_EXT_PROP and SELF_POWER): its profession's
	/// CHARACTER_CLASS_CONFIG level props, from the entry DlgLevelUnlock picks for its level, the
	/// entry's values and its gains for each level above the entry's, plus its worn equipment's.
	/// The HP is the world's (ServerWorld keeps the role's HP for its combat). diffTip 1 shows the
	/// gains (DlgTipProp).
	/// </summary>
	public static void SendProps(GameServer server, ServerLink link, int diffTip)
	{
		ServerRole role = link.Role;
		int[] props = Props(role);
		server.SendGameData(link, ServerGameData.OwnExtProp(diffTip, role.MaxHp, props[1], props[0], props[2]));
		OctetsStreamLE power = ServerGameData.Command(S2C_SELF_POWER);
		power.marshal(props[4]);
		power.marshal(0);				// servant_power
		power.marshal(0);				// gem_power
		power.marshal(0);				// skill_power_for_helper
		power.marshal(0);				// wing_power
		power.marshal(0);				// mount_power
		power.marshal(props[3]);
		power.marshal(0);				// skill_power
		power.marshal(0);				// horcrux_power
		role.FightPower = props[4] + props[3];
		server.SendGameData(link, power);
	}

	// the role's attack (low, high), defence, own power and equipment's power, as SendProps tells them
	private static int[] Props(ServerRole role)
	{
		SPECIAL_ID_CONFIG special = Config<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_ID);
		CHARACTER_CLASS_CONFIG conf = role.Prof < special.character_class_conf_id.Length ? Config<CHARACTER_CLASS_CONFIG>(special.character_class_conf_id[role.Prof]) : null;
		CHARACTER_CLASS_CONFIG.PROF_LVL_PROP prop = null;
		for (int i = 1; conf != null && prop == null && i < conf.lvl_prop_data.Length; i++)
		{
			if (role.Level <= conf.lvl_prop_data[i].level_required)
			{
				prop = conf.lvl_prop_data[i - 1];
			}
		}
		int dmgLow = 0, dmgHigh = 0, def = 0, selfPower = 0, equipPower = 0;
		if (prop != null)
		{
			int levels = role.Level - prop.level_required;
			dmgLow = (int)(prop.min_att + prop.lvlup_min_att * levels);
			dmgHigh = (int)(prop.max_att + prop.lvlup_max_att * levels);
			def = (int)(prop.defence + prop.lvlup_defence * levels);
			selfPower = prop.initial_combat + prop.lvlup_combat * levels;
		}
		ServerIvtrItem[] worn = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT];
		for (int i = 0; worn != null && i < worn.Length; i++)
		{
			EQUIPMENT_ESSENCE essence = worn[i] != null ? ServerItem.Essence(worn[i].Tid) as EQUIPMENT_ESSENCE : null;
			if (essence != null)
			{
				dmgLow += essence.min_dmg;
				dmgHigh += essence.max_dmg;
				def += essence.defence;
				equipPower += essence.fight_power;
			}
		}
		return new int[] { dmgLow, dmgHigh, def, selfPower, equipPower };
	}

	// a record the client reads (ServerItem.Record loads them once)
	public static T Config<T>(uint id) where T : DATA_BASE
	{
		return ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG) as T;
	}

	/// <summary>
	/// From PVP_MODEL_LEVEL the mode is taken; below it the role keeps its mode. Either way the
	/// reply carries the role's mode.
	/// </summary>
	private static void OnSetPvpModel(GameServer server, ServerLink link, sbyte mask)
	{
		ServerRole role = link.Role;
		if (role.Level >= PVP_MODEL_LEVEL && (mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE || mask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA))
		{
			role.PkMask = mask;
		}
		server.SendGameData(link, ForceAttack(role));
	}

	/// <summary>
	/// Experience the role gains (a kill, a task, an award: the world's and the other parts' handlers
	/// call this): the role rises a level each time it has the PLAYER_LEVELEXP_CONFIG need of its
	/// level, the others in the instance see the level-ups, and the client gets the gain, the
	/// level-ups and the experience left. A kill's gain (UEGSS2CReceiveExp.ReasonType.KILL_MONSTER)
	/// also carries where the monster fell, and counts for the tasks (ServerProg.OnKill).
	/// </summary>
	public static void GiveExp(GameServer server, ServerLink link, int exp, byte reason, int param, float x, float z)
	{
		ServerRole role = link.Role;
		OctetsStreamLE receive = ServerGameData.Command(S2C_RECEIVE_EXP);
		receive.marshal(exp);
		receive.marshal(EXP_TYPE_CURRENT);
		receive.marshal(reason);
		receive.marshal(param);
		if (reason == UEGSS2CReceiveExp.ReasonType.KILL_MONSTER)
		{
			receive.marshal(x);
			receive.marshal(z);
		}
		server.SendGameData(link, receive);
		if (reason == UEGSS2CReceiveExp.ReasonType.KILL_MONSTER && link.Role.Tasks != null)
		{
			ServerProg.OnKill(server, link, (uint)param);		// the monster's tid
		}

		role.Exp += exp;
		PLAYER_LEVELEXP_CONFIG levels = Config<PLAYER_LEVELEXP_CONFIG>(Config<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_ID).player_levelexp_conf_id);
		int level = role.Level;
		while (role.Level + 1 < levels.player_levels.Length && levels.player_levels[role.Level].need_exp > 0 && role.Exp >= levels.player_levels[role.Level].need_exp)
		{
			role.Exp -= (int)levels.player_levels[role.Level].need_exp;
			role.Level++;
			OctetsStreamLE up = ServerGameData.Command(S2C_PLAYER_LEVEL_UP);
			up.marshal(role.Id);
			up.marshal(role.Level);
			SendInWorld(server, link, up);
		}

		OctetsStreamLE set = ServerGameData.Command(S2C_SET_EXP);
		set.marshal(role.Exp);
		set.marshal(0L);				// storeExp: none is stored here
		server.SendGameData(link, set);
		if (role.Level != level)
		{
			SendProps(server, link, 1);
			ServerWelfare.SendChargeAwardInfo(server, link);
			ServerTeam.MemberChanged(server, link, false);
		}
	}

	/// <summary>
	/// An NPC starts a talk with the role (the world's NPCs and the task part call this): its
	/// local-channel line "$dialog&lt;talk id&gt;" opens the client's full-screen dialogue on the
	/// TALK_PROC steps of that id.
	/// </summary>
	public static void NpcTalk(GameServer server, ServerLink link, long npcId, uint talkId)
	{
		ChatMessage chat = new ChatMessage();
		chat.channel = (byte)UENetDef.ChatChannel.LOCAL;
		chat.src_roleid = npcId;
		chat.msg = Octets.wrap("$dialog" + talkId, "UNICODE");
		server.Send(link.Session, chat);
	}

	/// <summary>
	/// The role dies (the world's combat calls this): it is told who killed it, how many times it
	/// has died and how long the free revive waits (RESURRECT_TIME_CONFIG by the death count).
	/// </summary>
	public static void Kill(GameServer server, ServerLink link, long killer)
	{
		ServerRole role = link.Role;
		role.Dead = true;
		role.DeadTime = GameServer.Now();
		if (role.DeadCount < RESURRECT_STEPS)
		{
			role.DeadCount++;
		}
		ServerMap.AddEnemy(server, link, killer);
		ServerLeague.OnKill(server, link, killer);
		OctetsStreamLE died = ServerGameData.Command(S2C_NOTIFY_HOST_DIED);
		died.marshal(killer);
		died.marshal(false);			// autoRevive
		server.SendGameData(link, died);
		OctetsStreamLE info = ServerGameData.Command(S2C_HOST_RESURRECT_INFO);
		info.marshal(role.DeadCount);
		info.marshal(ResurrectStep(role).resurrect_wait_time);
		info.marshal(0);				// instance_reborn_times
		server.SendGameData(link, info);
	}

	private static RESURRECT_TIME_CONFIG.ResurrectData ResurrectStep(ServerRole role)
	{
		return Config<RESURRECT_TIME_CONFIG>(RESURRECT_TIME_CONFIG_ID).ResurrectList[role.DeadCount - 1];
	}

	/// <summary>
	/// A dead role revives where it fell: free once the wait of its death count has passed, or
	/// paid at once with the step's items when the bag holds them, else its price in bound cash,
	/// else in cash; with the share of its HP that the free revive or the step restores (what
	/// DlgRevive shows). All in the instance see it; a refused one leaves the role dead.
	/// </summary>
	private static void OnRessurect(GameServer server, ServerLink link, int type)
	{
		ServerRole role = link.Role;
		if (!role.Dead)
		{
			return;
		}
		RESURRECT_TIME_CONFIG.ResurrectData step = ResurrectStep(role);
		if (type == REVIVE_FREE)
		{
			if (GameServer.Now() - role.DeadTime < step.resurrect_wait_time)
			{
				return;
			}
		}
		else if (!role.TakeItem((int)step.resurrect_item_tid, (int)step.resurrect_item_num))
		{
			if (role.BindCash >= step.resurrect_cash_price)
			{
				role.BindCash -= step.resurrect_cash_price;
			}
			else if (role.Cash >= step.resurrect_cash_price)
			{
				role.Cash -= step.resurrect_cash_price;
			}
			else
			{
				return;
			}
		}
		ServerItem.SendChanged(server, link);
		Revive(server, link, type, type == REVIVE_FREE ? Config<RESURRECT_TIME_CONFIG>(RESURRECT_TIME_CONFIG_ID).resurrect_free_hp_recover : step.resurrect_hp_recover);
	}

	// the dead role stands again where it fell, at that share of its HP (a revive, or a PvP round left dead); all in the instance see it
	public static void Revive(GameServer server, ServerLink link, int type, float share)
	{
		ServerRole role = link.Role;
		role.Dead = false;
		ServerWorld.Revived(server, link, share);
		OctetsStreamLE revive = ServerGameData.Command(S2C_PLAYER_REVIVE);
		revive.marshal(role.Id);
		revive.marshal(type);
		revive.marshal(role.PosX);
		revive.marshal(role.PosY);
		revive.marshal(role.PosZ);
		SendInWorld(server, link, revive);
	}

	/// <summary>
	/// The PK value is cleared for SPECIAL_ID_CONFIG's cash a point; without the cash, or with no
	/// value, the role keeps its value and is answered with it.
	/// </summary>
	private static void OnResetPkValue(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG special = Config<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_ID);
		long cost = special != null ? (long)special.cost_per_pk_point * role.PkValue : 0;
		if (special != null && role.PkValue > 0 && role.Cash >= cost)
		{
			role.Cash -= cost;
			role.PkValue = 0;
			ServerItem.SendChanged(server, link);
		}
		server.SendGameData(link, PkValue(role));
	}

	/// <summary>
	/// A new name no other role has, for SPECIAL_ID_CONFIG's rename cash: the others in the
	/// instance are told (the client renames only other players). An empty or taken name, or too
	/// little cash, leaves the role as it was; the client has no reply for a refused one.
	/// </summary>
	private static void OnPlayerRename(GameServer server, ServerLink link, string name)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG special = Config<SPECIAL_ID_CONFIG>(SPECIAL_ID_CONFIG_ID);
		if (special == null || name.Length == 0 || server.IsNameTaken(name, GameServer.Now()) || role.Cash < special.rename_role_cash)
		{
			return;
		}
		role.Cash -= special.rename_role_cash;
		role.Name = name;
		ServerItem.SendChanged(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_RENAME);
		os.marshal(role.Id);
		os.marshal(name);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, os);
		}
	}

	/// <summary>
	/// A clear takes the vitality FATIGUE_CONFIG asks for the clears already made today, while the
	/// VIP level's clears last and there is fatigue to clear; it clears it all. A refused one
	/// leaves the state as it was and is answered with it.
	/// </summary>
	private static void OnClearFatigue(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		FATIGUE_CONFIG fatigue = Config<FATIGUE_CONFIG>(FATIGUE_CONFIG_ID);
		VIP_CONFIG vip = Config<VIP_CONFIG>(VIP_CONFIG_ID);
		if (fatigue != null && vip != null && role.VipLevel < vip.level_conf.Length
			&& role.FatigueClearTimes < vip.level_conf[role.VipLevel].max_fatigue_clear_times
			&& role.FatigueClearTimes < fatigue.clear_times_cost_vital.Length
			&& role.Fatigue > 0 && role.Vital >= fatigue.clear_times_cost_vital[role.FatigueClearTimes])
		{
			int cost = fatigue.clear_times_cost_vital[role.FatigueClearTimes];
			role.Vital -= cost;
			role.Fatigue = 0;
			role.FatigueClearTimes++;
			server.SendGameData(link, VitalInfo(role, -cost, (byte)VITAL_REASON.REASON_REMOVE_FATIGUE));
		}
		server.SendGameData(link, FatigueInfo(role));
	}

	/// <summary>
	/// Another role in the link's instance is observed: its properties (its HP, attack and defence,
	/// as OWN_EXT_PROP gives the role's own), then its appearance; any other id is answered as gone.
	/// </summary>
	private static void OnPlayerEquipDetail(GameServer server, ServerLink link, long id)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, id);
		if (target == null || target == link)
		{
			OctetsStreamLE invalid = ServerGameData.Command(S2C_OBJECT_IS_INVALID);
			invalid.marshal(id);
			server.SendGameData(link, invalid);
			return;
		}
		int[] props = Props(target.Role);
		OctetsStreamLE prop = ServerGameData.Command(S2C_PLAYER_EXT_PROP);
		prop.marshal(id);
		ServerGameData.MarshalExtProp(prop, 0, target.Role.MaxHp, props[1], props[0], props[2]);
		server.SendGameData(link, prop);
		OctetsStreamLE info = ServerGameData.Command(S2C_PLAYER_INFO_FOR_OBSERVE);
		info.marshal(id);
		ServerGameData.MarshalPlayerInfo(info, target.Role);
		server.SendGameData(link, info);
	}

	/// <summary>
	/// A carry invite reaches another role in the instance that can carry and isn't bound; the
	/// invitee's reply is awaited. Any other invite goes unanswered, as the client shows no
	/// reply for it.
	/// </summary>
	private static void OnBindInvite(GameServer server, ServerLink link, long who)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, who);
		if (target == null || target == link || !CanBind(link.Role) || !CanBind(target.Role))
		{
			return;
		}
		target.Role.BindInviter = link.Role.Id;
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_BIND_INVITE);
		os.marshal(link.Role.Id);
		server.SendGameData(target, os);
	}

	/// <summary>
	/// The invitee's answer goes to the inviter; an agreed one binds the two (the inviter carries)
	/// and all in the instance see it start. A reply to no invite of that inviter is dropped.
	/// </summary>
	private static void OnBindInviteReply(GameServer server, ServerLink link, long inviter, int param)
	{
		ServerRole role = link.Role;
		ServerLink mover = server.FindInWorld(role.InstanceId, inviter);
		if (role.BindInviter != inviter || mover == null)
		{
			return;
		}
		role.BindInviter = 0;
		OctetsStreamLE re = ServerGameData.Command(S2C_PLAYER_BIND_INVITE_RE);
		re.marshal(role.Id);
		re.marshal(param);
		server.SendGameData(mover, re);
		if (param != 0 || !CanBind(role) || !CanBind(mover.Role))
		{
			return;
		}
		mover.Role.BindBuddy = role.Id;
		role.BindBuddy = mover.Role.Id;
		OctetsStreamLE start = ServerGameData.Command(S2C_PLAYER_BIND_START);
		start.marshal(mover.Role.Id);
		start.marshal(role.Id);
		SendInWorld(server, link, start);
	}

	// either of the two ends the carry; all in the instance see both stop
	private static void OnBindCancel(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		ServerLink buddy = server.FindInWorld(role.InstanceId, role.BindBuddy);
		if (buddy == null)
		{
			return;
		}
		OctetsStreamLE stop = ServerGameData.Command(S2C_PLAYER_BIND_STOP);
		stop.marshal(role.Id);
		OctetsStreamLE stopBuddy = ServerGameData.Command(S2C_PLAYER_BIND_STOP);
		stopBuddy.marshal(buddy.Role.Id);
		role.BindBuddy = 0;
		buddy.Role.BindBuddy = 0;
		SendInWorld(server, link, stop);
		SendInWorld(server, link, stopBuddy);
	}

	private static bool CanBind(ServerRole role)
	{
		return role.Level >= BIND_LEVEL && role.BindBuddy == 0;
	}

	// to the link's client and the others in its instance
	private static void SendInWorld(GameServer server, ServerLink link, OctetsStreamLE command)
	{
		server.SendGameData(link, command);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, command);
		}
	}


	private static OctetsStreamLE ForceAttack(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SET_FORCE_ATTACK_RE);
		os.marshal(role.PkMask);
		return os;
	}

	private static OctetsStreamLE PkValue(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PK_VALUE_NOTIFY);
		os.marshal(role.Id);
		os.marshal(role.PkValue);
		return os;
	}

	// UEGSS2CVitalInfo; no vitality is bought here, so times_today stays 0
	public static OctetsStreamLE VitalInfo(ServerRole role, int delta, byte reason)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_VITAL_INFO);
		os.marshal(role.Vital);
		os.marshal((short)0);
		os.marshal(delta);
		os.marshal(reason);
		return os;
	}

	private static OctetsStreamLE FatigueInfo(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_FATIGUE_INFO);
		os.marshal(role.Fatigue);
		os.marshal(role.FatigueClearTimes);
		return os;
	}
}
