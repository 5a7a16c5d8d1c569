// Stand-in for the game server: the role's dungeons (entry counts, creating and entering a dungeon, its time,
// its grade and awards when its monsters are killed, leaving it), answered from the role's state and the
// client's DYNAMIC_INSTANCE_CONFIG records; a run's time is kept by a timer thread. The team dungeons' queue
// (the team platform's PlatformRegister, PlatformEnter and PlatformCancel): the roles queued for a team dungeon
// are offered a match at once, with however many are there, and enter together when all have accepted.
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerDungeon
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_RESET_INSTANCE_TIMES = 207;		// [u32 instance_id] the dungeon's record
	public const ushort C2S_CREATE_INSTANCE = 208;			// [u32 instance_id] the dungeon's record
	public const ushort C2S_LEAVE_INSTANCE = 203;

	// server to client (UEGSCmdDungeon; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_INSTANCE_CREATE_RESULT = 100;	// [u32 result][i64 who][u32 tid]
	public const ushort S2C_INSTANCE_LEAVE_TIME_NOTIFY = 104;	// [i32 countdown_time][i32 reason]
	public const ushort S2C_INSTANCE_AWARD = 105;
	public const ushort S2C_INSTANCE_GRADE = 108;			// [i32 used_time][i32 exp][i32 first_money][i32 grade][u32 inst_id][i32 is_first_3star]
	public const ushort S2C_PLAYER_INSTANCE_GRADES_DATA = 109;	// [i32 n]([u32 tid][i32 grade]) x n
	public const ushort S2C_PLAYER_INSTANCE_TIMES_DATA = 110;	// [i32 n]([u32 tid][i32 daily_times]) x n [i32 m]([i32 difficulty][i32 reset_times]) x m

	// INSTANCE_CREATE_RESULT's results, as the client reads them
	private const uint CREATE_OK = 0;
	private const uint CREATE_DAY_TIMES_LIMIT = 377;
	private const uint CREATE_PREMISE_NOT_ENOUGH = 379;	// short of the dungeon's ticket (premise_item)
	private const uint CREATE_REFUSED = 1;					// no text in the client: the state stays as it was
	private const uint VIP_CONFIG_ID = 1478;
	// INSTANCE_LEAVE_TIME_NOTIFY's reasons: the time ran out, the run was cleared, the role asked to leave
	private const int LEAVE_TIME_UP = 0;
	private const int LEAVE_CLEARED = 1;
	private const int LEAVE_ASKED = 2;
	private const int MOST_STARS = 3;
	private const int MATCH_TIMEOUT = 30;		// seconds a match offer waits for its answers
	private const int MATCH_WAIT = 3;			// seconds a queue waits for more roles before its match
	// why a role may not enter a dungeon now (Refusal)
	private const int ENTER_OK = 0;
	private const int ENTER_LEVEL_OR_VITAL = 1;
	private const int ENTER_DAY_LIMIT = 2;
	private const int ENTER_NO_PREMISE = 3;
	private const int ENTER_IN_DUNGEON = 4;
	private static long sMatches;				// the matches offered, numbered
	private const int RANDOM_REGISTER = 1;		// PlatformRegister's random_register of a random dungeon's sign-up (tid 0)
	private static System.Random sRandom = new System.Random();
	private const byte EXP_REASON_NONE = 0;		// the dungeon's evaluation experience: no reason the client names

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
			case C2S_LEAVE_INSTANCE:
				if (link.Role.DungeonIn == 0)
				{
					return false;	// another part's instance
				}
				Leave(server, link, LEAVE_ASKED);
				return true;
		}
		return false;
	}

	/// <summary>
	/// The team platform's protocols for the team dungeons; true when one was taken (the other
	/// instances' queues are other parts').
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case PlatformRegister.PROTOCOL_TYPE:
				return OnRegister(server, link, (PlatformRegister)protocol);
			case PlatformCancel.PROTOCOL_TYPE:
				return OnCancel(server, link, (PlatformCancel)protocol);
			case PlatformEnter.PROTOCOL_TYPE:
				return OnMatchEnter(server, link, (PlatformEnter)protocol);
		}
		return false;
	}

	// the team dungeon of that record, or null
	private static DYNAMIC_INSTANCE_CONFIG TeamDungeon(uint tid)
	{
		DYNAMIC_INSTANCE_CONFIG config = Config(tid);
		return config != null && config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM ? config : null;
	}

	/// <summary>
	/// The role queues for a team dungeon it may enter now (a random sign-up for one the settings
	/// name); one it may not is refused with the error its client names (a member's level,
	/// vitality, the day's runs, the ticket, being in a dungeon).
	/// </summary>
	private static bool OnRegister(GameServer server, ServerLink link, PlatformRegister p)
	{
		ServerRole role = link.Role;
		uint tid = p.tid == 0 && p.random_register == RANDOM_REGISTER ? RandomDungeon(server, role) : p.tid;
		DYNAMIC_INSTANCE_CONFIG config = TeamDungeon(tid);
		if (config == null)
		{
			return false;
		}
		PlatformRegister_Re re = new PlatformRegister_Re();
		re.roleid = role.Id;
		re.tid = (int)tid;
		re.pool_id = (int)tid;
		re.random_register = (sbyte)p.random_register;
		switch (Refusal(role, tid, config))
		{
			case ENTER_LEVEL_OR_VITAL:
				re.retcode = (int)(role.Vital < config.min_vital_req ? NET_ERROR.not_enough_vital : NET_ERROR.ERR_INSTANCE_PERSON_LEVEL_LIMIT);
				break;
			case ENTER_DAY_LIMIT:
				re.retcode = (int)NET_ERROR.dungeon_tired_percent_max;
				break;
			case ENTER_NO_PREMISE:
				re.retcode = (int)NET_ERROR.premise_not_enough;
				break;
			case ENTER_IN_DUNGEON:
				re.retcode = (int)NET_ERROR.ERR_INSTANCE_PERSON_STATUS_LIMIT;
				break;
		}
		if (re.retcode != 0)
		{
			re.err_role = role.Id;
			server.Send(link.Session, re);
			return true;
		}
		role.DungeonQueue = tid;
		server.Send(link.Session, re);
		int queued = Queued(server, tid, 0).Count;
		if (queued >= config.max_team_members)
		{
			Match(server, tid, config);
		}
		else if (queued == 1)
		{
			ServerGameData.Later(server, MATCH_WAIT, delegate { Match(server, tid, config); });
		}
		return true;
	}

	// a random one of the settings' team dungeons that the role may enter now, else the first (which refuses it); 0 when none
	private static uint RandomDungeon(GameServer server, ServerRole role)
	{
		List<uint> pool = server.Settings.RandomDungeons.FindAll(delegate(uint tid) { return Refusal(role, tid, TeamDungeon(tid)) == ENTER_OK; });
		if (pool.Count > 0)
		{
			return pool[sRandom.Next(pool.Count)];
		}
		return server.Settings.RandomDungeons.Count > 0 ? server.Settings.RandomDungeons[0] : 0;
	}

	/// <summary>
	/// The roles queued for the dungeon and not yet offered a match are offered one, as many as
	/// its max_team_members, when they fill a team or MATCH_WAIT seconds after the first came;
	/// fewer than its min_team_members start with those there.
	/// </summary>
	private static void Match(GameServer server, uint tid, DYNAMIC_INSTANCE_CONFIG config)
	{
		List<ServerLink> team = Queued(server, tid, 0);
		if (team.Count == 0)
		{
			return;
		}
		if (team.Count > config.max_team_members)
		{
			team.RemoveRange(config.max_team_members, team.Count - config.max_team_members);
		}
		PlatformTeamInvite invite = new PlatformTeamInvite();
		invite.tid = (int)tid;
		invite.pool_id = (int)tid;
		invite.wait_team_id = ++sMatches;
		invite.timeout = MATCH_TIMEOUT;
		for (int i = 0; i < team.Count; i++)
		{
			team[i].Role.DungeonMatch = invite.wait_team_id;
			team[i].Role.DungeonAccepted = false;
			invite.member_list.Add(ServerGameData.PlatformMember(team[i].Role));
		}
		for (int i = 0; i < team.Count; i++)
		{
			server.Send(team[i].Session, invite);
		}
	}

	// the roles in the game queued for the dungeon and offered that match (0: none yet)
	private static List<ServerLink> Queued(GameServer server, uint tid, long match)
	{
		List<ServerLink> links = server.InGame();
		return links.FindAll(delegate(ServerLink l) { return l.Role.DungeonQueue == tid && l.Role.DungeonMatch == match; });
	}

	/// <summary>
	/// A member answers its match offer: one who accepts is told to all with who has and who has
	/// not; when all have, they are out of the queue (PlatformCancel_Re: the client drops the
	/// sign-up and closes its match dialog) and enter the dungeon together, each as it may. One who declines leaves
	/// the queue, and so do the others, told of it. An answer to no offer is not answered.
	/// </summary>
	private static bool OnMatchEnter(GameServer server, ServerLink link, PlatformEnter p)
	{
		DYNAMIC_INSTANCE_CONFIG config = TeamDungeon(p.tid);
		if (config == null)
		{
			return false;
		}
		ServerRole role = link.Role;
		if (role.DungeonQueue != p.tid || role.DungeonMatch == 0 || role.DungeonMatch != p.team_id)
		{
			return true;
		}
		List<ServerLink> team = Queued(server, p.tid, role.DungeonMatch);
		if (p.agree == 0)
		{
			for (int i = 0; i < team.Count; i++)
			{
				team[i].Role.DungeonQueue = 0;
				team[i].Role.DungeonMatch = 0;
				if (team[i] != link)
				{
					PlatformTeamInviteRejectNotify reject = new PlatformTeamInviteRejectNotify();
					reject.tid = (int)p.tid;
					reject.pool_id = (int)p.tid;
					reject.roleid = role.Id;
					server.Send(team[i].Session, reject);
				}
			}
			return true;
		}
		role.DungeonAccepted = true;
		PlatformTeamInviteStatusNotify status = new PlatformTeamInviteStatusNotify();
		status.tid = (int)p.tid;
		status.pool_id = (int)p.tid;
		for (int i = 0; i < team.Count; i++)
		{
			(team[i].Role.DungeonAccepted ? status.accept_list : status.wait_list).Add(ServerGameData.PlatformMember(team[i].Role));
		}
		for (int i = 0; i < team.Count; i++)
		{
			server.Send(team[i].Session, status);
		}
		if (status.wait_list.Count > 0)
		{
			return true;
		}
		PlatformCancel_Re done = new PlatformCancel_Re();
		done.tid = (int)p.tid;
		for (int i = 0; i < team.Count; i++)
		{
			ServerRole member = team[i].Role;
			member.DungeonQueue = 0;
			member.DungeonMatch = 0;
			server.Send(team[i].Session, done);
			if (Refusal(member, p.tid, config) == ENTER_OK)
			{
				server.SendGameData(team[i], CreateResult(CREATE_OK, member, p.tid));
				Start(server, team[i], p.tid, config);
			}
		}
		return true;
	}

	// the role leaves the dungeon's queue (not once all have accepted its match: then it has entered)
	private static bool OnCancel(GameServer server, ServerLink link, PlatformCancel p)
	{
		if (TeamDungeon(p.tid) == null)
		{
			return false;
		}
		if (link.Role.DungeonQueue == p.tid)
		{
			link.Role.DungeonQueue = 0;
			link.Role.DungeonMatch = 0;
		}
		PlatformCancel_Re re = new PlatformCancel_Re();
		re.tid = (int)p.tid;
		server.Send(link.Session, re);
		return true;
	}

	// the role's entry counts of today and its best grades; a role that left the game inside a dungeon is back where it
	// stood before, and out of the queues its client no longer knows of
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		link.Role.DungeonQueue = 0;
		link.Role.DungeonMatch = 0;
		server.SendGameData(link, TimesData(link.Role));
		server.SendGameData(link, GradesData(link.Role));
		Leave(server, link, LEAVE_ASKED);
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
		int refusal = Refusal(role, tid, config);
		uint result = CREATE_OK;
		if (refusal == ENTER_DAY_LIMIT)
		{
			result = CREATE_DAY_TIMES_LIMIT;
		}
		else if (refusal == ENTER_NO_PREMISE)
		{
			result = CREATE_PREMISE_NOT_ENOUGH;
		}
		else if (refusal != ENTER_OK)
		{
			result = CREATE_REFUSED;	// no text in the client; while in a dungeon it asks for none (CAN_NOT_ENTER_NEW_DUNGEON)
		}
		server.SendGameData(link, CreateResult(result, role, tid));
		if (result == CREATE_OK)
		{
			Start(server, link, tid, config);
		}
	}

	// UEGSS2CInstanceCreateResult
	private static OctetsStreamLE CreateResult(uint result, ServerRole who, uint tid)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_INSTANCE_CREATE_RESULT);
		os.marshal(result);
		os.marshal(who.Id);
		os.marshal(tid);
		return os;
	}

	/// <summary>
	/// Why the role may not enter the dungeon now: its level (level, min_player_level,
	/// max_player_level) or vitality (min_vital_req), its runs today over daily_limit, its ticket
	/// (premise_item) missing, or it is in a dungeon already; ENTER_OK when it may.
	/// </summary>
	private static int Refusal(ServerRole role, uint tid, DYNAMIC_INSTANCE_CONFIG config)
	{
		int times;
		role.DungeonTimes.TryGetValue(tid, out times);
		if (config == null || role.Level < config.level || role.Level < config.min_player_level
			|| (config.max_player_level > 0 && role.Level > config.max_player_level) || role.Vital < config.min_vital_req)
		{
			return ENTER_LEVEL_OR_VITAL;
		}
		if (times >= config.daily_limit)
		{
			return ENTER_DAY_LIMIT;
		}
		if (config.premise_item.id > 0 && role.CountItem(config.premise_item.id) < config.premise_item.count)
		{
			return ENTER_NO_PREMISE;
		}
		return role.DungeonIn != 0 ? ENTER_IN_DUNGEON : ENTER_OK;
	}

	// a run begins: it is counted, its vitality and ticket taken, and the role enters
	private static void Start(GameServer server, ServerLink link, uint tid, DYNAMIC_INSTANCE_CONFIG config)
	{
		ServerRole role = link.Role;
		int times;
		role.DungeonTimes.TryGetValue(tid, out times);
		role.DungeonTimes[tid] = times + 1;
		role.Vital -= config.min_vital_req;
		if (config.premise_item.id > 0 && role.TakeItem(config.premise_item.id, config.premise_item.count))
		{
			ServerItem.SendChanged(server, link);
		}
		server.SendGameData(link, TimesData(role));
		server.SendGameData(link, ServerHud.VitalInfo(role, -config.min_vital_req, 0));
		Enter(server, link, tid, config);
	}

	/// <summary>
	/// The role goes into the dungeon's instance (at its origin), whose monsters stand there anew at
	/// full HP, with the dungeon's time (last_seconds) to clear them.
	/// </summary>
	private static void Enter(GameServer server, ServerLink link, uint tid, DYNAMIC_INSTANCE_CONFIG config)
	{
		ServerRole role = link.Role;
		role.DungeonReturn = new float[] { role.InstanceId, role.PosX, role.PosY, role.PosZ };
		role.DungeonIn = tid;
		role.DungeonEntered = GameServer.Now();
		role.DungeonDeaths = role.DeadCount;
		role.DungeonCleared = false;
		for (int i = 0; role.Npcs != null && i < role.Npcs.Count; i++)
		{
			if (role.Npcs[i].Instance == config.id_instance)
			{
				role.Npcs[i].Hp = role.Npcs[i].MaxHp;
			}
		}
		ServerMap.ChangeInstance(server, link, config.id_instance, 0f, 0f, 0f);
		After(server, link, config.last_seconds, LEAVE_TIME_UP);
	}

	/// <summary>
	/// The role leaves its dungeon for where it stood before: told that its time is over, with the
	/// reason (INSTANCE_LEAVE_TIME_NOTIFY), then placed there. A role in none is not answered.
	/// </summary>
	private static void Leave(GameServer server, ServerLink link, int reason)
	{
		ServerRole role = link.Role;
		if (role.DungeonIn == 0)
		{
			return;
		}
		if (reason == LEAVE_TIME_UP && !role.DungeonCleared)
		{
			server.SendGameData(link, Grade(role, 0, 0, 0, 0, false));
		}
		role.DungeonIn = 0;
		role.DungeonRun++;
		OctetsStreamLE os = ServerGameData.Command(S2C_INSTANCE_LEAVE_TIME_NOTIFY);
		os.marshal(0);
		os.marshal(reason);
		server.SendGameData(link, os);
		float[] back = role.DungeonReturn;
		ServerMap.ChangeInstance(server, link, (int)back[0], back[1], back[2], back[3]);
	}

	// in that many seconds the role leaves the run it is in now, for that reason, if it is still there
	private static void After(GameServer server, ServerLink link, long seconds, int reason)
	{
		ServerRole role = link.Role;
		int run = ++role.DungeonRun;
		ServerGameData.Later(server, seconds, delegate
		{
			if (link.Phase == ServerLink.PHASE_IN_GAME && link.Role == role && role.DungeonRun == run)
			{
				Leave(server, link, reason);
			}
		});
	}

	/// <summary>
	/// A monster of the role's instance died (the world's combat): when none is left in its dungeon,
	/// the run is graded: a star for the clearing and one for each star goal met (deaths, time, the
	/// share of damage, all its own), its evaluation's experience, money and items given, and the first
	/// three stars' awards once; the role leaves after the dungeon's count_down_on_finish.
	/// </summary>
	public static void MonsterKilled(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		DYNAMIC_INSTANCE_CONFIG config = Config(role.DungeonIn);
		if (config == null || role.DungeonCleared || role.InstanceId != config.id_instance)
		{
			return;
		}
		for (int i = 0; i < role.Npcs.Count; i++)
		{
			ServerWorld.Npc npc = role.Npcs[i];
			if (npc.Instance == role.InstanceId && npc.Hp > 0 && ServerItem.Record(npc.Tid, ID_SPACE.ID_SPACE_CONFIG) is MONSTER_CONFIG)
			{
				return;
			}
		}
		role.DungeonCleared = true;
		int used = GameServer.Now() - role.DungeonEntered;
		int grade = 1;
		for (int i = 0; i < config.eva_entry.Length; i++)
		{
			DYNAMIC_INSTANCE_CONFIG.EvaEntry goal = config.eva_entry[i];
			if (goal.eva_param == 0)
			{
				continue;
			}
			switch ((DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType)goal.eva_type)
			{
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_DYING_TIMES:
					grade += role.DeadCount - role.DungeonDeaths <= goal.eva_param ? 1 : 0;
					break;
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_TIME_LIMIT:
					grade += used <= goal.eva_param ? 1 : 0;
					break;
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_HURT:
					grade++;
					break;
			}
		}
		grade = System.Math.Min(grade, MOST_STARS);
		int best;
		role.DungeonGrades.TryGetValue(role.DungeonIn, out best);
		bool first3Star = grade == MOST_STARS && best < MOST_STARS;
		role.DungeonGrades[role.DungeonIn] = System.Math.Max(best, grade);

		DYNAMIC_INSTANCE_CONFIG.InstanceEvaluate award = config.instance_evaluate[grade - 1];
		int money = award.eva_money;
		role.Money += award.eva_money;
		for (int i = 0; i < award.evaItems.Length; i++)
		{
			if (award.evaItems[i].eva_item_tid > 0)
			{
				role.AddItem(award.evaItems[i].eva_item_tid, award.evaItems[i].eva_item_count);
			}
		}
		if (first3Star)
		{
			for (int i = 0; i < config.first_3star_reward_item.Length; i++)
			{
				if (config.first_3star_reward_item[i].tid > 0)
				{
					role.AddItem((int)config.first_3star_reward_item[i].tid, config.first_3star_reward_item[i].count);
				}
			}
			role.BindCash += config.first_3star_reward_bind_cash;
			role.Money += config.first_3star_reward_bind_money;
			money += config.first_3star_reward_bind_money;
		}
		server.SendGameData(link, Grade(role, grade, used, award.eva_exp, money, first3Star));
		server.SendGameData(link, ServerGameData.Command(S2C_INSTANCE_AWARD));
		server.SendGameData(link, GradesData(role));
		ServerItem.SendChanged(server, link);
		if (award.eva_exp > 0)
		{
			ServerHud.GiveExp(server, link, award.eva_exp, EXP_REASON_NONE, (int)role.DungeonIn, role.PosX, role.PosZ);
		}
		After(server, link, config.count_down_on_finish, LEAVE_CLEARED);
	}

	// UEGSS2CInstanceGrade: the run's grade (0 failed) and what it gave
	private static OctetsStreamLE Grade(ServerRole role, int grade, int used, int exp, int money, bool first3Star)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_INSTANCE_GRADE);
		os.marshal(used);
		os.marshal(exp);
		os.marshal(money);
		os.marshal(grade);
		os.marshal(role.DungeonIn);
		os.marshal(first3Star ? 1 : 0);
		return os;
	}

	// UEGSS2CPlayerInstanceGradesData: the best grade of each dungeon cleared
	private static OctetsStreamLE GradesData(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_INSTANCE_GRADES_DATA);
		MarshalDungeons(os, role.DungeonGrades);
		return os;
	}

	// a count of dungeons (their records), then each with its number
	private static void MarshalDungeons(OctetsStreamLE os, Dictionary<uint, int> dungeons)
	{
		os.marshal(dungeons.Count);
		foreach (KeyValuePair<uint, int> dungeon in dungeons)
		{
			os.marshal(dungeon.Key);
			os.marshal(dungeon.Value);
		}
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
		MarshalDungeons(os, role.DungeonTimes);
		os.marshal(role.DungeonResets.Count);
		foreach (KeyValuePair<int, int> resets in role.DungeonResets)
		{
			os.marshal(resets.Key);
			os.marshal(resets.Value);
		}
		return os;
	}
}
