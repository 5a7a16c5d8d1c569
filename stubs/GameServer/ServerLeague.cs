// Stand-in for the game server: the leagues (guilds). The leagues of each server are kept across
// accounts (members and their ranks and rights, applications, invites, announcement, level, funds) and
// its delivery protocols and game commands (found, donate, rename, the altar) are answered from them
// and the client's LEAGUE_CONFIG, VIP_CONFIG and SACRIFICE_CONFIG records.
using System.Collections.Generic;
using System.IO;
using System.Text;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerLeague
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_LEAGUE_OP = 63;					// [u32 leagueCmdID][u32 len][len bytes]
	private const uint LEAGUE_OP_CREATE = 1;				// DlgLeagueCreate: name, announcement, each [i32 n][n bytes UTF-16]
	private const uint LEAGUE_OP_DONATE = 2;				// DlgLeagueDonation: [u8 tier] of the VIP level's donation_1-3
	public const ushort C2S_LEAGUE_RENAME = 970;			// [i32 n][n bytes UTF-16]
	public const ushort C2S_GET_SACRIFICE_DATA = 85;
	public const ushort C2S_SACRIFICE = 86;					// [i32 altar_id]
	public const ushort C2S_RELEASE_SACRIFICE_HELP = 87;	// [i32 altar_id]
	public const ushort C2S_LEAGUE_DINNER_DONATE = 124;
	public const ushort C2S_GET_LEAGUE_KILLER_TOPLIST = 130;	// [i64 league_id]
	public const ushort C2S_GAIN_LEAGUE_SKILL_ITEM = 144;
	public const ushort C2S_GET_LEAGUE_SKILL_ITEM_INFO = 145;

	// server to client (src/UEGSS2CPacketHandler.cs)
	public const ushort S2C_LEAGUE_INFO_NOTIFY = 242;		// [i64 pid][i64 league_id][u8 league_rank]
	public const ushort S2C_SACRIFICE_DATA = 178;			// 5 x ([i32 cfg][u8 status][i64 helper]) [u8 help_time][i64 refresh][u8 0]
	public const ushort S2C_SACRIFICE_RE = 179;				// [i32 altar_id][i64 helper_id]
	public const ushort S2C_GAIN_LEAGUE_SKILL_ITEM_RE = 266;	// [i32 res] (GS_ERROR)
	public const ushort S2C_OBJECT_BUFF_NOTIFY = 486;		// [i64 id][i32 n] n x ([i32 level][i32 persist][u16 buff][i32 end][i64 sender])
	public const ushort S2C_LEAGUE_KILLER_TOPLIST = 481;	// [i64 league][i32 n] n x ([i32 prof][i32 gender][name][i32 kills][i32 score][i64 role])
	public const ushort S2C_LEAGUE_FREE_WAR_RESULT = 484;	// [i32 exp][i32 score][i32 kp][i32 winner league]
	public const ushort S2C_LEAGUE_BOSS_ACTIVITY_INFO = 483;	// [u32 boss_id][i32 left_time]
	public const ushort S2C_GET_LEAGUE_SKILL_ITEM_INFO_RE = 267;	// [u8 taken][u8 caste taken as][u8 caste today][i64 league today]

	private const uint LEAGUE_CONFIG_TID = 1119;			// UEDataUtil.LEAGUE_CONFIG_TID
	private const uint VIP_CONFIG_TID = 1478;				// UEDataUtil's
	private const uint LEAGUE_ACTIVITY_CONFIG_TID = 5493;	// UEDataUtil.LEAGUE_ACTIVITY_CONFIG_TID
	private const int LEAGUE_BOSS_NPC = 10000;				// the NPC id of the league bosses, from this on by their place in the config
	private const int REPUTATION_EXP = 1;					// the reputations a level-up asks (DlgLeague): its experience,
	private const int REPUTATION_FUNDS = 2;					// and its funds, which donations raise
	private static readonly uint[] DONATION_TASKS = { 736, 884, 885 };	// DlgLeague's count of today's donation: a tier's task done
	private const int LIST_PAGE = 5;						// leagues a list page holds
	private const uint SACRIFICE_CONFIG_FIRST = 41001;		// the altar offerings, from this id on while they last
	private const int ALTAR_SLOTS = 5;						// UEGSS2CSacrifiteData.Infos
	private const int ALTARS = 2;							// the altars given an offering each day
	private const int REPUTATIONS = 4;						// the league's reputations (index 3 the contribution, KP)
	private const uint STATUS_APPLIED = 8;					// LeagueBasicInfo.status: the asking role has applied (DlgLeagueJoinCell)
	private const uint STATUS_DISMISSING = 32;				// LeagueInfo.status: the leader has dismissed it (DlgLeagueMember)

	public class League
	{
		public long Id;
		public string Name;
		public string Announce;
		public ushort Level = 1;
		public int[] Reputations = new int[REPUTATIONS];				// UELeagueDetail.GetReputation's, by index
		public uint Status;
		public int DismissTime;
		public byte AutoJoin;								// applicants of AutoJoinLevel and above join at once
		public ushort AutoJoinLevel;
		public Dictionary<byte, int> Rights = new Dictionary<byte, int>();		// rank -> rights mask, where set (else the defaults)
		public Dictionary<byte, string> CasteNames = new Dictionary<byte, string>();
		public List<long> Invited = new List<long>();		// roles invited and not yet answered
		public int ImpeachTime;							// when a member asked to impeach the absent leader (0 none)
		public List<ServerRole> Members = new List<ServerRole>();
		public List<ServerRole> Applicants = new List<ServerRole>();
		public Dictionary<long, int> ApplyTimes = new Dictionary<long, int>();
		public int DinnerLevel;								// the dinner of the sitting that ends at DinnerEnd: its level (0 not held),
		public System.DateTime DinnerEnd;
		public ServerRole DinnerHolder;						// who held it, and where it is held
		public int DinnerInstance;
		public int DinnerLine;
		public float[] DinnerPos;
		public int WarMap;									// the war map its officer chose for the war that ends at WarEnd (0 none), and its line
		public int WarLine;
		public System.DateTime WarEnd;
		public Dictionary<long, int> WarKills = new Dictionary<long, int>();	// that war's kills by member
		public List<long> WarResults = new List<long>();	// the members told its result
		public Dictionary<uint, int> BossCalls = new Dictionary<uint, int>();	// the bosses summoned, by boss_id
		public Dictionary<uint, int> BossKills = new Dictionary<uint, int>();	// and those of them killed
		public ServerWorld.Npc Boss;						// the boss last summoned, while it stands
	}

	// the leagues of each server, across its accounts
	private static Dictionary<GameServer, List<League>> sLeagues = new Dictionary<GameServer, List<League>>();
	private static long sNextLeagueId = 1;
	// each server's war maps held: map -> the end of the last war won on it, and its winner
	private static Dictionary<GameServer, Dictionary<int, KeyValuePair<System.DateTime, League>>> sMapOwners =
		new Dictionary<GameServer, Dictionary<int, KeyValuePair<System.DateTime, League>>>();
	private static System.Random sRandom = new System.Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		if (id == C2S_GET_SACRIFICE_DATA || id == C2S_SACRIFICE)
		{
			if (Find(server, link.Role.LeagueId) != null)
			{
				OnSacrifice(server, link, id == C2S_SACRIFICE ? data.unmarshal_int() : -1);
			}
			return true;
		}
		if (id == C2S_RELEASE_SACRIFICE_HELP)
		{
			OnReleaseSacrificeHelp(server, link, data.unmarshal_int());
			return true;
		}
		if (id == C2S_LEAGUE_DINNER_DONATE)
		{
			OnDinnerDonate(server, link);
			return true;
		}
		if (id == C2S_GET_LEAGUE_KILLER_TOPLIST)
		{
			League league = Find(server, data.unmarshal_long());
			if (league != null)
			{
				server.SendGameData(link, KillerTopList(league));
			}
			return true;
		}
		if (id == C2S_GAIN_LEAGUE_SKILL_ITEM)
		{
			OnGainSkillItem(server, link);
			return true;
		}
		if (id == C2S_GET_LEAGUE_SKILL_ITEM_INFO)
		{
			server.SendGameData(link, SkillItemInfo(link.Role));
			return true;
		}
		if (id == C2S_LEAGUE_RENAME)
		{
			OnRename(server, link, data.unmarshal_String("UNICODE").Trim());
			return true;
		}
		if (id != C2S_LEAGUE_OP)
		{
			return false;
		}
		uint op = data.unmarshal_uint();
		uint len = data.unmarshal_uint();
		byte[] content = new byte[len];
		for (int i = 0; i < len; i++)
		{
			content[i] = data.unmarshal_byte();
		}
		if (op == LEAGUE_OP_CREATE)
		{
			BinaryReader br = new BinaryReader(new MemoryStream(content));
			string name = ReadString(br);
			OnCreate(server, link, name, ReadString(br));
		}
		else if (op == LEAGUE_OP_DONATE && len == 1)
		{
			OnDonate(server, link, content[0]);
		}
		return true;
	}

	/// <summary>
	/// The league delivery protocols (UEPrtclLeague answers them); true when one was taken.
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case GetLeagueWarMapList.PROTOCOL_TYPE:
				GetLeagueWarMapList_Re maps = new GetLeagueWarMapList_Re();
				maps.maps_tid.AddRange(server.Settings.LeagueWarMaps);
				server.Send(link.Session, maps);
				return true;
			case SetLeagueActivity.PROTOCOL_TYPE:
				OnSetWarMap(server, link, (SetLeagueActivity)protocol);
				return true;
			case GetMapOwnerLeague.PROTOCOL_TYPE:
				server.Send(link.Session, MapOwners(server));
				return true;
			case LeagueBriefInfoGet.PROTOCOL_TYPE:
				server.Send(link.Session, BriefInfo(server, ((LeagueBriefInfoGet)protocol).league_id));
				return true;
			case GetLeagueActivityCfg.PROTOCOL_TYPE:
				return OnGetActivityConfig(server, link, ((GetLeagueActivityCfg)protocol).cfg_type);
			case GetLeagueActivity.PROTOCOL_TYPE:
				OnGetActivity(server, link, ((GetLeagueActivity)protocol).activity_type);
				return true;
			case LeagueGet.PROTOCOL_TYPE:
			case LeagueApplyListGet.PROTOCOL_TYPE:
			case LeagueMemberListGet.PROTOCOL_TYPE:
				SendLeague(server, link);
				return true;
			case LeagueListGet.PROTOCOL_TYPE:
				server.Send(link.Session, LeagueList(server, link.Role, ((LeagueListGet)protocol).page));
				return true;
			case LeagueApplyJoin.PROTOCOL_TYPE:
				OnApplyJoin(server, link, ((LeagueApplyJoin)protocol).league_id);
				return true;
			case LeagueAuditApply.PROTOCOL_TYPE:
				OnAuditApply(server, link, (LeagueAuditApply)protocol);
				return true;
			case LeagueModifyAnnounce.PROTOCOL_TYPE:
				OnModifyAnnounce(server, link, ((LeagueModifyAnnounce)protocol).announce.getString("UNICODE"));
				return true;
			case LeagueLevelUp.PROTOCOL_TYPE:
				OnLevelUp(server, link);
				return true;
			case LeagueCommission.PROTOCOL_TYPE:
				OnCommission(server, link, (LeagueCommission)protocol);
				return true;
			case LeagueExpel.PROTOCOL_TYPE:
				OnExpel(server, link, ((LeagueExpel)protocol).target_player_id);
				return true;
			case LeagueDemise.PROTOCOL_TYPE:
				OnDemise(server, link, ((LeagueDemise)protocol).target_player_id);
				return true;
			case LeagueResign.PROTOCOL_TYPE:
				OnResign(server, link);
				return true;
			case LeagueWithdraw.PROTOCOL_TYPE:
				OnWithdraw(server, link);
				return true;
			case LeagueRefuseAllApply.PROTOCOL_TYPE:
				OnRefuseAllApply(server, link);
				return true;
			case LeagueAutoJoinSet.PROTOCOL_TYPE:
				OnAutoJoinSet(server, link, (LeagueAutoJoinSet)protocol);
				return true;
			case LeagueInvite.PROTOCOL_TYPE:
				OnInvite(server, link, ((LeagueInvite)protocol).target_player_id);
				return true;
			case AgreeJoinLeague.PROTOCOL_TYPE:
				OnAgreeJoin(server, link, (AgreeJoinLeague)protocol);
				return true;
			case HelpSacrifice.PROTOCOL_TYPE:
				OnHelpSacrifice(server, link, (HelpSacrifice)protocol);
				return true;
			case LeagueModifyRights.PROTOCOL_TYPE:
				OnModifyRights(server, link, ((LeagueModifyRights)protocol).rights);
				return true;
			case LeagueModifyCasteName.PROTOCOL_TYPE:
				OnModifyCasteName(server, link, (LeagueModifyCasteName)protocol);
				return true;
			case LeagueImpeachApply.PROTOCOL_TYPE:
				OnImpeachApply(server, link, ((LeagueImpeachApply)protocol).option == 1);
				return true;
			case LeagueDismiss.PROTOCOL_TYPE:
			case LeagueRecover.PROTOCOL_TYPE:
				OnDismiss(server, link, protocol.getProtocolType() == LeagueDismiss.PROTOCOL_TYPE);
				return true;
		}
		return false;
	}

	public static void EnterWorld(GameServer server, ServerLink link)
	{
		if (link.Role.LeagueContribution < 0)
		{
			link.Role.LeagueContribution = server.Settings.LeagueContribution;
		}
		SendContribution(server, link);
		if (Find(server, link.Role.LeagueId) != null)
		{
			SendBuffs(server, link);
			SendLeague(server, link);
			server.SendGameData(link, InfoNotify(link.Role));
		}
	}

	/// <summary>
	/// A role of LEAGUE_CONFIG's level with its money, in no league, founds one under a name no
	/// league has, and leads it; the client is told its league and rank. A refused one is not
	/// answered and leaves the state as it was (the client has no reply for it).
	/// </summary>
	private static void OnCreate(GameServer server, ServerLink link, string name, string announce)
	{
		ServerRole role = link.Role;
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		name = name.Trim();
		if (config == null || name.Length == 0 || FindByName(server, name) != null || Find(server, role.LeagueId) != null
			|| role.Level < config.create_require_player_level || role.Money < config.create_require_money || role.Cash < config.create_require_cash)
		{
			return;
		}
		role.Money -= config.create_require_money;
		role.Cash -= config.create_require_cash;
		ServerItem.SendChanged(server, link);

		League league = new League();
		league.Id = sNextLeagueId++;
		league.Name = name;
		league.Announce = announce;
		Leagues(server).Add(league);
		Join(server, league, role, (byte)LEAGUE_CASTES.CASTE_CHAIRMAN);
	}

	/// <summary>
	/// An application to a league (0: to each league with room), kept until its league audits it
	/// (its members are sent the league), or taken at once where the league lets its level join;
	/// a role in a league, or a league that is full or not there, is answered JoinLeagueResult
	/// refused.
	/// </summary>
	private static void OnApplyJoin(GameServer server, ServerLink link, long leagueId)
	{
		ServerRole role = link.Role;
		List<League> leagues = new List<League>();
		foreach (League league in Leagues(server))
		{
			if ((leagueId == 0 || league.Id == leagueId) && league.Members.Count < MaxMembers(league))
			{
				leagues.Add(league);
			}
		}
		if (Find(server, role.LeagueId) != null || leagues.Count == 0)
		{
			server.Send(link.Session, JoinResult(role, false));
			return;
		}
		foreach (League league in leagues)
		{
			if (league.AutoJoin != 0 && role.Level >= league.AutoJoinLevel)
			{
				Join(server, league, role, (byte)LEAGUE_CASTES.CASTE_MEMBER);
				server.Send(link.Session, JoinResult(role, true));
				return;
			}
			if (!league.Applicants.Contains(role))
			{
				league.Applicants.Add(role);
				league.ApplyTimes[role.Id] = GameServer.Now();
				SendToMembers(server, league);
			}
		}
	}

	/// <summary>
	/// A member with the recruit right takes an applicant in as a member, or turns
	/// it away; the applicant is told (JoinLeagueResult). Refused with ERR_LEAGUE_NO_RIGHT below that
	/// rank, ERR_LEAGUE_NO_APPLY when the role has not applied (or has joined another league since)
	/// and ERR_LEAGUE_FULL when there is no room.
	/// </summary>
	private static void OnAuditApply(GameServer server, ServerLink link, LeagueAuditApply audit)
	{
		LeagueAuditApply_Re re = new LeagueAuditApply_Re();
		re.roleid = link.Role.Id;
		re.apply_player_id = audit.apply_player_id;
		re.bAgree = audit.bAgree;
		League league = Find(server, link.Role.LeagueId);
		ServerRole applicant = null;
		if (league != null)
		{
			foreach (ServerRole r in league.Applicants)
			{
				if (r.Id == audit.apply_player_id)
				{
					applicant = r;
				}
			}
		}
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (applicant == null || Find(server, applicant.LeagueId) != null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_APPLY;
		}
		else if (audit.bAgree != 0 && league.Members.Count >= MaxMembers(league))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_FULL;
		}
		if (applicant != null && re.retcode != (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT)
		{
			league.Applicants.Remove(applicant);
		}
		if (re.retcode == 0)
		{
			ServerLink other = server.FindInWorld(applicant.InstanceId, applicant.Id);
			if (audit.bAgree != 0)
			{
				Join(server, league, applicant, (byte)LEAGUE_CASTES.CASTE_MEMBER);
				Broadcast(server, league, LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST, link.Role, applicant);
			}
			if (other != null)
			{
				server.Send(other.Session, JoinResult(applicant, audit.bAgree != 0));
			}
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A member with the announce right sets the league's announcement; each member in the world is
	/// sent the league. Without the right it is not answered (the client has no reply for it).
	/// </summary>
	private static void OnModifyAnnounce(GameServer server, ServerLink link, string announce)
	{
		League league = Find(server, link.Role.LeagueId);
		if (HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_ANNOUNCE))
		{
			league.Announce = announce;
			SendToMembers(server, league);
		}
	}

	/// <summary>
	/// A member with the rename right gives the league a name no other league has: LeagueRename_Re,
	/// and each member in the world is sent the league; else LeagueRename_Re with ERR_LEAGUE_NO_RIGHT
	/// or ERR_LEAGUE_NAME_USED.
	/// </summary>
	private static void OnRename(GameServer server, ServerLink link, string name)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueRename_Re re = new LeagueRename_Re();
		re.roleid = link.Role.Id;
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_CHANGE_NAME))
		{
			re.retcode = (int)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (name.Length == 0 || FindByName(server, name) != null)
		{
			re.retcode = (int)NET_ERROR.ERR_LEAGUE_NAME_USED;
		}
		else
		{
			league.Name = name;
			SendToMembers(server, league);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A member gives the money of its VIP level's donation of that tier (VIP_CONFIG donation_1-3):
	/// the league's funds and experience rise by it, and the tier's task is done (TASK_DATA), which
	/// DlgLeague counts as today's donation. Too little money, or a second donation the same day, is
	/// not answered.
	/// </summary>
	private static void OnDonate(GameServer server, ServerLink link, byte tier)
	{
		ServerRole role = link.Role;
		League league = Find(server, role.LeagueId);
		VIP_CONFIG config = ServerItem.Record(VIP_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as VIP_CONFIG;
		if (league == null || config == null || tier > 2 || role.VipLevel >= config.level_conf.Length || role.DonationDay == System.DateTime.Today)
		{
			return;
		}
		VIP_CONFIG.VipData vip = config.level_conf[role.VipLevel];
		int cost = tier == 0 ? vip.donation_1 : (tier == 1 ? vip.donation_2 : vip.donation_3);
		if (cost <= 0 || role.Money < cost)
		{
			return;
		}
		role.Money -= cost;
		role.DonationDay = System.DateTime.Today;
		ServerItem.SendChanged(server, link);
		foreach (uint task in DONATION_TASKS)
		{
			role.TaskFinishCounts.Remove(task);		// an earlier day's donation
		}
		role.TaskFinishCounts[DONATION_TASKS[tier]] = 1;
		server.SendGameData(link, ServerProg.TaskData(role));
		league.Reputations[REPUTATION_FUNDS] += cost;
		league.Reputations[REPUTATION_EXP] += cost;
		SendToMembers(server, league);
	}

	/// <summary>
	/// A member with the level-up right raises the league a level when its experience and funds
	/// reach what LEAGUE_CONFIG's level asks (both are spent); each member is sent the league. A
	/// refused one is not answered.
	/// </summary>
	private static void OnLevelUp(GameServer server, ServerLink link)
	{
		League league = Find(server, link.Role.LeagueId);
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_LVLUP) || config == null || league.Level >= config.league_level_ups.Length
			|| config.league_level_ups[league.Level].member_num == 0)
		{
			return;
		}
		LEAGUE_CONFIG.league_level_up up = config.league_level_ups[league.Level - 1];
		int exp = up.require_repus[0].value;
		int funds = up.require_repus[1].value;
		if (league.Reputations[REPUTATION_EXP] < exp || league.Reputations[REPUTATION_FUNDS] < funds)
		{
			return;
		}
		league.Reputations[REPUTATION_EXP] -= exp;
		league.Reputations[REPUTATION_FUNDS] -= funds;
		league.Level++;
		SendToMembers(server, league);
	}

	/// <summary>
	/// A member with the recruit right turns every applicant away (each is told): LeagueRefuseAllApply_Re
	/// and the league to the members; else ERR_LEAGUE_NO_RIGHT.
	/// </summary>
	private static void OnRefuseAllApply(GameServer server, ServerLink link)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueRefuseAllApply_Re re = new LeagueRefuseAllApply_Re();
		re.roleid = link.Role.Id;
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			re.retcode = (int)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			foreach (ServerRole applicant in league.Applicants)
			{
				ServerLink other = server.FindInWorld(applicant.InstanceId, applicant.Id);
				if (other != null)
				{
					server.Send(other.Session, JoinResult(applicant, false));
				}
			}
			league.Applicants.Clear();
			SendToMembers(server, league);
		}
		server.Send(link.Session, re);
	}

	// a member with the recruit right lets applicants of that level join at once (or no longer);
	// the members are sent the league; anyone else's is not answered
	private static void OnAutoJoinSet(GameServer server, ServerLink link, LeagueAutoJoinSet set)
	{
		League league = Find(server, link.Role.LeagueId);
		if (HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT))
		{
			league.AutoJoin = set.auto_join;
			league.AutoJoinLevel = set.level;
			SendToMembers(server, league);
		}
	}

	/// <summary>
	/// A member with the invite right invites a role in no league while the league has room:
	/// LeagueInvite_Re, and the invite is kept for the role's AgreeJoinLeague, to which it is sent too
	/// (with the inviter's LEAGUE_INFO_NOTIFY, the league it is asked to); else ERR_LEAGUE_NO_RIGHT,
	/// ERR_LEAGUE_IN_LEAGUE or ERR_LEAGUE_FULL.
	/// </summary>
	private static void OnInvite(GameServer server, ServerLink link, long targetId)
	{
		League league = Find(server, link.Role.LeagueId);
		ServerLink target = server.FindInWorld(link.Role.InstanceId, targetId);
		LeagueInvite_Re re = new LeagueInvite_Re();
		re.roleid = link.Role.Id;
		re.target_player_id = targetId;
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_INVITE) || target == null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (Find(server, target.Role.LeagueId) != null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_IN_LEAGUE;
		}
		else if (league.Members.Count >= MaxMembers(league))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_FULL;
		}
		else
		{
			if (!league.Invited.Contains(targetId))
			{
				league.Invited.Add(targetId);
			}
			server.SendGameData(target, InfoNotify(link.Role));
			server.Send(target.Session, re);
		}

		server.Send(link.Session, re);
	}

	/// <summary>
	/// The invited role answers: agreed, it joins as a member while it is in no league and the league
	/// has room; AgreeJoinLeague_Re, else ERR_LEAGUE_NOT_FOUND (no such invite), ERR_LEAGUE_IN_LEAGUE
	/// or ERR_LEAGUE_FULL. A refusal is sent to the inviter too.
	/// </summary>
	private static void OnAgreeJoin(GameServer server, ServerLink link, AgreeJoinLeague agree)
	{
		League league = Find(server, agree.league_id);
		AgreeJoinLeague_Re re = new AgreeJoinLeague_Re();
		re.roleid = link.Role.Id;
		re.agree = agree.agree;
		if (league == null || !league.Invited.Remove(link.Role.Id))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NOT_FOUND;
		}
		else if (agree.agree != 0 && Find(server, link.Role.LeagueId) != null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_IN_LEAGUE;
		}
		else if (agree.agree != 0 && league.Members.Count >= MaxMembers(league))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_FULL;
		}
		server.Send(link.Session, re);
		ServerRole inviter = server.FindRole(agree.inviter_id);
		ServerLink inviterLink = inviter != null ? server.FindInWorld(inviter.InstanceId, inviter.Id) : null;
		if (re.retcode == 0 && agree.agree != 0)
		{
			Join(server, league, link.Role, (byte)LEAGUE_CASTES.CASTE_MEMBER);
			Broadcast(server, league, LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_INVITATION, inviter != null ? inviter : link.Role, link.Role);
		}
		else if (re.retcode == 0 && inviterLink != null)
		{
			server.Send(inviterLink.Session, re);
		}
	}

	/// <summary>
	/// A member with the privilege right sets the rights of the ranks below its own, each right only
	/// for the ranks its limits allow (UELeagueDef.LEAGUE_RIGTH_DICT): LeagueModifyRights_Re and
	/// the league to the members; else ERR_LEAGUE_NO_RIGHT and the rights as they were.
	/// </summary>
	private static void OnModifyRights(GameServer server, ServerLink link, RpcDataVector<LeagueRightsInfo> rights)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueModifyRights_Re re = new LeagueModifyRights_Re();
		re.roleid = link.Role.Id;
		bool allowed = HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_PRIVILEGE);
		foreach (LeagueRightsInfo info in rights)
		{
			for (int r = 0; allowed && r < UELeagueDef.LEAGUE_RIGHT_MASK.Length; r++)
			{
				bool has = (info.rights & UELeagueDef.LEAGUE_RIGHT_MASK[r]) != 0;
				if (has != HasRight(league, info.caste, (LEAGUE_RIGHTS)r)
					&& (info.caste >= link.Role.LeagueCaste || (has && (info.caste < UELeagueDef.LEAGUE_RIGTH_DICT[r, 3] || info.caste > UELeagueDef.LEAGUE_RIGTH_DICT[r, 1]))))
				{
					allowed = false;
				}
			}
		}
		if (!allowed)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			foreach (LeagueRightsInfo info in rights)
			{
				league.Rights[info.caste] = info.rights;
			}
			SendToMembers(server, league);
		}
		re.rights = RightsOf(league);
		server.Send(link.Session, re);
	}

	// a member with the rank-name right names a rank below its own: LeagueModifyCasteName_Re and the
	// league to the members; else ERR_LEAGUE_NO_RIGHT
	private static void OnModifyCasteName(GameServer server, ServerLink link, LeagueModifyCasteName modify)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueModifyCasteName_Re re = new LeagueModifyCasteName_Re();
		re.roleid = link.Role.Id;
		if (!HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_EDIT_CASTE) || modify.caste >= link.Role.LeagueCaste)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			league.CasteNames[modify.caste] = modify.caste_name.getString("UNICODE");
			SendToMembers(server, league);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// Whether a member may impeach the leader (the leader is out of the world, and has been for
	/// LEAGUE_CONFIG's chairman_offline_days as far as the stand-in knows: it keeps no logout time)
	/// and whether one has; option 1 with the accuse right starts the impeachment. Answered
	/// LeagueImpeachApply_Re; a role in no league ERR_LEAGUE_NOT_FOUND, an impeachment it may not
	/// start ERR_LEAGUE_NO_RIGHT.
	/// </summary>
	private static void OnImpeachApply(GameServer server, ServerLink link, bool apply)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueImpeachApply_Re re = new LeagueImpeachApply_Re();
		re.roleid = link.Role.Id;
		if (league == null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NOT_FOUND;
			server.Send(link.Session, re);
			return;
		}
		ServerRole chairman = Chairman(league);
		bool can = chairman != link.Role && server.FindInWorld(chairman.InstanceId, chairman.Id) == null;
		if (apply && (!can || league.ImpeachTime != 0 || !HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_ACCUSE)))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (apply)
		{
			league.ImpeachTime = GameServer.Now();
		}
		re.can_impeach = can ? 1 : 0;
		re.impeached = league.ImpeachTime != 0 ? 1 : 0;
		re.start_time = league.ImpeachTime;
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A member with the appoint right (to raise) or the demotion right (to lower) gives another member
	/// a rank below its own, while LEAGUE_CONFIG's level has room at that rank (caste_2_num ...
	/// caste_4_num): LeagueCommission_Re, the member's LEAGUE_INFO_NOTIFY and the league to the members;
	/// else ERR_LEAGUE_NO_RIGHT or ERR_LEAGUE_CASTE_FULL.
	/// </summary>
	private static void OnCommission(GameServer server, ServerLink link, LeagueCommission commission)
	{
		League league = Find(server, link.Role.LeagueId);
		ServerRole target = Member(league, commission.target_player_id);
		LeagueCommission_Re re = new LeagueCommission_Re();
		re.roleid = link.Role.Id;
		re.target_player_id = commission.target_player_id;
		re.caste = commission.caste;
		LEAGUE_RIGHTS right = target != null && commission.caste > target.LeagueCaste ? LEAGUE_RIGHTS.LEAGUE_PR_APPOINT : LEAGUE_RIGHTS.LEAGUE_PR_DEMOTION;
		if (target == null || !HasRight(league, link.Role, right) || target.LeagueCaste >= link.Role.LeagueCaste
			|| commission.caste >= link.Role.LeagueCaste || commission.caste == target.LeagueCaste)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (CountCaste(league, commission.caste) >= MaxCaste(league, commission.caste))
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_CASTE_FULL;
		}
		else
		{
			Broadcast(server, league, LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTE_CHANGED, link.Role, target, target.LeagueCaste, commission.caste);
			SetCaste(server, league, target, commission.caste);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A member with the expel right puts out a member of a lower rank: LeagueExpel_Re, the member's
	/// LEAGUE_INFO_NOTIFY of no league and the league to the others; else ERR_LEAGUE_NO_RIGHT.
	/// </summary>
	private static void OnExpel(GameServer server, ServerLink link, long targetId)
	{
		League league = Find(server, link.Role.LeagueId);
		ServerRole target = Member(league, targetId);
		LeagueExpel_Re re = new LeagueExpel_Re();
		re.roleid = link.Role.Id;
		re.target_player_id = targetId;
		if (target == null || !HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_EXPEL) || target.LeagueCaste >= link.Role.LeagueCaste)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			Leave(server, league, target);
			Broadcast(server, league, LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_EXPELED, link.Role, target);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// The leader hands the league to another member, and becomes a member itself: LeagueDemise_Re,
	/// both ranks' LEAGUE_INFO_NOTIFY and the league to the members; else ERR_LEAGUE_NO_RIGHT.
	/// </summary>
	private static void OnDemise(GameServer server, ServerLink link, long targetId)
	{
		League league = Find(server, link.Role.LeagueId);
		ServerRole target = Member(league, targetId);
		LeagueDemise_Re re = new LeagueDemise_Re();
		re.roleid = link.Role.Id;
		re.target_player_id = targetId;
		if (target == null || target == link.Role || link.Role.LeagueCaste != (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			link.Role.LeagueCaste = (byte)LEAGUE_CASTES.CASTE_MEMBER;
			server.SendGameData(link, InfoNotify(link.Role));
			SetCaste(server, league, target, (byte)LEAGUE_CASTES.CASTE_CHAIRMAN);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// An officer below the leader gives up its post and is a member again: LeagueResign_Re, its
	/// LEAGUE_INFO_NOTIFY and the league to the members; else ERR_LEAGUE_NO_RIGHT.
	/// </summary>
	private static void OnResign(GameServer server, ServerLink link)
	{
		League league = Find(server, link.Role.LeagueId);
		LeagueResign_Re re = new LeagueResign_Re();
		re.roleid = link.Role.Id;
		if (league == null || link.Role.LeagueCaste <= (byte)LEAGUE_CASTES.CASTE_MEMBER || link.Role.LeagueCaste == (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else
		{
			SetCaste(server, league, link.Role, (byte)LEAGUE_CASTES.CASTE_MEMBER);
		}
		server.Send(link.Session, re);
	}

	// a member below the leader leaves: it is told it has no league, the others are sent the
	// league; the leader's own is not answered (it dismisses the league instead)
	private static void OnWithdraw(GameServer server, ServerLink link)
	{
		League league = Find(server, link.Role.LeagueId);
		if (league != null && link.Role.LeagueCaste != (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
		{
			Leave(server, league, link.Role);
		}
	}

	// the leader dismisses the league (it stays, marked, until restored), or restores it; the
	// members are sent the league; anyone else's is not answered
	private static void OnDismiss(GameServer server, ServerLink link, bool dismiss)
	{
		League league = Find(server, link.Role.LeagueId);
		if (league != null && link.Role.LeagueCaste == (byte)LEAGUE_CASTES.CASTE_CHAIRMAN && ((league.Status & STATUS_DISMISSING) == 0) == dismiss)
		{
			league.Status ^= STATUS_DISMISSING;
			league.DismissTime = dismiss ? GameServer.Now() : 0;
			SendToMembers(server, league);
		}
	}

	// the member takes the rank: it and the others in its world are told, the members are sent the league
	private static void SetCaste(GameServer server, League league, ServerRole member, byte caste)
	{
		member.LeagueCaste = caste;
		ServerLink link = server.FindInWorld(member.InstanceId, member.Id);
		if (link != null)
		{
			server.SendGameData(link, InfoNotify(member));
			SendBuffs(server, link);
		}
		SendToMembers(server, league);
	}

	// the member leaves the league: it is told it has none, the others are sent the league
	private static void Leave(GameServer server, League league, ServerRole member)
	{
		league.Members.Remove(member);
		member.LeagueId = 0;
		member.LeagueCaste = 0;
		ServerLink link = server.FindInWorld(member.InstanceId, member.Id);
		if (link != null)
		{
			server.SendGameData(link, InfoNotify(member));
		}
		SendToMembers(server, league);
	}

	private static ServerRole Member(League league, long id)
	{
		if (league != null)
		{
			foreach (ServerRole member in league.Members)
			{
				if (member.Id == id)
				{
					return member;
				}
			}
		}
		return null;
	}

	private static ServerRole Chairman(League league)
	{
		foreach (ServerRole member in league.Members)
		{
			if (member.LeagueCaste == (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
			{
				return member;
			}
		}
		return league.Members[0];
	}

	private static int CountCaste(League league, byte caste)
	{
		int count = 0;
		foreach (ServerRole member in league.Members)
		{
			if (member.LeagueCaste == caste)
			{
				count++;
			}
		}
		return count;
	}

	// how many of that rank the league's level holds (LEAGUE_CONFIG caste_2_num - caste_4_num; any
	// number of members and reserves)
	private static int MaxCaste(League league, byte caste)
	{
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		LEAGUE_CONFIG.league_level_up up = config.league_level_ups[league.Level - 1];
		switch ((LEAGUE_CASTES)caste)
		{
			case LEAGUE_CASTES.CASTE_ELITE:
				return (int)up.caste_2_num;
			case LEAGUE_CASTES.CASTE_LAWMAN:
				return (int)up.caste_3_num;
			case LEAGUE_CASTES.CASTE_VICECHAIRMAN:
				return (int)up.caste_4_num;
		}
		return int.MaxValue;
	}

	/// <summary>
	/// What the league asks of the role for the skill's next level (from level): -1 where it may not
	/// learn it, else the contribution that level's learn record asks (upgradeContribute). A skill of
	/// LEAGUE_CONFIG's league_skills is learnt by a member of the rank it asks, to the level its
	/// league's level allows (league_level_skill_level_max); any other skill asks nothing.
	/// </summary>
	public static int SkillContribution(GameServer server, ServerRole role, int skillId, int level, SkillExpTypes.SKILL_LEARN learn)
	{
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		LEAGUE_CONFIG.league_skill skill = LeagueSkill(config, skillId);
		if (skill == null)
		{
			return 0;
		}
		League league = Find(server, role.LeagueId);
		int cost = learn != null && level >= 1 && level - 1 < learn.upgradeContribute.Length ? learn.upgradeContribute[level - 1] : 0;
		if (league == null || role.LeagueCaste < skill.require_league_caste || league.Level > config.league_level_skill_level_max.Length
			|| level >= config.league_level_skill_level_max[league.Level - 1] || role.LeagueContribution < cost)
		{
			return -1;
		}
		return cost;
	}

	// LEAGUE_CONFIG's guild skill of that id, or null
	private static LEAGUE_CONFIG.league_skill LeagueSkill(LEAGUE_CONFIG config, int skillId)
	{
		for (int i = 0; config != null && skillId != 0 && i < config.league_skills.Length; i++)
		{
			if (config.league_skills[i].skill_id == skillId)
			{
				return config.league_skills[i];
			}
		}
		return null;
	}

	// a skill learnt: a guild skill's contribution is spent and its buff given
	public static void SkillLearnt(GameServer server, ServerLink link, int skillId, int contribution)
	{
		if (LeagueSkill(ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG, skillId) != null)
		{
			TakeContribution(server, link, contribution);
			SendBuffs(server, link);
		}
	}

	/// <summary>
	/// The role's buffs (OBJECT_BUFF_NOTIFY, the whole list): in a league, the buff of each guild
	/// skill it has learnt (LEAGUE_CONFIG league_skills buff_id, at the skill's level), which makes
	/// the skill active; none out of a league.
	/// </summary>
	private static void SendBuffs(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		List<int[]> buffs = new List<int[]>();
		for (int i = 0; config != null && Find(server, role.LeagueId) != null && i < config.league_skills.Length; i++)
		{
			int level;
			if (config.league_skills[i].skill_id != 0 && role.Skills.TryGetValue((int)config.league_skills[i].skill_id, out level) && level > 0)
			{
				buffs.Add(new int[] { (int)config.league_skills[i].buff_id, level });
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_OBJECT_BUFF_NOTIFY);
		os.marshal(role.Id);
		os.marshal(buffs.Count);
		foreach (int[] buff in buffs)
		{
			os.marshal(buff[1]);
			os.marshal(0);						// no persist time
			os.marshal((ushort)buff[0]);
			os.marshal(0);						// no end
			os.marshal(role.Id);
		}
		server.SendGameData(link, os);
	}

	// the role spends contribution (a learnt guild skill's or its welfare's), and is told
	private static void TakeContribution(GameServer server, ServerLink link, int contribution)
	{
		if (contribution > 0)
		{
			link.Role.LeagueContribution -= contribution;
			SendContribution(server, link);
		}
	}

	/// <summary>
	/// A member gathers a league boss's summoning stone (LEAGUE_ACTIVITY_CONFIG mine_id) while it holds
	/// that boss's guide task: with the summon right, fewer calls of it than call_times_per_week, no
	/// boss of the league standing, and the boss's cost_kp in its contribution and cost_league_repu_money
	/// in the league's funds, these are taken, the task is done, and the boss (the settings' LeagueBoss
	/// of its boss_id) stands where the member does: a monster of every member who is in that instance
	/// (one for all), and LEAGUE_BOSS_ACTIVITY_INFO (483) of its boss_war_time to the members in the world.
	/// Anything else leaves the state as it was.
	/// </summary>
	public static void MineGathered(GameServer server, ServerLink link, uint mineTid)
	{
		ServerRole role = link.Role;
		League league = Find(server, role.LeagueId);
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		for (int i = 0; league != null && config != null && i < config.arr_league_boss.Length; i++)
		{
			LEAGUE_ACTIVITY_CONFIG.LeagueBoss boss = config.arr_league_boss[i];
			ServerWorld.Npc kind = server.Settings.LeagueBosses.Find(delegate(ServerWorld.Npc n) { return n.Tid == boss.boss_id; });
			int calls;
			league.BossCalls.TryGetValue(boss.boss_id, out calls);
			if (boss.mine_id != mineTid || kind == null || !role.Tasks.ContainsKey(boss.guide_task_id)
				|| !HasRight(league, role, LEAGUE_RIGHTS.LEAGUE_PR_SUMMON_BOSS) || calls >= boss.call_times_per_week
				|| (league.Boss != null && league.Boss.Hp > 0) || role.LeagueContribution < boss.cost_kp
				|| league.Reputations[REPUTATION_FUNDS] < boss.cost_league_repu_money)
			{
				continue;
			}
			league.BossCalls[boss.boss_id] = calls + 1;
			league.Reputations[REPUTATION_FUNDS] -= boss.cost_league_repu_money;
			TakeContribution(server, link, boss.cost_kp);
			ServerProg.Claim(server, link, boss.guide_task_id);
			server.SendGameData(link, ServerProg.TaskData(role));
			league.Boss = kind.Copy((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(LEAGUE_BOSS_NPC + i));
			league.Boss.Instance = role.InstanceId;
			league.Boss.X = role.PosX;
			league.Boss.Y = role.PosY;
			league.Boss.Z = role.PosZ;
			OctetsStreamLE os = ServerGameData.Command(S2C_LEAGUE_BOSS_ACTIVITY_INFO);
			os.marshal(boss.boss_id);
			os.marshal(boss.boss_war_time);
			foreach (ServerRole member in league.Members)
			{
				ServerLink other = server.FindInWorld(member.InstanceId, member.Id);
				if (other != null)
				{
					ServerWorld.AddNpc(server, other, league.Boss);
					server.SendGameData(other, os);
				}
			}
			SendToMembers(server, league);
			return;
		}
	}

	// the league's boss fell: the other members who see it see it die, and its kill counts (the
	// league to the members)
	public static void BossKilled(GameServer server, ServerLink link, ServerWorld.Npc boss)
	{
		League league = Find(server, link.Role.LeagueId);
		if (league == null || league.Boss != boss)
		{
			return;
		}
		for (int i = 0; i < league.Members.Count; i++)
		{
			ServerLink other = league.Members[i] != link.Role ? server.FindInWorld(boss.Instance, league.Members[i].Id) : null;
			if (other != null)
			{
				server.SendGameData(other, ServerWorld.NpcDied(boss.Id, link.Role.Id));
			}
		}
		int kills;
		league.BossKills.TryGetValue(boss.Tid, out kills);
		league.BossKills[boss.Tid] = kills + 1;
		SendToMembers(server, league);
	}

	// the role's contribution as PLAYER_CHANGE_REPUTATION (PLAYER_REPU_CONTRIBUTION)
	private static void SendContribution(GameServer server, ServerLink link)
	{
		OctetsStreamLE os = ServerGameData.Command(ServerProg.S2C_PLAYER_CHANGE_REPUTATION);
		os.marshal((int)UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION);
		os.marshal(link.Role.LeagueContribution);
		os.marshal((byte)0);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A member takes its rank's daily welfare once a day: LEAGUE_CONFIG's league_caste_skill_items
	/// of its rank, that many guild skill books (caste_skill_item_id) for that much contribution.
	/// GAIN_LEAGUE_SKILL_ITEM_RE 0 with the bag and GET_LEAGUE_SKILL_ITEM_INFO_RE; one out of a
	/// league, of no welfare rank, taken today, short of contribution or of bag room is refused with
	/// ERR_INVALID_OPERATION.
	/// </summary>
	private static void OnGainSkillItem(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		int caste = role.LeagueCaste - 1;
		GS_ERROR res = GS_ERROR.ERR_INVALID_OPERATION;
		if (config != null && Find(server, role.LeagueId) != null && caste >= 0 && caste < config.league_caste_skill_items.Length
			&& role.WelfareDay != System.DateTime.Today)
		{
			LEAGUE_CONFIG.league_caste_skill_item welfare = config.league_caste_skill_items[caste];
			if (welfare.item_num > 0 && role.LeagueContribution >= welfare.league_repu
				&& role.AddItem(config.caste_skill_item_id, welfare.item_num))
			{
				role.WelfareDay = System.DateTime.Today;
				role.WelfareCaste = role.LeagueCaste;
				TakeContribution(server, link, welfare.league_repu);
				ServerItem.SendChanged(server, link);
				res = GS_ERROR.ERR_SUCCESS;
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_GAIN_LEAGUE_SKILL_ITEM_RE);
		os.marshal((int)res);
		server.SendGameData(link, os);
		server.SendGameData(link, SkillItemInfo(role));
	}

	// whether the role took its welfare today and as which rank, its rank and league now
	private static OctetsStreamLE SkillItemInfo(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_GET_LEAGUE_SKILL_ITEM_INFO_RE);
		os.marshal((byte)(role.WelfareDay == System.DateTime.Today ? 1 : 0));
		os.marshal(role.WelfareCaste);
		os.marshal(role.LeagueId != 0 ? role.LeagueCaste : (byte)0);
		os.marshal(role.LeagueId);
		return os;
	}

	// the end of the dinner sitting of LEAGUE_ACTIVITY_CONFIG that runs now (its weekday 1-7 today,
	// between its start and end), or DateTime.MinValue out of the sittings
	private static System.DateTime DinnerSitting(LEAGUE_ACTIVITY_CONFIG config)
	{
		System.DateTime now = System.DateTime.Now;
		int today = now.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
		WEEKDAY_TIME[] starts = { config.banquet_start_time, config.banquet_start_time1 };
		WEEKDAY_TIME[] ends = { config.banquet_end_time, config.banquet_end_time1 };
		for (int i = 0; i < starts.Length; i++)
		{
			System.DateTime start = now.Date.AddSeconds(starts[i].hour * 3600 + starts[i].minute * 60 + starts[i].second);
			System.DateTime end = now.Date.AddSeconds(ends[i].hour * 3600 + ends[i].minute * 60 + ends[i].second);
			if (starts[i].weekday == today && now > start && now < end)
			{
				return end;
			}
		}
		return System.DateTime.MinValue;
	}

	/// <summary>
	/// A member asks for a league activity (the client does at the record's times): in a dinner
	/// sitting of LEAGUE_ACTIVITY_CONFIG, a LeagueBroadcast LEAGUE_MSG_SET_ACTIVITY of the dinner,
	/// held (status 1: who held it, where and on which line) or not yet; in the war's time, of the
	/// war map the league chose (status 1) or none yet. Out of those times, and for the boss (no
	/// command of the client summons one), it is not answered.
	/// </summary>
	private static void OnGetActivity(GameServer server, ServerLink link, int type)
	{
		League league = Find(server, link.Role.LeagueId);
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		if (league != null && config != null && type == (int)UELeagueActivityMan.LeagueActivityType.Dinner
			&& DinnerSitting(config) != System.DateTime.MinValue)
		{
			server.Send(link.Session, DinnerBroadcast(league, DinnerSitting(config)));
		}
		else if (league != null && config != null && type == (int)UELeagueActivityMan.LeagueActivityType.War
			&& WarTime(config) != System.DateTime.MinValue)
		{
			server.Send(link.Session, WarBroadcast(league, WarTime(config)));
		}
	}

	// LEAGUE_MSG_SET_ACTIVITY of the league's dinner in the sitting that ends then
	private static LeagueBroadcast DinnerBroadcast(League league, System.DateTime end)
	{
		bool held = league.DinnerLevel > 0 && league.DinnerEnd == end;
		LeagueBroadcast broadcast = new LeagueBroadcast();
		broadcast.msginfo.category = (int)LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY;
		broadcast.msginfo.role_name = Octets.wrap(held ? league.DinnerHolder.Name : "", "UNICODE");
		OctetsStream data = new OctetsStream();
		data.marshal(GameServer.Now());
		data.marshal((byte)UELeagueActivityMan.LeagueActivityType.Dinner);
		data.marshal(held ? league.DinnerLine : 0);		// the line the client goes to (UELeagueUtils reads it as endTime)
		data.marshal((uint)(held ? league.DinnerInstance : 0));
		for (int i = 0; i < 3; i++)
		{
			data.marshal(held ? league.DinnerPos[i] : 0f);
		}
		data.marshal((byte)(held ? 1 : 0));
		data.marshal(held ? league.DinnerHolder.LeagueCaste : (byte)0);
		broadcast.msginfo.data = data;
		return broadcast;
	}

	// the end of the league war of LEAGUE_ACTIVITY_CONFIG that runs now (today one of its
	// freewar_start_week, between freewar_start_time and freewar_end_time), or DateTime.MinValue
	private static System.DateTime WarTime(LEAGUE_ACTIVITY_CONFIG config)
	{
		System.DateTime now = System.DateTime.Now;
		int today = now.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
		WEEKDAY_TIME start = config.freewar_start_time;
		WEEKDAY_TIME end = config.freewar_end_time;
		System.DateTime from = now.Date.AddSeconds(start.hour * 3600 + start.minute * 60 + start.second);
		System.DateTime to = now.Date.AddSeconds(end.hour * 3600 + end.minute * 60 + end.second);
		if (System.Array.IndexOf(config.freewar_start_week, today) >= 0 && now > from && now < to)
		{
			return to;
		}
		return System.DateTime.MinValue;
	}

	// LEAGUE_MSG_SET_ACTIVITY of the war map the league chose for the war that ends then (status 1), or none yet
	private static LeagueBroadcast WarBroadcast(League league, System.DateTime end)
	{
		bool chosen = league.WarMap != 0 && league.WarEnd == end;
		LeagueBroadcast broadcast = new LeagueBroadcast();
		broadcast.msginfo.category = (int)LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY;
		broadcast.msginfo.role_name = Octets.wrap(Chairman(league).Name, "UNICODE");
		OctetsStream data = new OctetsStream();
		data.marshal(GameServer.Now());
		data.marshal((byte)UELeagueActivityMan.LeagueActivityType.War);
		data.marshal(chosen ? league.WarLine : 0);
		data.marshal((uint)(chosen ? league.WarMap : 0));
		for (int i = 0; i < 3; i++)
		{
			data.marshal(0f);				// the client takes the map's leagueWarPoint
		}
		data.marshal((byte)(chosen ? 1 : 0));
		data.marshal(Chairman(league).LeagueCaste);
		broadcast.msginfo.data = data;
		return broadcast;
	}

	/// <summary>
	/// A member with the war right (LEAGUE_PR_FREEWAR_APPLY), in the war's time, chooses one of the
	/// war's maps (settings.xml's LeagueWar) and its line for the league: each member in the world
	/// is sent the choice (LEAGUE_MSG_SET_ACTIVITY, its push). Anything else is not answered (the
	/// client has no reply for it) and leaves the choice as it was.
	/// </summary>
	private static void OnSetWarMap(GameServer server, ServerLink link, SetLeagueActivity set)
	{
		League league = Find(server, link.Role.LeagueId);
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		System.DateTime end = config != null ? WarTime(config) : System.DateTime.MinValue;
		if (league == null || end == System.DateTime.MinValue || set.activity_type != (int)UELeagueActivityMan.LeagueActivityType.War
			|| !server.Settings.LeagueWarMaps.Contains(set.inst_id) || !HasRight(league, link.Role, LEAGUE_RIGHTS.LEAGUE_PR_FREEWAR_APPLY))
		{
			return;
		}
		if (league.WarEnd != end)
		{
			KeepMapOwners(server);
			league.WarKills.Clear();
			league.WarResults.Clear();
		}
		league.WarMap = set.inst_id;
		league.WarLine = set.line_id;
		league.WarEnd = end;
		foreach (ServerRole member in league.Members)
		{
			ServerLink other = server.FindInWorld(member.InstanceId, member.Id);
			if (other != null)
			{
				server.Send(other.Session, WarBroadcast(league, end));
			}
		}
	}

	// the league war's configuration (cfg_type 1): GetLeagueActivityCfg_Re with the seconds to the
	// next purgatory war (LEAGUE_ACTIVITY_CONFIG purgatory_war_start_weekday at freewar_start_time);
	// other types are not the league's
	private static bool OnGetActivityConfig(GameServer server, ServerLink link, uint type)
	{
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		if (type != 1 || config == null)
		{
			return false;
		}
		System.DateTime now = System.DateTime.Now;
		int today = now.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
		WEEKDAY_TIME start = config.freewar_start_time;
		System.DateTime next = now.Date.AddDays((config.purgatory_war_start_weekday - today + 7) % 7)
			.AddSeconds(start.hour * 3600 + start.minute * 60 + start.second);
		if (next < now)
		{
			next = next.AddDays(7);
		}
		GetLeagueActivityCfg_Re re = new GetLeagueActivityCfg_Re();
		re.remain_time = (int)(next - now).TotalSeconds;
		server.Send(link.Session, re);
		SendWarResult(server, link, config);
		return true;
	}

	/// <summary>
	/// A role killed in the war's time by a member of a league at war (it chose a war map), of no
	/// league or another one, counts for that member (ServerHud.Kill calls this).
	/// </summary>
	public static void OnKill(GameServer server, ServerLink link, long killerId)
	{
		ServerRole killer = server.FindRole(killerId);
		League league = killer != null ? Find(server, killer.LeagueId) : null;
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		if (league == null || config == null || league.WarMap == 0 || league.WarEnd != WarTime(config)
			|| link.Role.LeagueId == league.Id)
		{
			return;
		}
		int kills;
		league.WarKills.TryGetValue(killerId, out kills);
		league.WarKills[killerId] = kills + 1;
	}

	// the league's members who killed in its war, most kills first (score: the kills)
	private static OctetsStreamLE KillerTopList(League league)
	{
		List<KeyValuePair<long, int>> kills = new List<KeyValuePair<long, int>>(league.WarKills);
		kills.Sort(delegate(KeyValuePair<long, int> a, KeyValuePair<long, int> b) { return b.Value.CompareTo(a.Value); });
		OctetsStreamLE os = ServerGameData.Command(S2C_LEAGUE_KILLER_TOPLIST);
		os.marshal(league.Id);
		os.marshal(kills.Count);
		foreach (KeyValuePair<long, int> kill in kills)
		{
			ServerRole member = Member(league, kill.Key);
			os.marshal(member != null ? (int)member.Prof : 0);
			os.marshal(member != null ? (int)member.Gender : 0);
			os.marshal(member != null ? member.Name : "");
			os.marshal(kill.Value);
			os.marshal(kill.Value);
			os.marshal(kill.Key);
		}
		return os;
	}

	/// <summary>
	/// Once the war its league fought has ended, a member is told its result once: its kills as
	/// the score, the KP of its place among the league's killers (LEAGUE_ACTIVITY_CONFIG
	/// free_war_award_kp, the first free_war_award_threshold places), which its contribution gains,
	/// and the league of the most kills on that map the winner. The stand-in's war gives no
	/// experience.
	/// </summary>
	private static void SendWarResult(GameServer server, ServerLink link, LEAGUE_ACTIVITY_CONFIG config)
	{
		ServerRole role = link.Role;
		League league = Find(server, role.LeagueId);
		if (league == null || league.WarMap == 0 || league.WarEnd > System.DateTime.Now || league.WarResults.Contains(role.Id))
		{
			return;
		}
		league.WarResults.Add(role.Id);
		int kills;
		league.WarKills.TryGetValue(role.Id, out kills);
		int place = 0;
		foreach (int other in league.WarKills.Values)
		{
			place += other > kills ? 1 : 0;
		}
		int kp = kills > 0 && place < config.free_war_award_threshold && place < config.free_war_award_kp.Length ? config.free_war_award_kp[place] : 0;
		League winner = Winner(server, league);
		role.LeagueContribution += kp;
		SendContribution(server, link);
		OctetsStreamLE os = ServerGameData.Command(S2C_LEAGUE_FREE_WAR_RESULT);
		os.marshal(0);
		os.marshal(kills);
		os.marshal(kp);
		os.marshal((int)winner.Id);
		server.SendGameData(link, os);
	}

	// the league of the most kills in the war the league fought (on its map, ending with it), itself on a tie
	private static League Winner(GameServer server, League league)
	{
		League winner = league;
		foreach (League other in Leagues(server))
		{
			if (other.WarMap == league.WarMap && other.WarEnd == league.WarEnd && Total(other.WarKills) > Total(winner.WarKills))
			{
				winner = other;
			}
		}
		return winner;
	}

	// each war that has ended, later than the one kept for its map, leaves its winner holding the map
	private static Dictionary<int, KeyValuePair<System.DateTime, League>> KeepMapOwners(GameServer server)
	{
		lock (sMapOwners)
		{
			Dictionary<int, KeyValuePair<System.DateTime, League>> owners;
			if (!sMapOwners.TryGetValue(server, out owners))
			{
				owners = new Dictionary<int, KeyValuePair<System.DateTime, League>>();
				sMapOwners.Add(server, owners);
			}
			foreach (League league in Leagues(server))
			{
				KeyValuePair<System.DateTime, League> kept;
				if (league.WarMap != 0 && league.WarEnd <= System.DateTime.Now
					&& (!owners.TryGetValue(league.WarMap, out kept) || kept.Key < league.WarEnd))
				{
					owners[league.WarMap] = new KeyValuePair<System.DateTime, League>(league.WarEnd, Winner(server, league));
				}
			}
			return owners;
		}
	}

	/// <summary>
	/// GetMapOwnerLeague_Re: each war map held, by the league that won the last war on it that has ended.
	/// </summary>
	private static GetMapOwnerLeague_Re MapOwners(GameServer server)
	{
		GetMapOwnerLeague_Re re = new GetMapOwnerLeague_Re();
		foreach (KeyValuePair<int, KeyValuePair<System.DateTime, League>> owner in KeepMapOwners(server))
		{
			MapOwnerLeague info = new MapOwnerLeague();
			info.map_id = owner.Key;
			info.league_id = owner.Value.Value.Id;
			info.league_name = Octets.wrap(owner.Value.Value.Name, "UNICODE");
			re.owners.Add(info);
		}
		return re;
	}

	// LeagueBriefInfoGet_Re: the league's id, name, level and status, or ERR_LEAGUE_NOT_FOUND
	private static LeagueBriefInfoGet_Re BriefInfo(GameServer server, long id)
	{
		League league = Find(server, id);
		LeagueBriefInfoGet_Re re = new LeagueBriefInfoGet_Re();
		if (league == null)
		{
			re.retcode = (int)NET_ERROR.ERR_LEAGUE_NOT_FOUND;
			return re;
		}
		re.league_info.league_id = league.Id;
		re.league_info.league_name = Octets.wrap(league.Name, "UNICODE");
		re.league_info.level = league.Level;
		re.league_info.status = league.Status;
		return re;
	}

	private static int Total(Dictionary<long, int> kills)
	{
		int total = 0;
		foreach (int n in kills.Values)
		{
			total += n;
		}
		return total;
	}

	/// <summary>
	/// A member with the dinner right, in a dinner sitting, holds the league's dinner where it stands,
	/// or raises its level, up to LEAGUE_ACTIVITY_CONFIG's banquet_level_max, for
	/// banquet_levelup_cash_required cash; it gains banquet_donate_exp experience, and each member
	/// in the world is sent the held dinner (LEAGUE_MSG_SET_ACTIVITY, its push). Anything else is not
	/// answered (the client has no reply for it) and leaves the state as it was.
	/// </summary>
	private static void OnDinnerDonate(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		League league = Find(server, role.LeagueId);
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		System.DateTime end = config != null ? DinnerSitting(config) : System.DateTime.MinValue;
		if (league == null || end == System.DateTime.MinValue || !HasRight(league, role, LEAGUE_RIGHTS.LEAGUE_PR_DINNER_APPLY)
			|| role.Cash < config.banquet_levelup_cash_required)
		{
			return;
		}
		if (league.DinnerEnd != end)
		{
			league.DinnerEnd = end;
			league.DinnerLevel = 0;
		}
		if (league.DinnerLevel >= config.banquet_level_max)
		{
			return;
		}
		if (league.DinnerLevel == 0)
		{
			league.DinnerHolder = role;
			league.DinnerInstance = role.InstanceId;
			league.DinnerLine = role.Line;
			league.DinnerPos = new float[] { role.PosX, role.PosY, role.PosZ };
		}
		league.DinnerLevel++;
		role.Cash -= config.banquet_levelup_cash_required;
		ServerItem.SendChanged(server, link);
		ServerHud.GiveExp(server, link, config.banquet_donate_exp, UEGSS2CReceiveExp.ReasonType.TASK, 0, 0f, 0f);
		foreach (ServerRole member in league.Members)
		{
			ServerLink other = server.FindInWorld(member.InstanceId, member.Id);
			if (other != null)
			{
				server.Send(other.Session, DinnerBroadcast(league, end));
			}
		}
	}

	/// <summary>
	/// The altars of a role in a league: each day ALTARS of them get an offering each, drawn by weight
	/// from the SACRIFICE_CONFIGs of the role's level, no two alike. An altar asked (0 up) takes its
	/// offering's items from the bag and is done: the bag, SACRIFICE_RE (179, no helper); an altar
	/// done or with no offering, or too few items, is left as it was. SACRIFICE_DATA (178) follows.
	/// </summary>
	private static void OnSacrifice(GameServer server, ServerLink link, int altar)
	{
		ServerRole role = link.Role;
		if (role.Sacrifices == null || role.SacrificeDay != System.DateTime.Today)
		{
			List<SACRIFICE_CONFIG> configs = new List<SACRIFICE_CONFIG>();
			List<int> ids = new List<int>();
			SACRIFICE_CONFIG config;
			for (uint id = SACRIFICE_CONFIG_FIRST; (config = ServerItem.Record(id, ID_SPACE.ID_SPACE_CONFIG) as SACRIFICE_CONFIG) != null; id++)
			{
				if (role.Level >= config.info.LevelMin && role.Level <= config.info.LevelMax && config.info.Weight > 0)
				{
					configs.Add(config);
					ids.Add((int)id);
				}
			}
			role.Sacrifices = new int[ALTAR_SLOTS];
			role.SacrificesDone = new bool[ALTAR_SLOTS];
			role.SacrificeTokens = new int[ALTAR_SLOTS];
			role.SacrificeDay = System.DateTime.Today;
			for (int i = 0; i < ALTARS && configs.Count > 0; i++)
			{
				int total = 0;
				foreach (SACRIFICE_CONFIG c in configs)
				{
					total += c.info.Weight;
				}
				int roll = sRandom.Next(total);
				int pick = 0;
				while (roll >= configs[pick].info.Weight)
				{
					roll -= configs[pick++].info.Weight;
				}
				role.Sacrifices[i] = ids[pick];
				configs.RemoveAt(pick);
				ids.RemoveAt(pick);
			}
		}
		if (altar >= 0 && altar < ALTAR_SLOTS && role.Sacrifices[altar] != 0 && !role.SacrificesDone[altar])
		{
			SACRIFICE_CONFIG config = (SACRIFICE_CONFIG)ServerItem.Record((uint)role.Sacrifices[altar], ID_SPACE.ID_SPACE_CONFIG);
			if (role.TakeItem(config.info.ItemId, config.info.ItemCount))
			{
				role.SacrificesDone[altar] = true;
				ServerItem.SendChanged(server, link);
				server.SendGameData(link, SacrificeRe(altar, 0L));
			}
		}
		server.SendGameData(link, SacrificeData(role));
	}

	/// <summary>
	/// A member asks its league's help with an altar of today not done nor asked before: the altar
	/// gets a token, and the members in the world are sent the league chat's MSG_LEAGUE_HELP_SACRIFICE
	/// (the asker, the altar, its offering, the time, the asker's name, the token), whose link helps
	/// (HelpSacrifice). Else not answered.
	/// </summary>
	private static void OnReleaseSacrificeHelp(GameServer server, ServerLink link, int altar)
	{
		ServerRole role = link.Role;
		League league = Find(server, role.LeagueId);
		if (league == null || role.Sacrifices == null || role.SacrificeDay != System.DateTime.Today || altar < 0 || altar >= ALTAR_SLOTS
			|| role.Sacrifices[altar] == 0 || role.SacrificesDone[altar] || role.SacrificeTokens[altar] != 0)
		{
			return;
		}
		role.SacrificeTokens[altar] = sRandom.Next(1, int.MaxValue);
		SendLeagueChat(server, league, CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE, SacrificeLine(role, altar, role.Sacrifices[altar]).marshal(role.SacrificeTokens[altar]));
	}

	/// <summary>
	/// A member helps another of its league with the altar the token names: the helper's items pay the
	/// offering and the altar is done: the helper's bag and HelpSacrifice_Re, the owner's SACRIFICE_RE
	/// with the helper and SACRIFICE_DATA, and the league chat's MSG_LEAGUE_HELP_SACRIFICE_RE (the
	/// helper, the altar, its offering, the time, both names). No such help asked of its league, one
	/// done, or too few items: premise_not_enough, nothing taken.
	/// </summary>
	private static void OnHelpSacrifice(GameServer server, ServerLink link, HelpSacrifice help)
	{
		ServerRole role = link.Role;
		ServerRole owner = server.FindRole(help.target_rid);
		League league = Find(server, role.LeagueId);
		int altar = league != null && owner != null && owner != role && owner.LeagueId == league.Id && owner.SacrificeDay == System.DateTime.Today
			&& owner.SacrificeTokens != null && help.token != 0 ? System.Array.IndexOf(owner.SacrificeTokens, help.token) : -1;
		HelpSacrifice_Re re = new HelpSacrifice_Re();
		re.roleid = role.Id;
		re.target_rid = help.target_rid;
		re.token = help.token;
		SACRIFICE_CONFIG config = altar >= 0 && !owner.SacrificesDone[altar] ? (SACRIFICE_CONFIG)ServerItem.Record((uint)owner.Sacrifices[altar], ID_SPACE.ID_SPACE_CONFIG) : null;
		if (config == null || !role.TakeItem(config.info.ItemId, config.info.ItemCount))
		{
			re.retcode = (int)NET_ERROR.premise_not_enough;
			server.Send(link.Session, re);
			return;
		}
		re.altar_id = (byte)altar;
		re.sacrifice_tid = owner.Sacrifices[altar];
		owner.SacrificesDone[altar] = true;
		ServerItem.SendChanged(server, link);
		server.Send(link.Session, re);
		ServerLink ownerLink = server.FindInWorld(owner.InstanceId, owner.Id);
		if (ownerLink != null)
		{
			server.SendGameData(ownerLink, SacrificeRe(altar, role.Id));
			server.SendGameData(ownerLink, SacrificeData(owner));
		}
		SendLeagueChat(server, league, CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE_RE, SacrificeLine(role, altar, owner.Sacrifices[altar]).marshal(owner.Name));
	}

	// the start of a league chat's sacrifice line: the role, the altar, its offering, the time, the role's name
	private static OctetsStreamLE SacrificeLine(ServerRole role, int altar, int sacrifice)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(role.Id);
		os.marshal(altar);
		os.marshal(sacrifice);
		os.marshal((long)GameServer.Now());
		os.marshal(role.Name);
		return os;
	}

	// SACRIFICE_RE: the altar done, by the helper (0 the owner itself)
	private static OctetsStreamLE SacrificeRe(int altar, long helper)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_SACRIFICE_RE);
		os.marshal(altar);
		os.marshal(helper);
		return os;
	}

	// a league record (UELeagueUtils.FormatLeagueMessage) of what the role did to the affected one:
	// its time, then the record's own values (a caste change's old and new rank), to each member in
	// the world, which shows it in the league chat and DlgLeagueRecord
	private static void Broadcast(GameServer server, League league, LEAGUE_MESSAGE_CATEGORY category, ServerRole role, ServerRole affect, params byte[] values)
	{
		LeagueBroadcast broadcast = new LeagueBroadcast();
		broadcast.msginfo.category = (int)category;
		broadcast.msginfo.role_name = Octets.wrap(role.Name, "UNICODE");
		broadcast.msginfo.affect_id = affect.Id;
		broadcast.msginfo.affect_name = Octets.wrap(affect.Name, "UNICODE");
		OctetsStream data = new OctetsStream();
		data.marshal(GameServer.Now());
		foreach (byte value in values)
		{
			data.marshal(value);
		}
		broadcast.msginfo.data = data;
		foreach (ServerRole member in league.Members)
		{
			ServerLink other = server.FindInWorld(member.InstanceId, member.Id);
			if (other != null)
			{
				server.Send(other.Session, broadcast);
			}
		}
	}

	// a line of the league chat from a special source (its content as the message) to each member in the world
	private static void SendLeagueChat(GameServer server, League league, CHAT_SRC_TYPE source, OctetsStreamLE content)
	{
		ChatMessage chat = new ChatMessage();
		chat.channel = (byte)UENetDef.ChatChannel.LEAGUE;
		chat.src_roleid = (long)source;
		chat.msg = new Octets(content.getBytes());
		chat.data = new Octets();
		foreach (ServerRole member in league.Members)
		{
			ServerLink other = server.FindInWorld(member.InstanceId, member.Id);
			if (other != null)
			{
				server.Send(other.Session, chat);
			}
		}
	}

	// SACRIFICE_DATA: the role's altars today
	private static OctetsStreamLE SacrificeData(ServerRole role)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_SACRIFICE_DATA);
		for (int i = 0; i < ALTAR_SLOTS; i++)
		{
			os.marshal(role.Sacrifices[i]);
			os.marshal((byte)(role.SacrificesDone[i] ? 1 : 0));
			os.marshal(0L);
		}
		os.marshal((byte)0);					// HelpTime
		os.marshal(0L);							// Refresh_timestamp
		os.marshal((byte)0);					// no chaos war entries
		return os;
	}

	// the role's rank has the right in the league: the rank the client's UELeagueDef.LEAGUE_RIGTH_DICT
	// gives it by default, up to the most
	private static bool HasRight(League league, ServerRole role, LEAGUE_RIGHTS right)
	{
		return league != null && role.LeagueId == league.Id && HasRight(league, role.LeagueCaste, right);
	}

	// the rank's rights as the league has set them (LEAGUE_RIGHT_MASK bits), else its defaults
	private static bool HasRight(League league, byte caste, LEAGUE_RIGHTS right)
	{
		int mask;
		if (league.Rights.TryGetValue(caste, out mask))
		{
			return (mask & UELeagueDef.LEAGUE_RIGHT_MASK[(int)right]) != 0;
		}
		return caste >= UELeagueDef.LEAGUE_RIGTH_DICT[(int)right, 2] && caste <= UELeagueDef.LEAGUE_RIGTH_DICT[(int)right, 1];
	}

	private static RpcDataVector<LeagueRightsInfo> RightsOf(League league)
	{
		RpcDataVector<LeagueRightsInfo> rights = new RpcDataVector<LeagueRightsInfo>();
		foreach (KeyValuePair<byte, int> right in league.Rights)
		{
			LeagueRightsInfo info = new LeagueRightsInfo();
			info.caste = right.Key;
			info.rights = right.Value;
			rights.Add(info);
		}
		return rights;
	}

	// each member in the world is sent the league
	private static void SendToMembers(GameServer server, League league)
	{
		foreach (ServerRole member in league.Members)
		{
			ServerLink link = server.FindInWorld(member.InstanceId, member.Id);
			if (link != null)
			{
				SendLeague(server, link);
			}
		}
	}

	// the role joins the league at that rank: it leaves its applications, and it and the others in
	// its world are told its league, the members in the world are sent the league
	private static void Join(GameServer server, League league, ServerRole role, byte caste)
	{
		foreach (League other in Leagues(server))
		{
			other.Applicants.Remove(role);
		}
		role.LeagueId = league.Id;
		role.LeagueCaste = caste;
		league.Members.Add(role);
		SendToMembers(server, league);
		ServerLink link = server.FindInWorld(role.InstanceId, role.Id);
		if (link != null)
		{
			server.SendGameData(link, InfoNotify(role));
			SendBuffs(server, link);
			foreach (ServerLink other in server.OthersInWorld(link))
			{
				server.SendGameData(other, InfoNotify(role));
			}
		}
	}

	// LeagueGet_Re of the role's league, or ERR_LEAGUE_NOT_FOUND when it is in none
	private static void SendLeague(GameServer server, ServerLink link)
	{
		LeagueGet_Re re = new LeagueGet_Re();
		re.roleid = link.Role.Id;
		League league = Find(server, link.Role.LeagueId);
		if (league == null)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NOT_FOUND;
			server.Send(link.Session, re);
			return;
		}
		LeagueInfo info = re.league_info;
		info.league_id = league.Id;
		info.league_name = Octets.wrap(league.Name, "UNICODE");
		info.chairman_id = Chairman(league).Id;
		info.announce = Octets.wrap(league.Announce, "UNICODE");
		info.level = league.Level;
		info.status = league.Status;
		info.dismiss_time = league.DismissTime;
		info.auto_join_switch = league.AutoJoin;
		info.auto_join_level_min = league.AutoJoinLevel;
		info.rights = RightsOf(league);
		foreach (KeyValuePair<byte, string> name in league.CasteNames)
		{
			LeagueCasteNameInfo caste = new LeagueCasteNameInfo();
			caste.caste = name.Key;
			caste.name = Octets.wrap(name.Value, "UNICODE");
			info.castenames.Add(caste);
		}
		info.reserve_members_num = CountCaste(league, (byte)LEAGUE_CASTES.CASTE_RESERVE);
		info.full_members_num = league.Members.Count - info.reserve_members_num;
		OctetsStream reputations = new OctetsStream();
		reputations.marshal(0);
		reputations.marshal(REPUTATIONS);
		foreach (int reputation in league.Reputations)
		{
			reputations.marshal(reputation);
		}
		info.reputation = reputations;
		foreach (ServerRole member in league.Members)
		{
			LeagueMemberInfo m = new LeagueMemberInfo();
			m.roleid = member.Id;
			m.name = Octets.wrap(member.Name, "UNICODE");
			m.level = (ushort)member.Level;
			m.prof = member.Prof;
			m.gender = member.Gender;
			m.caste = member.LeagueCaste;
			m.status = (byte)(server.FindInWorld(member.InstanceId, member.Id) != null ? 1 : 0);
			info.members.Add(m);
		}
		foreach (ServerRole applicant in league.Applicants)
		{
			LeagueApplyInfo a = new LeagueApplyInfo();
			a.roleid = applicant.Id;
			a.gender = applicant.Gender;
			a.level = (ushort)applicant.Level;
			a.prof = applicant.Prof;
			a.name = Octets.wrap(applicant.Name, "UNICODE");
			a.apply_time = league.ApplyTimes[applicant.Id];
			info.applys.Add(a);
		}
		LEAGUE_ACTIVITY_CONFIG config = ServerItem.Record(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_ACTIVITY_CONFIG;
		for (int i = 0; config != null && i < config.arr_league_boss.Length; i++)
		{
			int calls, kills;
			league.BossCalls.TryGetValue(config.arr_league_boss[i].boss_id, out calls);
			league.BossKills.TryGetValue(config.arr_league_boss[i].boss_id, out kills);
			LeagueBossInfo boss = new LeagueBossInfo();
			boss.call_nums = (byte)calls;
			boss.kill_nums = (byte)kills;
			info.boss_infos.Add(boss);
		}
		server.Send(link.Session, re);
	}

	// a page of the leagues, marked where the role has applied
	private static LeagueListGet_Re LeagueList(GameServer server, ServerRole role, uint page)
	{
		List<League> leagues = Leagues(server);
		LeagueListGet_Re re = new LeagueListGet_Re();
		re.roleid = role.Id;
		re.page_total = (uint)System.Math.Max(1, (leagues.Count + LIST_PAGE - 1) / LIST_PAGE);
		re.page = System.Math.Min(page, re.page_total - 1);
		for (int i = (int)re.page * LIST_PAGE; i < leagues.Count && i < (re.page + 1) * LIST_PAGE; i++)
		{
			League league = leagues[i];
			LeagueBasicInfo info = new LeagueBasicInfo();
			info.league_id = league.Id;
			info.league_name = Octets.wrap(league.Name, "UNICODE");
			info.chairman_name = Octets.wrap(Chairman(league).Name, "UNICODE");
			info.level = league.Level;
			info.member_num = (ushort)league.Members.Count;
			info.status = league.Applicants.Contains(role) ? STATUS_APPLIED : 0;
			re.leagues.Add(info);
		}
		return re;
	}

	private static JoinLeagueResult JoinResult(ServerRole role, bool agree)
	{
		JoinLeagueResult result = new JoinLeagueResult();
		result.roleid = role.Id;
		result.bAgree = (byte)(agree ? 1 : 0);
		return result;
	}

	private static OctetsStreamLE InfoNotify(ServerRole role)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_LEAGUE_INFO_NOTIFY);
		os.marshal(role.Id);
		os.marshal(role.LeagueId);
		os.marshal(role.LeagueCaste);
		return os;
	}

	// the members a league of its level holds (LEAGUE_CONFIG's member_num and reserve_num)
	private static int MaxMembers(League league)
	{
		LEAGUE_CONFIG config = ServerItem.Record(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG) as LEAGUE_CONFIG;
		if (config == null || league.Level < 1 || league.Level > config.league_level_ups.Length)
		{
			return 0;
		}
		LEAGUE_CONFIG.league_level_up up = config.league_level_ups[league.Level - 1];
		return (int)(up.member_num + up.reserve_num);
	}

	public static List<League> Leagues(GameServer server)
	{
		lock (sLeagues)
		{
			List<League> leagues;
			if (!sLeagues.TryGetValue(server, out leagues))
			{
				leagues = new List<League>();
				sLeagues.Add(server, leagues);
			}
			return leagues;
		}
	}

	private static League Find(GameServer server, long id)
	{
		foreach (League league in Leagues(server))
		{
			if (league.Id == id)
			{
				return league;
			}
		}
		return null;
	}

	private static League FindByName(GameServer server, string name)
	{
		foreach (League league in Leagues(server))
		{
			if (string.Equals(league.Name, name, System.StringComparison.OrdinalIgnoreCase))
			{
				return league;
			}
		}
		return null;
	}

	// DlgLeagueCreate's string: [i32 byte count][UTF-16 bytes]
	private static string ReadString(BinaryReader br)
	{
		int n = br.ReadInt32();
		return Encoding.Unicode.GetString(br.ReadBytes(n));
	}
}
