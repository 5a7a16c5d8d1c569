// Stand-in for the game server: PvP. The battlefield's queue (the team platform's
// PlatformRegister and PlatformCancel) is kept on the role and answered from the client's
// DYNAMIC_INSTANCE_CONFIG and BATTLE_FIELD_CONFIG records: a tier is joined only at its level.
// The queue is matched MATCH_WAIT seconds after a sign-up with the roles it holds, however few:
// they are split into the two factions and put in the battlefield, whose round runs on the
// stand-in's clock from those records (its start, kills of monsters and players, points, the
// result and awards, and the way back). Duels agreed to (ServerSocial) are fought and won here.
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerPvp
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_GET_BATTLE_INFO = 131;
	public const ushort C2S_LEAVE_INSTANCE = 203;

	// server to client (UEGSCmdDungeon, UEGSCmdDuel; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_PLAYER_INSTANCE_INFO = 107;	// [i32 tid: 0 none][u32 count_down][u32 used_time][u32 dying_times]
	public const ushort S2C_BATTLE_BRIEF_INFO = 174;	// [i32 n]([i32 faction][i32 scores][i32 kills]) x n [i32 my_faction][i32 score][i32 mines][i32 npc_kills][i32 kills][i32 deaths]
	public const ushort S2C_BATTLE_START = 175;			// [i32 count_down]
	public const ushort S2C_BATTLE_RESULT = 176;		// [i32 n](battle_info) x n [i32 win_faction: -1 the ranking of a round going on]
	public const ushort S2C_CHAOS_WAR_START = 180;		// [i32 count_down]
	public const ushort S2C_CHAOS_WAR_RESULT = 181;		// [i32 item_remain_num1: the war's items the role may still win today]
	public const ushort S2C_SCENE_VAR_DATA = 375;		// [i32 n]([i32 key][i32 value]) x n
	public const ushort S2C_CHAOS_WAR_INFO = 184;		// victim: [i64 id][u32 len][name][u8 level][u8 prof][u8 gender][i32 server][i8 rank], killer the same but rank
	public const ushort S2C_ARENA_START = 155;			// [i32 count_down][i8 n]([i64 id][u32 len][name][u8 faction][u8 level][u8 prof][u8 gender][i32 server]) x n
	public const ushort S2C_ARENA_RESULT = 156;			// [i8 win_faction][i8 n](the same, [u8 kills][i64 damage]) x n
	public const ushort S2C_ARENA_INFO = 162;			// [i32 status][i32 day wins][i32 day fights][i32 week wins][i32 week fights], 4 x best, [i32 resets]
	public const ushort S2C_BATTLE_KILL_INFO = 190;		// victim, then killer (0 a monster): [i64 id][i32 faction][u32 len][name][u8 level][u8 prof][u8 gender][i32 cluster]
	public const ushort S2C_DUEL_START = 195;			// [i64 player_id]
	public const ushort S2C_DUEL_RESULT = 197;			// [i64 winner][i64 loser][u8 result: 1 won, 0 a draw]
	public const ushort S2C_BLOOD_ARENA_START = 288;	// [i32 count_down] 3 x ([i64 id][u32 len][name][u8 level][u8 prof][u8 gender]) 3 x ([i64 id][u8 isplayer][u8 prof][u8 gender][u32 fight_value])
	public const ushort S2C_BLOOD_ARENA_RESULT = 289;	// [u32 pass] 3 x ([i64 id][u32 len][name][u8 level][u8 prof][u8 gender][i64 pass][u8 kills][u8 deaths])
	public const ushort S2C_BLOOD_ARENA_BUFF_CHOOSE = 290;	// [i32 next_section][i32 pass][i32 n](npc) x n [u32 token][u32 time_out][u8 ready][i32 n]([i32 id][i32 price]) x n, twice
	public const ushort S2C_BLOOD_BUFF_BUY = 293;		// [i32 buff][u32 tokens left][u8 bought]
	public const ushort C2S_BLOOD_ARENA_PLAYER_READY = 155;
	public const ushort C2S_BLOOD_ARENA_BUFF_BUY = 156;	// [i32 buff][u32 cost]
	public const ushort C2S_BLOOD_ARENA_WIPE_OUT = 165;
	public const ushort S2C_BLOOD_ARENA_PASS_DATA = 301;	// [i64 pass][i64 pass_today]
	public const ushort S2C_CAMP_WAR_SELF_INFO = 283;	// [i32 camp_index: 0 camp A, 1 camp B, -1 none]
	public const ushort C2S_GET_CAMP_INFO = 146;
	public const ushort C2S_QUERY_PVP_LADDER_DATA = 112;
	public const ushort C2S_ENTER_PVP_LADDER_COMBAT = 114;
	public const ushort C2S_PLAYER_CHARGE_PVPLADDER_COUNT = 116;
	public const ushort C2S_PAY_ARENA_TICKET = 75;		// [i8 type: 0 money, 1 cash]
	public const ushort C2S_RESET_ARENA_RECORD = 76;
	public const ushort S2C_PVP_LADDER_CHALLENGE_DATA = 238;	// [i32 challenges left][i32 bought][i32 made today]
	public const ushort S2C_PVP_LADDER_CHALLENGE_AWARD = 241;	// [i32 defender_rank][i8 won][i32 duration][i32 bind_cash][i32 last_high_rank]
	public const ushort C2S_ENTER_CAMP = 194;
	public const ushort C2S_GET_CAMP_WAR_PROGRESS = 147;
	public const ushort S2C_CAMP_WAR_PROGRESS = 272;	// [i32 n] 2 x 5 towers [i32 1 destroyed] [i32 n] 2 x 2 strongpoints [i32 1 held by that camp]
	public const ushort S2C_CAMP_WAR_PREPARE = 271;		// [i64 prepare_end_tm][i64 war_end_tm] server seconds
	public const ushort S2C_CAMP_WAR_PVP_POINT = 273;	// [i32 camp A's points][i32 camp B's][i32 win camp: 0 A, 1 B, -1 going on]
	public const ushort C2S_GET_CAMP_REWARD = 150;		// [u8 level: 1-5]
	public const ushort S2C_GAIN_CAMP_REWARD_ITEM_RE = 285;	// [u8 reward_level][i32 result: GS_ERROR]

	private const int MATCH_WAIT = 5;					// s: the queue is matched this long after a sign-up
	private const int MATCH_TIMEOUT = 10;				// s: PlatformTeamInvite's timeout
	private const uint BUFF_TIME = 20;					// s: the buff choice before a section (the client shows a win above it)
	private const uint WIN_TIME = 5;					// s: the win shown before the next section's choice
	private const int SECTION_COUNT_DOWN = 3;			// s: a section's count down
	private const int TEAM = 3;							// the blood arena's team (UEBloodArenaMan.MaxTeamMember)
	private const uint VIP_CONFIG_ID = 1478;
	private const uint CLIENT_SPECIAL_CONFIG_CAMP_SCENE = 50;	// ClientSpecialConf.xml's CampSceneId: the camp battle's map
	private const uint PVP_LADDER_CONFIG_ID = 4293;
	private const uint ARENA_CONFIG_ID = 5470;			// UEDataUtil's ARNEA3V3_CONFIG_TID
	private const int ARENA_NONE = 0;					// UEArenaMan.ArenaState
	private const int ARENA_QUEUED = 1;
	private const int ARENA_FIGHTING = 3;		// UEDataUtil.PVP_LADDER_CONFIG_TID
	private const int CAMP_RESULT_SHOW = 5;				// s: the camp war's result shown (DlgCampResult, 3 s) before the way back
	private const int FACTIONS = 2;						// UEBattleMan.BATTLE_FACTION
	private const int CAMP_TOWERS = 5;					// UEGSS2CCampWarProgress: the towers of a camp,
	private const int CAMP_STRONGPOINTS = 2;			// and the strongpoints
	private const byte CAMP_A = 1;						// UECampBattleMan.CAMP_ENUM
	private const byte CAMP_B = 2;
	private const byte EXP_REASON_BATTLE = 0;			// UEGSS2CReceiveExp.reason: none of the client's own
	private const int CHAOS_WAR_ZONE_VAR = 1;			// the scene var whose value (UIData ChaosWar's param) names the chaos war's safe zone

	/// <summary>
	/// A role in a battlefield round: its faction, points, kills and deaths, and where it came from.
	/// </summary>
	public class Fighter
	{
		public Round Round;
		public ServerRole Role;
		public int Faction;
		public int Score;
		public int Kills;
		public int NpcKills;
		public int Deaths;
		public int Exp;				// the result's awards
		public int Items;
		public int Tokens;			// the blood arena's: its tokens for buffs
		public bool Ready;			// and whether it is ready for the next section (a buff bought this choice)
		public List<int> Buffs = new List<int>();
		public int BackInstance;
		public float BackX;
		public float BackY;
		public float BackZ;
	}

	/// <summary>
	/// A battlefield round: its records, its fighters and each faction's points and kills.
	/// </summary>
	public class Round
	{
		public uint Tid;
		public DYNAMIC_INSTANCE_CONFIG Instance;
		public BATTLE_FIELD_CONFIG Field;
		public List<Fighter> Fighters = new List<Fighter>();
		public int[] Scores = new int[FACTIONS];
		public int[] Kills = new int[FACTIONS];
		public int StartTime;		// server seconds when the fighting starts
		public bool Over;
		public bool Entered;		// the blood arena's: all accepted the match and came in (a camp war's: always)
		public int Section;			// and the section fought or chosen for next (0 the first), the sections passed
		public bool InSection;
		public List<ServerRole> Accepted = new List<ServerRole>();	// the blood arena's: those who accepted it
		public int Zone;			// the chaos war's safe zone (UIData ChaosWar's param)
		public int[,] Towers = new int[FACTIONS, CAMP_TOWERS];				// a camp war's: each camp's towers, 1 destroyed,
		public int[,] Strongpoints = new int[FACTIONS, CAMP_STRONGPOINTS];	// and the strongpoints each camp holds (1)
	}

	// the camp (UECampBattleMan.CAMP_ENUM) each league of a server has joined
	private static Dictionary<GameServer, Dictionary<long, byte>> sCamps = new Dictionary<GameServer, Dictionary<long, byte>>();
	// by server, the PvP ladder's places held by roles (rank -> role); the others are PVPLADDER_CONFIG's shadows
	public static Dictionary<GameServer, Dictionary<int, ServerRole>> sLadders = new Dictionary<GameServer, Dictionary<int, ServerRole>>();
	// by server and camp: the score its camp wars won
	private static Dictionary<string, int> sCampScores = new Dictionary<string, int>();
	// the camp war of each server going on: its fighters, its StartTime the preparing's end
	private static Dictionary<GameServer, Round> sCampWars = new Dictionary<GameServer, Round>();
	private static readonly System.Random sRandom = new System.Random();

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_GET_CAMP_INFO:
				OnGetCampInfo(server, link);
				return true;
			case C2S_ENTER_CAMP:
				OnEnterCamp(server, link);
				return true;
			case C2S_GET_CAMP_REWARD:
				OnGetCampReward(server, link, data.unmarshal_byte());
				return true;
			case C2S_GET_CAMP_WAR_PROGRESS:
				OnGetCampWarProgress(server, link);
				return true;
			case C2S_ENTER_PVP_LADDER_COMBAT:
				OnLadderChallenge(server, link);
				server.SendGameData(link, LadderData(server, link.Role));
				return true;
			case C2S_QUERY_PVP_LADDER_DATA:
				server.SendGameData(link, LadderData(server, link.Role));
				return true;
			case C2S_PLAYER_CHARGE_PVPLADDER_COUNT:
				OnLadderCharge(server, link);
				server.SendGameData(link, LadderData(server, link.Role));
				return true;
			case C2S_PAY_ARENA_TICKET:
				OnPayArenaTicket(server, link, data.unmarshal_sbyte());
				return true;
			case C2S_RESET_ARENA_RECORD:
				OnResetArenaRecord(server, link);
				return true;
			case C2S_BLOOD_ARENA_WIPE_OUT:
				OnWipeOut(server, link);
				return true;
			case C2S_BLOOD_ARENA_BUFF_BUY:
				OnBuffBuy(server, link, data.unmarshal_int());
				return true;
			case C2S_BLOOD_ARENA_PLAYER_READY:
				OnReady(server, link);
				return true;
		}
		// a battlefield's ranking, and leaving a round's instance; else another part's
		Fighter fighter = link.Role.PvpFighter;
		if (fighter == null || (fighter.Round.Field == null && !fighter.Round.Entered) || (id != C2S_GET_BATTLE_INFO && id != C2S_LEAVE_INSTANCE)
			|| (id == C2S_GET_BATTLE_INFO && fighter.Round.Field == null))
		{
			return false;
		}
		if (id == C2S_GET_BATTLE_INFO)
		{
			server.SendGameData(link, Result(fighter.Round, -1));
		}
		else
		{
			Leave(server, link);
		}
		return true;
	}

	/// <summary>
	/// The delivery protocols of the part; true when one was taken.
	/// </summary>
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case PlatformRegister.PROTOCOL_TYPE:
				return OnRegister(server, link, (PlatformRegister)protocol);
			case PlatformCancel.PROTOCOL_TYPE:
				return OnCancel(server, link, (PlatformCancel)protocol);
			case GetAllCampInfo.PROTOCOL_TYPE:
				OnGetAllCampInfo(server, link);
				return true;
			case PlatformEnter.PROTOCOL_TYPE:
				return OnEnter(server, link, (PlatformEnter)protocol);
			case JoinCamp.PROTOCOL_TYPE:
				OnJoinCamp(server, link, ((JoinCamp)protocol).camp_id);
				return true;
		}
		return false;
	}

	// the role's camp on entering (CAMP_WAR_SELF_INFO), which its league's camp gives, and its own camp score
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		server.SendGameData(link, CampSelfInfo(server, link.Role));
		server.SendGameData(link, CampScore(link.Role));
		server.SendGameData(link, PassData(link.Role));
		server.SendGameData(link, ArenaInfo(link.Role, ARENA_NONE));
	}

	// UEGSS2CArenaInfo: the 3v3 arena's state of the role and its wins and fights (the bests the same), its resets
	private static OctetsStreamLE ArenaInfo(ServerRole role, int status)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_ARENA_INFO);
		os.marshal(status);
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < role.ArenaTimes.Length; j++)
			{
				os.marshal(role.ArenaTimes[j]);
			}
		}
		os.marshal(role.ArenaResets);
		return os;
	}

	/// <summary>
	/// An arena ticket bought (DlgArena3V3Ticket): type 0 ARENA_CONFIG's money ticket for its money
	/// price, 1 its cash ticket for its cash price (bound cash first), into the bag; ARENA_INFO (the
	/// client closes the ticket dialog). Another type, no such ticket, too little or a full bag: not
	/// answered.
	/// </summary>
	private static void OnPayArenaTicket(GameServer server, ServerLink link, sbyte type)
	{
		ServerRole role = link.Role;
		ARENA_CONFIG config = ServerItem.Record(ARENA_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as ARENA_CONFIG;
		int tid = type == 0 ? config.money_ticket_tid : type == 1 ? config.cash_ticket_tid : 0;
		long price = type == 0 ? config.money_ticket_price : config.cash_ticket_price;
		if (tid == 0 || (type == 0 ? role.Money : role.Cash + role.BindCash) < price || !role.AddItem(tid, 1))
		{
			return;
		}
		if (type == 0)
		{
			role.Money -= price;
		}
		else
		{
			ServerEcon.PayCash(role, price);
		}
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, ArenaInfo(role, role.PvpQueue == DlgArena3V3.ARENA_3V3_INSTANCE_ID ? ARENA_QUEUED : ARENA_NONE));
	}

	/// <summary>
	/// Today's arena record reset (DlgArena3V3's ResetBtn): the nth reset costs the nth cash of
	/// ARENA_CONFIG's cash_reset_tid price record (bound cash first); today's wins and fights are
	/// zero again: ARENA_INFO. No fight today, past the prices or too little cash: not answered.
	/// </summary>
	private static void OnResetArenaRecord(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		ARENA_CONFIG config = ServerItem.Record(ARENA_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as ARENA_CONFIG;
		DUNGEON_TIMES_PRICE_CONFIG prices = ServerItem.Record((uint)config.cash_reset_tid, ID_SPACE.ID_SPACE_CONFIG) as DUNGEON_TIMES_PRICE_CONFIG;
		int price = prices != null && role.ArenaResets < prices.price_conf.Length ? prices.price_conf[role.ArenaResets] : 0;
		if (role.ArenaTimes[1] == 0 || price <= 0 || role.Cash + role.BindCash < price)
		{
			return;
		}
		ServerEcon.PayCash(role, price);
		role.ArenaTimes[0] = 0;
		role.ArenaTimes[1] = 0;
		role.ArenaResets++;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, ArenaInfo(role, role.PvpQueue == DlgArena3V3.ARENA_3V3_INSTANCE_ID ? ARENA_QUEUED : ARENA_NONE));
	}

	// ARENA_START (the count down, win -1) or ARENA_RESULT (the winning faction): each fighter, with its kills for a result
	private static OctetsStreamLE ArenaPlayers(Round round, ushort id, int value)
	{
		OctetsStreamLE os = ServerGameData.Command(id);
		if (id == S2C_ARENA_START)
		{
			os.marshal(value);
		}
		else
		{
			os.marshal((sbyte)value);
		}
		os.marshal((sbyte)round.Fighters.Count);
		foreach (Fighter fighter in round.Fighters)
		{
			byte[] name = System.Text.Encoding.Unicode.GetBytes(fighter.Role.Name);
			os.marshal(fighter.Role.Id);
			os.marshal((uint)name.Length);
			os.marshal(name);
			os.marshal((byte)fighter.Faction);
			os.marshal((byte)fighter.Role.Level);
			os.marshal(fighter.Role.Prof);
			os.marshal(fighter.Role.Gender);
			os.marshal(0);				// src_serverId
			if (id == S2C_ARENA_RESULT)
			{
				os.marshal((byte)fighter.Kills);
				os.marshal(0L);			// damage
			}
		}
		return os;
	}

	// UEGSS2CBloodArenaPASSDATA: the blood arena's sections the role ever passed and those of today
	private static OctetsStreamLE PassData(ServerRole role)
	{
		if (role.BloodDay != System.DateTime.Today)
		{
			role.BloodDay = System.DateTime.Today;
			role.BloodPassedToday = 0;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_BLOOD_ARENA_PASS_DATA);
		os.marshal(role.BloodPassed);
		os.marshal(role.BloodPassedToday);
		return os;
	}

	/// <summary>
	/// A sweep (a VIP level with wipeout_blood): each section below the highest ever passed and not
	/// passed today is passed at once for its wipeout_cost_bindcash (bound cash first), its awards
	/// given; PASSDATA tells the new state. Nothing to sweep or too little cash: not answered.
	/// </summary>
	private static void OnWipeOut(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		VIP_CONFIG vip = ServerItem.Record(VIP_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as VIP_CONFIG;
		PassData(role);
		long cost = 0;
		long swept = 0;
		List<BLOOD_ARENA_SECTION_CONFIG> sections = new List<BLOOD_ARENA_SECTION_CONFIG>();
		Round round = new Round();
		for (round.Section = 0; Section(round) != null; round.Section++)
		{
			if ((role.BloodPassed >> round.Section) != 0 && (role.BloodPassedToday & (1L << round.Section)) == 0)
			{
				sections.Add(Section(round));
				cost += Section(round).wipeout_cost_bindcash;
				swept |= 1L << round.Section;
			}
		}
		if (vip == null || role.VipLevel >= vip.level_conf.Length || vip.level_conf[role.VipLevel].wipeout_blood == 0
			|| sections.Count == 0 || role.BindCash + role.Cash < cost)
		{
			return;
		}
		ServerEcon.PayCash(role, cost);
		for (int i = 0; i < sections.Count; i++)
		{
			for (int j = 0; j < sections[i].award_num; j++)
			{
				role.AddItem(sections[i].awards[j].award_item_tid, sections[i].awards[j].award_item_num);
			}
		}
		role.BloodPassedToday |= swept;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, PassData(role));
	}

	// the leagues' camps of the server
	private static Dictionary<long, byte> Camps(GameServer server)
	{
		Dictionary<long, byte> camps;
		if (!sCamps.TryGetValue(server, out camps))
		{
			camps = new Dictionary<long, byte>();
			sCamps[server] = camps;
		}
		return camps;
	}

	// the camp of the role's league, 0 none
	private static byte CampOf(GameServer server, ServerRole role)
	{
		byte camp;
		Camps(server).TryGetValue(role.LeagueId, out camp);
		return role.LeagueId != 0 ? camp : (byte)0;
	}

	private static OctetsStreamLE CampSelfInfo(GameServer server, ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_CAMP_WAR_SELF_INFO);
		os.marshal(CampOf(server, role) - 1);
		return os;
	}

	// a camp's boom: the roles of the leagues that joined it
	private static uint Boom(GameServer server, byte camp)
	{
		return (uint)server.AllRoles().FindAll(delegate(ServerRole r) { return CampOf(server, r) == camp; }).Count;
	}

	// UEGSS2CPvpLadderChallengeData: the role's challenges left today (settings.xml's PvpLadder and those bought), bought, made
	private static OctetsStreamLE LadderData(GameServer server, ServerRole role)
	{
		if (role.LadderDay != System.DateTime.Today)
		{
			role.LadderDay = System.DateTime.Today;
			role.LadderChallenges = 0;
			role.LadderBought = 0;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_PVP_LADDER_CHALLENGE_DATA);
		os.marshal(System.Math.Max(0, server.Settings.LadderChallenges + role.LadderBought - role.LadderChallenges));
		os.marshal(role.LadderBought);
		os.marshal(role.LadderChallenges);
		return os;
	}

	/// <summary>
	/// A challenge bought: the day's nth costs the nth cash of SPECIAL_ID_CONFIG's
	/// buy_pvpladder_cash_tid price record (bound cash first). Past the prices, or too little cash:
	/// nothing bought.
	/// </summary>
	private static void OnLadderCharge(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		LadderData(server, role);
		SPECIAL_ID_CONFIG special = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		DUNGEON_TIMES_PRICE_CONFIG prices = ServerItem.Record((uint)special.buy_pvpladder_cash_tid, ID_SPACE.ID_SPACE_CONFIG) as DUNGEON_TIMES_PRICE_CONFIG;
		int price = prices != null && role.LadderBought < prices.price_conf.Length ? prices.price_conf[role.LadderBought] : 0;
		if (price <= 0 || role.Cash + role.BindCash < price)
		{
			return;
		}
		ServerEcon.PayCash(role, price);
		role.LadderBought++;
		ServerItem.SendChanged(server, link);
	}

	/// <summary>
	/// A ladder challenge, while the day's are not used up: the role, at its place (below the last
	/// band of PVPLADDER_CONFIG when it has none), fights the one a place above: the role holding
	/// it or the band's shadow, by their stored level (the higher wins, the challenger on a tie).
	/// Won, the two change places and a new best gives the bands' rise award in bound cash
	/// (PVP_LADDER_CHALLENGE_AWARD). No challenge left, or at the top: not answered.
	/// </summary>
	private static void OnLadderChallenge(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		PVPLADDER_CONFIG config = ServerItem.Record(PVP_LADDER_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as PVPLADDER_CONFIG;
		Dictionary<int, ServerRole> ladder;
		if (!sLadders.TryGetValue(server, out ladder))
		{
			ladder = new Dictionary<int, ServerRole>();
			sLadders[server] = ladder;
		}
		int last = config.dataArray[config.dataArray.Length - 1].rank_limit;
		int rank = last + 1;
		foreach (KeyValuePair<int, ServerRole> place in ladder)
		{
			rank = place.Value == role ? place.Key : rank;
		}
		LadderData(server, role);
		if (rank <= 1 || role.LadderChallenges >= server.Settings.LadderChallenges + role.LadderBought)
		{
			return;
		}
		role.LadderChallenges++;
		int defenderRank = rank - 1;
		ServerRole defender;
		int level = 0;
		if (ladder.TryGetValue(defenderRank, out defender))
		{
			level = defender.Level;
		}
		else
		{
			for (int i = config.dataArray.Length - 1; i >= 0 && config.dataArray[i].rank_limit >= defenderRank; i--)
			{
				level = config.dataArray[i].level;
			}
		}
		bool won = role.Level >= level;
		int best = role.LadderBest > 0 ? role.LadderBest : last + 1;
		int cash = 0;
		if (won)
		{
			ladder.Remove(rank);
			if (defender != null)
			{
				ladder[rank] = defender;
			}
			ladder[defenderRank] = role;
			cash = config.GetNewHighRankAward(best, defenderRank);
			role.BindCash += cash;
			role.LadderBest = System.Math.Min(best, defenderRank);
			ServerItem.SendChanged(server, link);
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_PVP_LADDER_CHALLENGE_AWARD);
		os.marshal(defenderRank);
		os.marshal((sbyte)(won ? 1 : 0));
		os.marshal(0);					// duration: the stored data is compared, no fight is played
		os.marshal(cash);
		os.marshal(best);
		server.SendGameData(link, os);
	}

	// a camp's score (what its camp wars won) and boom
	private static CampScore Score(GameServer server, byte camp)
	{
		int won;
		sCampScores.TryGetValue(CampKey(server, camp), out won);
		CampScore score = new CampScore();
		score.camp_id = camp;
		score.camp_score = (uint)won;
		score.boom = Boom(server, camp);
		return score;
	}

	private static string CampKey(GameServer server, byte camp)
	{
		return server.GetHashCode() + "/" + camp;
	}

	// GetAllCampInfo_Re: the two camps' booms
	private static void OnGetAllCampInfo(GameServer server, ServerLink link)
	{
		GetAllCampInfo_Re re = new GetAllCampInfo_Re();
		for (byte camp = CAMP_A; camp <= CAMP_B; camp++)
		{
			CampBoomInfo info = new CampBoomInfo();
			info.camp_id = camp;
			info.boom = Boom(server, camp);
			re.camp_boom_infos.Add(info);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// The role's league joins a camp: the leader only, once, and not the camp whose boom leads the
	/// other's by more than CampBattleConfig's limit_join_camp_param. JoinCamp_Re gives the camp
	/// joined first; the league's members in the world are told (CAMP_WAR_SELF_INFO). A role in no
	/// league is refused with ERR_LEAGUE_NOT_FOUND, one not its leader with ERR_LEAGUE_NO_RIGHT; a
	/// league in a camp or a camp too strong is not answered (the client has no code for it).
	/// </summary>
	private static void OnJoinCamp(GameServer server, ServerLink link, byte camp)
	{
		ServerRole role = link.Role;
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		JoinCamp_Re re = new JoinCamp_Re();
		re.roleid = role.Id;
		if (role.LeagueId == 0)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NOT_FOUND;
		}
		else if (role.LeagueCaste != (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
		{
			re.retcode = (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
		}
		else if (config == null || (camp != CAMP_A && camp != CAMP_B) || CampOf(server, role) != 0
			|| (int)Boom(server, camp) - (int)Boom(server, (byte)(CAMP_A + CAMP_B - camp)) > config.limit_join_camp_param)
		{
			return;
		}
		if (re.retcode != 0)
		{
			server.Send(link.Session, re);
			return;
		}
		Camps(server)[role.LeagueId] = camp;
		re.camp_scores.Add(Score(server, camp));
		re.camp_scores.Add(Score(server, (byte)(CAMP_A + CAMP_B - camp)));
		server.Send(link.Session, re);
		foreach (ServerLink other in server.InGame())
		{
			if (other != link && other.Role.LeagueId == role.LeagueId)
			{
				server.SendGameData(other, CampSelfInfo(server, other.Role));
			}
		}
	}

	/// <summary>
	/// A role whose league has a camp enters the camp battle's map (ClientSpecialConf's CampSceneId),
	/// in the camp war going on or a new one: CampBattleConfig's time_count_down of preparing, then
	/// time_each_battle of war (CAMP_WAR_PREPARE: their ends; CAMP_WAR_PVP_POINT: the points so far).
	/// It leaves as from the battlefield. A role in no camp, or in a round already, is not answered.
	/// </summary>
	private static void OnEnterCamp(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		if (config == null || CampOf(server, role) == 0 || role.PvpFighter != null)
		{
			return;
		}
		Round war;
		if (!sCampWars.TryGetValue(server, out war) || war.Over)
		{
			war = new Round();
			war.Tid = UEDataUtil.CAMP_BATTLE_ID;
			war.Entered = true;
			war.StartTime = GameServer.Now() + config.time_count_down;
			sCampWars[server] = war;
			ServerGameData.Later(server, config.time_count_down + config.time_each_battle, delegate { EndCampWar(server, war); });
		}
		Fighter fighter = new Fighter();
		fighter.Round = war;
		fighter.Role = role;
		fighter.Faction = CampOf(server, role) - 1;
		fighter.BackInstance = role.InstanceId;
		fighter.BackX = role.PosX;
		fighter.BackY = role.PosY;
		fighter.BackZ = role.PosZ;
		war.Fighters.Add(fighter);
		role.PvpFighter = fighter;
		ServerMap.ChangeInstance(server, link, (int)CLIENT_SPECIAL_CONFIG_CAMP_SCENE, server.Settings.StartX, server.Settings.StartY, server.Settings.StartZ);
		OctetsStreamLE os = ServerGameData.Command(S2C_CAMP_WAR_PREPARE);
		os.marshal((long)war.StartTime);
		os.marshal((long)(war.StartTime + config.time_each_battle));
		server.SendGameData(link, os);
		server.SendGameData(link, PvpPoint(war, -1));
	}

	/// <summary>
	/// DlgMap in the camp war asks for its progress: CAMP_WAR_PROGRESS of the war the role fights in,
	/// each camp's towers (destroyed or standing) and the strongpoints each camp holds. A role in no
	/// camp war is not answered.
	/// </summary>
	private static void OnGetCampWarProgress(GameServer server, ServerLink link)
	{
		Fighter fighter = link.Role.PvpFighter;
		if (fighter == null || fighter.Round.Tid != UEDataUtil.CAMP_BATTLE_ID)
		{
			return;
		}
		Round war = fighter.Round;
		OctetsStreamLE os = ServerGameData.Command(S2C_CAMP_WAR_PROGRESS);
		os.marshal(CAMP_TOWERS);
		for (int i = 0; i < FACTIONS * CAMP_TOWERS; i++)
		{
			os.marshal(war.Towers[i / CAMP_TOWERS, i % CAMP_TOWERS]);
		}
		os.marshal(CAMP_STRONGPOINTS);
		for (int i = 0; i < FACTIONS * CAMP_STRONGPOINTS; i++)
		{
			os.marshal(war.Strongpoints[i / CAMP_STRONGPOINTS, i % CAMP_STRONGPOINTS]);
		}
		server.SendGameData(link, os);
	}

	// UEGSS2CCampWarPVPPoint: the camps' points, and the winner (-1 while it goes on)
	private static OctetsStreamLE PvpPoint(Round war, int win)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_CAMP_WAR_PVP_POINT);
		os.marshal(war.Scores[0]);
		os.marshal(war.Scores[1]);
		os.marshal(win);
		return os;
	}

	/// <summary>
	/// A camp war ends, its time over or a camp at CampBattleConfig's winner_need_pvp_point: the
	/// camp with more points wins (camp A on a tie) and gains CampBattleConfig's win_gain_score to its
	/// camp's score; its fighters are told (CAMP_WAR_PVP_POINT with
	/// the winner, then GetCampRoleRank_Re: the fighters by their own points and each one's place)
	/// and go back after the result is shown.
	/// </summary>
	private static void EndCampWar(GameServer server, Round war)
	{
		if (war.Over)
		{
			return;
		}
		war.Over = true;
		int win = war.Scores[1] > war.Scores[0] ? 1 : 0;
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		int won;
		sCampScores.TryGetValue(CampKey(server, (byte)(win + 1)), out won);
		sCampScores[CampKey(server, (byte)(win + 1))] = won + config.win_gain_score;
		List<Fighter> ranked = Ranked(war);
		GetCampRoleRank_Re ranks = new GetCampRoleRank_Re();
		for (int i = 0; i < ranked.Count; i++)
		{
			CampRoleRank rank = new CampRoleRank();
			rank.rank = (byte)(i + 1);
			rank.camp_id = (byte)(ranked[i].Faction + 1);
			rank.prof = ranked[i].Role.Prof;
			rank.gender = ranked[i].Role.Gender;
			rank.name = Octets.wrap(ranked[i].Role.Name, "UNICODE");
			rank.score = ranked[i].Score;
			ranks.role_ranks.Add(rank);
		}
		foreach (ServerLink link in Links(server, war))
		{
			server.SendGameData(link, PvpPoint(war, win));
			ranks.my_rank.rank = (byte)(ranked.IndexOf(link.Role.PvpFighter) + 1);
			ranks.my_rank.score = link.Role.PvpFighter.Score;
			server.Send(link.Session, ranks);
		}
		LeaveLater(server, war, CAMP_RESULT_SHOW);
	}

	// GetCampInfo_Re: the camps' scores (their camp wars' wins) and booms, the level the role's own score
	// reached and which level rewards it has taken
	private static void OnGetCampInfo(GameServer server, ServerLink link)
	{
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		GetCampInfo_Re re = new GetCampInfo_Re();
		re.camp_scores.Add(Score(server, CAMP_A));
		re.camp_scores.Add(Score(server, CAMP_B));
		re.Camp_rewards.reward_level = (byte)CampLevel(config, link.Role.CampScore);
		for (int i = 0; i < config.self_score_lv.Length; i++)
		{
			CampRewardState state = new CampRewardState();
			state.reward_state = (byte)((link.Role.CampRewardsTaken >> i) & 1);
			re.Camp_rewards.rewards_state.Add(state);
		}
		server.Send(link.Session, re);
	}

	// the thresholds of CampBattleConfig's self_score_lv that an own score reached
	private static int CampLevel(CampBattleConfig config, int score)
	{
		int level = 0;
		while (level < config.self_score_lv.Length && score >= config.self_score_lv[level])
		{
			level++;
		}
		return level;
	}

	// PLAYER_CHANGE_REPUTATION of the role's own camp score (the slot UECampBattleMan.GetPrivateScore reads)
	private static OctetsStreamLE CampScore(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(ServerProg.S2C_PLAYER_CHANGE_REPUTATION);
		os.marshal((int)USER_PROP_KEY.CAMPBATTLE_VALUE);
		os.marshal(role.CampScore);
		os.marshal((byte)0);
		return os;
	}

	/// <summary>
	/// A camp level reward claimed (GetCampReward): a level that the role's own score reached and that it
	/// has not taken gives its camp's CampBattleConfig lvAwards items; GAIN_CAMP_REWARD_ITEM_RE. A role in
	/// no camp, a level not reached or taken before: ERR_INVALID_OPERATION, nothing given.
	/// </summary>
	private static void OnGetCampReward(GameServer server, ServerLink link, int level)
	{
		ServerRole role = link.Role;
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		byte camp = CampOf(server, role);
		GS_ERROR result = GS_ERROR.ERR_INVALID_OPERATION;
		if (camp != 0 && level >= 1 && level <= CampLevel(config, role.CampScore) && (role.CampRewardsTaken & (1 << (level - 1))) == 0)
		{
			CampBattleConfig.PveRewardLevel awards = (camp == CAMP_A ? config.campA_lvAwards : config.campB_lvAwards)[level - 1];
			for (int i = 0; i < awards.awards.Length; i++)
			{
				if (awards.awards[i].item_id != 0)
				{
					role.AddItem(awards.awards[i].item_id, awards.awards[i].item_num);
				}
			}
			role.CampRewardsTaken |= 1 << (level - 1);
			ServerItem.SendChanged(server, link);
			result = GS_ERROR.ERR_SUCCESS;
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_GAIN_CAMP_REWARD_ITEM_RE);
		os.marshal((byte)level);
		os.marshal((int)result);
		server.SendGameData(link, os);
	}

	// the battlefield (the normal or the festival one) of the instance, or null when the instance is no battlefield
	private static BATTLE_FIELD_CONFIG BattleField(uint tid)
	{
		DATA_TYPE type;
		DYNAMIC_INSTANCE_CONFIG instance = ServerItem.Data().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as DYNAMIC_INSTANCE_CONFIG;
		if (instance == null || instance.type != (int)UEDungeon.DUNGEON_TYPE.BATTLE
			|| (tid != UEBattleMan.BATTLE_INSTANCEID && tid != UEBattleMan.FESTIVAL_BATTLE_INSTANCEID))
		{
			return null;
		}
		uint id = tid == UEBattleMan.BATTLE_INSTANCEID ? UEBattleMan.BATTLE_ID : UEBattleMan.FESTIVAL_BATTLE_ID;
		return ServerItem.Data().GetData(id, ID_SPACE.ID_SPACE_CONFIG, out type) as BATTLE_FIELD_CONFIG;
	}

	/// <summary>
	/// A solo sign-up for the battlefield at the tier that random_register names; a tier above the
	/// role's level is refused with ERR_ARENA_MIN_LEVEL and the role stays out of the queue.
	/// </summary>
	private static bool OnRegister(GameServer server, ServerLink link, PlatformRegister p)
	{
		if (p.tid == UEBloodArenaMan.BLOOD_INSTANCE_ID || p.tid == UEChaorsWarMan.CHAORS_WAR_INSTANCEID || p.tid == DlgArena3V3.ARENA_3V3_INSTANCE_ID)
		{
			return OnRegisterQueue(server, link, p);
		}
		BATTLE_FIELD_CONFIG field = BattleField(p.tid);
		if (field == null)
		{
			return false;
		}
		ServerRole role = link.Role;
		PlatformRegister_Re re = new PlatformRegister_Re();
		re.roleid = role.Id;
		re.tid = (int)p.tid;
		re.random_register = (sbyte)p.random_register;
		if (p.random_register < 0 || p.random_register >= field.batch_infos.Length || role.Level < field.batch_infos[p.random_register].level)
		{
			re.retcode = ET.ERR.ERR_ARENA_MIN_LEVEL;
			re.err_role = role.Id;
		}
		else
		{
			role.PvpQueue = p.tid;
			role.PvpTier = p.random_register;
		}
		server.Send(link.Session, re);
		if (re.retcode == 0)
		{
			ServerGameData.Later(server, MATCH_WAIT, delegate { Match(server, p.tid); });
		}
		return true;
	}

	/// <summary>
	/// The roles in the world queued for the battlefield, the chaos war or the blood arena make one
	/// round, however few, the factions taking turns (each its own in the chaos war): each is told of
	/// the match (PlatformTeamInvite); it is put in at once, but the blood arena's match waits for
	/// each to accept it.
	/// </summary>
	private static void Match(GameServer server, uint tid)
	{
		List<ServerLink> links = server.InGame().FindAll(delegate(ServerLink l) { return l.Role.PvpQueue == tid; });
		if (links.Count == 0)
		{
			return;
		}
		Round round = new Round();
		round.Tid = tid;
		round.Instance = ServerItem.Record(tid, ID_SPACE.ID_SPACE_CONFIG) as DYNAMIC_INSTANCE_CONFIG;
		round.Field = BattleField(tid);
		round.StartTime = GameServer.Now() + round.Instance.start_battle_wait_seconds;
		List<UIDataChaosWar> zones = new UIDataMan().GetDataList<UIDataChaosWar>(UIDataType.ChaosWar).FindAll(delegate(UIDataChaosWar z) { return z.ArenaId == tid; });
		if (zones.Count > 0)
		{
			lock (sRandom)
			{
				round.Zone = zones[sRandom.Next(zones.Count)].param;
			}
		}
		PlatformTeamInvite invite = new PlatformTeamInvite();
		invite.tid = (int)tid;
		invite.wait_team_id = links[0].Role.Id;
		invite.timeout = MATCH_TIMEOUT;
		invite.member_list = Members(round, links);
		for (int i = 0; i < links.Count; i++)
		{
			links[i].Role.PvpQueue = 0;
			server.Send(links[i].Session, invite);
			if (round.Tid != UEBloodArenaMan.BLOOD_INSTANCE_ID)
			{
				Enter(server, links[i], round.Fighters[i]);
			}
		}
		if (round.Tid != UEBloodArenaMan.BLOOD_INSTANCE_ID)
		{
			ServerGameData.Later(server, round.Instance.start_battle_wait_seconds + round.Instance.last_seconds, delegate { End(server, round); });
		}
	}

	/// <summary>
	/// The role leaves its place for the battlefield's map, where it meets the others of the round;
	/// it is told the battlefield (PLAYER_INSTANCE_INFO), its count down and the points.
	/// </summary>
	private static void Enter(GameServer server, ServerLink link, Fighter fighter)
	{
		ServerRole role = link.Role;
		Round round = fighter.Round;
		fighter.BackInstance = role.InstanceId;
		fighter.BackX = role.PosX;
		fighter.BackY = role.PosY;
		fighter.BackZ = role.PosZ;
		ReviveMonsters(server, link, round.Instance.id_instance);		// a new round's
		ServerMap.ChangeInstance(server, link, round.Instance.id_instance, server.Settings.StartX, server.Settings.StartY, server.Settings.StartZ);
		server.SendGameData(link, InstanceInfo(round.Tid, (uint)(round.Instance.start_battle_wait_seconds + round.Instance.last_seconds), 0));
		if (round.Tid == DlgArena3V3.ARENA_3V3_INSTANCE_ID)
		{
			server.SendGameData(link, ArenaInfo(role, ARENA_FIGHTING));
			server.SendGameData(link, ArenaPlayers(round, S2C_ARENA_START, round.StartTime - GameServer.Now()));
			return;
		}
		OctetsStreamLE start = ServerGameData.Command(round.Field != null ? S2C_BATTLE_START : S2C_CHAOS_WAR_START);
		start.marshal(round.StartTime - GameServer.Now());
		server.SendGameData(link, start);
		if (round.Zone != 0)
		{
			OctetsStreamLE zone = ServerGameData.Command(S2C_SCENE_VAR_DATA);
			zone.marshal(1);
			zone.marshal(CHAOS_WAR_ZONE_VAR);
			zone.marshal(round.Zone);
			server.SendGameData(link, zone);
		}
		if (round.Field != null)
		{
			Brief(server, round);
		}
	}

	// UEGSS2CPlayerInstanceInfo: the dungeon the host is in (0 none)
	private static OctetsStreamLE InstanceInfo(uint tid, uint countDown, uint deaths)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_INSTANCE_INFO);
		os.marshal((int)tid);
		os.marshal(countDown);
		os.marshal((uint)0);
		os.marshal(deaths);
		return os;
	}

	/// <summary>
	/// The role leaves the battlefield back to where it came from, revived at full HP if it fell; a
	/// round going on loses it.
	/// </summary>
	private static void Leave(GameServer server, ServerLink link)
	{
		Fighter fighter = link.Role.PvpFighter;
		link.Role.PvpFighter = null;
		fighter.Round.Fighters.Remove(fighter);
		if (link.Role.Dead)
		{
			ServerHud.Revive(server, link, ServerHud.REVIVE_FREE, 1f);
		}
		server.SendGameData(link, InstanceInfo(0, 0, 0));
		ServerMap.ChangeInstance(server, link, fighter.BackInstance, fighter.BackX, fighter.BackY, fighter.BackZ);
		if (!fighter.Round.Over && fighter.Round.Field != null)
		{
			Brief(server, fighter.Round);
		}
	}

	// the links of the round's fighters in the game
	private static List<ServerLink> Links(GameServer server, Round round)
	{
		return server.InGame().FindAll(delegate(ServerLink l) { return l.Role.PvpFighter != null && l.Role.PvpFighter.Round == round; });
	}

	// UEGSS2CBattleBriefInfo to each fighter: the factions' points and kills, and its own
	private static void Brief(GameServer server, Round round)
	{
		foreach (ServerLink link in Links(server, round))
		{
			Fighter fighter = link.Role.PvpFighter;
			OctetsStreamLE os = ServerGameData.Command(S2C_BATTLE_BRIEF_INFO);
			os.marshal(FACTIONS);
			for (int i = 0; i < FACTIONS; i++)
			{
				os.marshal(i);
				os.marshal(round.Scores[i]);
				os.marshal(round.Kills[i]);
			}
			os.marshal(fighter.Faction);
			os.marshal(fighter.Score);
			os.marshal(0);					// mine_num: no mines in the battlefield here
			os.marshal(fighter.NpcKills);
			os.marshal(fighter.Kills);
			os.marshal(fighter.Deaths);
			server.SendGameData(link, os);
		}
	}

	/// <summary>
	/// A monster of the battlefield's records killed by a fighter of a round going on gives it and
	/// its faction the monster's points.
	/// </summary>
	public static void KilledNpc(GameServer server, ServerLink link, uint tid)
	{
		Fighter fighter = link.Role.PvpFighter;
		if (fighter != null && fighter.Round.Entered && fighter.Round.Tid == UEBloodArenaMan.BLOOD_INSTANCE_ID)
		{
			fighter.NpcKills++;
			SectionKill(server, link);
			return;
		}
		if (fighter == null || !Fighting(fighter.Round))
		{
			return;
		}
		BATTLE_FIELD_CONFIG field = fighter.Round.Field;
		for (int i = 0; field != null && i < field.monster_infos.Length; i++)
		{
			if (field.monster_infos[i].monster_tid != 0 && field.monster_infos[i].monster_tid == tid)
			{
				fighter.NpcKills++;
				Score(server, fighter, field.monster_infos[i].kill_monster_score, field.monster_infos[i].kill_monster_faction_score);
				return;
			}
		}
	}

	// a battlefield, chaos war or camp war round whose count down is over and has not ended
	private static bool Fighting(Round round)
	{
		return (round.Field != null || round.Tid == UEChaorsWarMan.CHAORS_WAR_INSTANCEID || round.Tid == UEDataUtil.CAMP_BATTLE_ID
			|| round.Tid == DlgArena3V3.ARENA_3V3_INSTANCE_ID)
			&& !round.Over && GameServer.Now() >= round.StartTime;
	}

	// points to the fighter and its faction; a faction at the win score ends the round
	private static void Score(GameServer server, Fighter fighter, int score, int factionScore)
	{
		Round round = fighter.Round;
		fighter.Score += score;
		round.Scores[fighter.Faction] += factionScore;
		Brief(server, round);
		if (round.Scores[fighter.Faction] >= round.Field.win_score)
		{
			End(server, round);
		}
	}

	/// <summary>
	/// The round ends (a faction at the win score, or its time over): the faction with more points
	/// wins (the attackers on a tie); each fighter gets the experience and tokens of its side and
	/// rank band (BATTLE_FIELD_CONFIG by the level's TASK_FIX_CONFIG factor and its tier's rate)
	/// and is shown the result; it leaves by itself or when the instance's count_down_on_finish is over.
	/// </summary>
	private static void End(GameServer server, Round round)
	{
		if (round.Over)
		{
			return;
		}
		round.Over = true;
		if (round.Tid == DlgArena3V3.ARENA_3V3_INSTANCE_ID)
		{
			EndArena(server, round);
			return;
		}
		if (round.Field == null)
		{
			EndChaos(server, round);
			return;
		}
		int win = round.Scores[1] > round.Scores[0] ? 1 : 0;
		BATTLE_FIELD_CONFIG field = round.Field;
		TASK_FIX_CONFIG fix = ServerItem.Record((uint)field.exp_fix_config, ID_SPACE.ID_SPACE_CONFIG) as TASK_FIX_CONFIG;
		List<Fighter> ranked = Ranked(round);
		List<ServerLink> links = Links(server, round);
		foreach (ServerLink link in links)
		{
			Fighter fighter = link.Role.PvpFighter;
			ServerRole role = link.Role;
			float coef = field.batch_infos[role.PvpTier].coef;
			float factor = fix != null && role.Level > 0 && role.Level <= fix.task_factor.Length ? fix.task_factor[role.Level - 1] : 0;
			int exp = (int)(field.base_exp * (fighter.Faction == win ? field.win_exp_coef : field.lose_exp_coef) * factor * coef);
			int items = (int)(Band(field, ranked.IndexOf(fighter) + 1) * (fighter.Faction == win ? field.win_item_coef : field.lose_item_coef) * coef);
			if (items > 0 && role.AddItem(field.award_item_tid, items))
			{
				ServerItem.SendChanged(server, link);
			}
			if (exp > 0)
			{
				ServerHud.GiveExp(server, link, exp, EXP_REASON_BATTLE, 0, 0, 0);
			}
			fighter.Exp = exp;
			fighter.Items = items;
		}
		foreach (ServerLink link in links)
		{
			server.SendGameData(link, Result(round, win));
		}
		LeaveLater(server, round, (int)round.Instance.count_down_on_finish);
	}

	/// <summary>
	/// The chaos war's time is over: each fighter gets the award of the last band its kills reach
	/// (CHAOS_WAR_CONFIG): the war's items, up to chaos_war_item_max_num a day, and the band's item;
	/// CHAOS_WAR_RESULT tells how many of the war's items it may still win today. It leaves as the
	/// battlefield's fighters do.
	/// </summary>
	private static void EndChaos(GameServer server, Round round)
	{
		CHAOS_WAR_CONFIG config = ServerItem.Record((uint)UEChaorsWarMan.CHAORS_WAR_ID, ID_SPACE.ID_SPACE_CONFIG) as CHAOS_WAR_CONFIG;
		foreach (ServerLink link in Links(server, round))
		{
			ServerRole role = link.Role;
			if (role.ChaosDay != System.DateTime.Today)
			{
				role.ChaosDay = System.DateTime.Today;
				role.ChaosItemsToday = 0;
			}
			int band = -1;
			for (int i = 0; i < config.awardInfos.Length; i++)
			{
				band = config.awardInfos[i].award_chaos_war_item_num > 0 && link.Role.PvpFighter.Kills >= config.awardInfos[i].threshold ? i : band;
			}
			if (band >= 0)
			{
				int items = System.Math.Min(config.awardInfos[band].award_chaos_war_item_num, config.chaos_war_item_max_num - role.ChaosItemsToday);
				role.ChaosItemsToday += items;
				role.AddItem(config.chaos_war_item_tid, items);
				role.AddItem(config.awardInfos[band].award_item_tid, config.awardInfos[band].award_item_num);
				ServerItem.SendChanged(server, link);
			}
			OctetsStreamLE os = ServerGameData.Command(S2C_CHAOS_WAR_RESULT);
			os.marshal(config.chaos_war_item_max_num - role.ChaosItemsToday);
			server.SendGameData(link, os);
		}
		LeaveLater(server, round, (int)round.Instance.count_down_on_finish);
	}

	/// <summary>
	/// The 3v3 arena's time is over: the faction with more kills wins (the first on a tie); each
	/// fighter's win and fight are counted, it is shown the result (ARENA_RESULT) and its counts
	/// (ARENA_INFO), and it leaves as the battlefield's fighters do.
	/// </summary>
	private static void EndArena(GameServer server, Round round)
	{
		int[] kills = new int[FACTIONS];
		foreach (Fighter fighter in round.Fighters)
		{
			kills[fighter.Faction] += fighter.Kills;
		}
		int win = kills[1] > kills[0] ? 1 : 0;
		foreach (ServerLink link in Links(server, round))
		{
			int won = link.Role.PvpFighter.Faction == win ? 1 : 0;
			link.Role.ArenaTimes[0] += won;
			link.Role.ArenaTimes[1]++;
			link.Role.ArenaTimes[2] += won;
			link.Role.ArenaTimes[3]++;
			server.SendGameData(link, ArenaPlayers(round, S2C_ARENA_RESULT, win));
			server.SendGameData(link, ArenaInfo(link.Role, ARENA_NONE));
		}
		LeaveLater(server, round, (int)round.Instance.count_down_on_finish);
	}

	// those still in the round leave it that many seconds from now
	private static void LeaveLater(GameServer server, Round round, int seconds)
	{
		ServerGameData.Later(server, seconds, delegate
		{
			foreach (ServerLink link in Links(server, round))
			{
				Leave(server, link);
			}
		});
	}

	// the round's fighters by points, the most first
	private static List<Fighter> Ranked(Round round)
	{
		List<Fighter> ranked = new List<Fighter>(round.Fighters);
		ranked.Sort(delegate(Fighter a, Fighter b) { return b.Score.CompareTo(a.Score); });
		return ranked;
	}

	// the award items of a rank: those of the first band whose threshold reaches it (0 past the last)
	private static int Band(BATTLE_FIELD_CONFIG field, int rank)
	{
		for (int i = 0; i < field.award_infos.Length && field.award_infos[i].threshold != 0; i++)
		{
			if (rank <= field.award_infos[i].threshold)
			{
				return field.award_infos[i].award_item_num;
			}
		}
		return 0;
	}

	// UEGSS2CBattleResult: every fighter's points and awards, ranked; win_faction -1 for a ranking while it goes on
	private static OctetsStreamLE Result(Round round, int win)
	{
		List<Fighter> ranked = Ranked(round);
		OctetsStreamLE os = ServerGameData.Command(S2C_BATTLE_RESULT);
		os.marshal(ranked.Count);
		for (int i = 0; i < ranked.Count; i++)
		{
			ServerRole role = ranked[i].Role;
			os.marshal((int)role.Prof);
			os.marshal((int)role.Gender);
			os.marshal(role.Id);
			os.marshal(role.Name);
			os.marshal(ranked[i].Kills);
			os.marshal(ranked[i].Score);
			os.marshal(ranked[i].Exp);
			os.marshal(ranked[i].Items);
			os.marshal(i + 1);
			os.marshal((byte)ranked[i].Faction);
		}
		os.marshal(win);
		return os;
	}

	/// <summary>
	/// A skill cast at another role (the world's combat, ServerWorld): an enemy of the same battlefield
	/// round, the one it duels, or, out of any round, a role the striker's PK mode attacks (KillMode)
	/// loses the settings' skill damage, which the others in the instance see (PLAYER_INFO_0). A
	/// fighter at no HP dies (ServerHud.Kill), its killer and faction get the kill's points and all in
	/// the round are told (BATTLE_KILL_INFO); a duel ends when one is at no HP; a role struck down in
	/// the world dies by its striker. Any other target is not answered.
	/// </summary>
	public static void Strike(GameServer server, ServerLink link, int skill, long targetId)
	{
		ServerRole role = link.Role;
		ServerLink target = server.FindInWorld(role.InstanceId, targetId);
		if (target == null || target == link || role.Dead || target.Role.Dead || target.Role.Hp <= 0)
		{
			return;
		}
		Fighter fighter = role.PvpFighter;
		Fighter enemy = target.Role.PvpFighter;
		bool duel = role.DuelStarted && role.DuelTarget == targetId && target.Role.DuelTarget == role.Id;
		bool battle = fighter != null && enemy != null && fighter.Round == enemy.Round && fighter.Faction != enemy.Faction && Fighting(fighter.Round);
		bool world = !duel && fighter == null && enemy == null && KillMode(role, target.Role);
		if (!duel && !battle && !world)
		{
			return;
		}
		int damage = System.Math.Min(server.Settings.SkillDamage, target.Role.Hp);
		target.Role.Hp -= damage;
		OctetsStreamLE hit = ServerWorld.BeAttacked(skill, damage, role.Id, targetId);
		server.SendGameData(link, hit);
		server.SendGameData(target, hit);
		ServerWorld.HpChanged(server, target);
		if (target.Role.Hp > 0)
		{
			return;
		}
		if (duel)
		{
			DuelOver(server, link, target, 1);
			return;
		}
		if (world)
		{
			ServerHud.Kill(server, target, role.Id);
			return;
		}
		enemy.Deaths++;
		fighter.Kills++;
		if (fighter.Round.Tid == UEDataUtil.CAMP_BATTLE_ID)
		{
			CampKill(server, fighter);
			server.SendGameData(link, CampScore(role));
			ServerHud.Kill(server, target, role.Id);
			return;
		}
		if (fighter.Round.Field == null && fighter.Round.Tid != UEChaorsWarMan.CHAORS_WAR_INSTANCEID)
		{
			ServerHud.Kill(server, target, role.Id);
			return;
		}
		if (fighter.Round.Field == null)
		{
			foreach (ServerLink other in Links(server, fighter.Round))
			{
				OctetsStreamLE info = ServerGameData.Command(S2C_CHAOS_WAR_INFO);
				MarshalBloodRole(info, enemy.Role);
				info.marshal(0);			// src_serverId
				info.marshal((sbyte)0);		// rank
				MarshalBloodRole(info, role);
				info.marshal(0);
				server.SendGameData(other, info);
			}
			ServerHud.Kill(server, target, role.Id);
			return;
		}
		fighter.Round.Kills[fighter.Faction]++;
		foreach (ServerLink other in Links(server, fighter.Round))
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_BATTLE_KILL_INFO);
			MarshalKilled(os, enemy);
			MarshalKilled(os, fighter);
			server.SendGameData(other, os);
		}
		ServerHud.Kill(server, target, role.Id);
		Score(server, fighter, fighter.Round.Field.killer_score, fighter.Round.Field.killer_faction_score);
	}

	// the client's rules for a player in the world (UEHostPlayer.IsEnemyElsePlayer): both from the PK mode's
	// level, not of one league, nor of one team unless the mode attacks teammates (PVPMASK_TEAM), and the
	// striker's mode attacking the other's name, white (no PK level: Kill mode only, PVPMASK_WHITE) or red (PVPMASK_RED)
	private static bool KillMode(ServerRole role, ServerRole target)
	{
		if (role.Level < ServerHud.PVP_MODEL_LEVEL || target.Level < ServerHud.PVP_MODEL_LEVEL || (role.LeagueId != 0 && role.LeagueId == target.LeagueId)
			|| (role.TeamId != 0 && role.TeamId == target.TeamId && (role.PkMask & UENetDef.PVP_MASK.PVPMASK_TEAM) == 0))
		{
			return false;
		}
		return (role.PkMask & (target.PkLevel == 0 ? UENetDef.PVP_MASK.PVPMASK_WHITE : UENetDef.PVP_MASK.PVPMASK_RED)) != 0;
	}

	// a camp war's kill: CampBattleConfig's killer_gain_pvp_point to the killer's camp, killer_gain_self_score to it and its own camp score;
	// all are told the points; a camp at winner_need_pvp_point wins
	private static void CampKill(GameServer server, Fighter fighter)
	{
		CampBattleConfig config = ServerItem.Record(UEDataUtil.CAMP_BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG) as CampBattleConfig;
		Round war = fighter.Round;
		war.Scores[fighter.Faction] += config.killer_gain_pvp_point;
		fighter.Score += config.killer_gain_self_score;
		fighter.Role.CampScore += config.killer_gain_self_score;
		foreach (ServerLink other in Links(server, war))
		{
			server.SendGameData(other, PvpPoint(war, -1));
		}
		if (war.Scores[fighter.Faction] >= config.winner_need_pvp_point)
		{
			EndCampWar(server, war);
		}
	}

	// UEGSS2CBattleKillInfo's victim_info or killer_info
	private static void MarshalKilled(OctetsStreamLE os, Fighter fighter)
	{
		byte[] name = System.Text.Encoding.Unicode.GetBytes(fighter.Role.Name);
		os.marshal(fighter.Role.Id);
		os.marshal(fighter.Faction);
		os.marshal((uint)name.Length);
		os.marshal(name);
		os.marshal((byte)fighter.Role.Level);
		os.marshal(fighter.Role.Prof);
		os.marshal(fighter.Role.Gender);
		os.marshal(0);					// src_cluster_id
	}

	/// <summary>
	/// Two roles agreed to a duel (ServerSocial sent them its preparing): when the preparing is
	/// over and both still duel each other, the duel starts (DUEL_START to each); it ends in a draw
	/// when SPECIAL_ID_CONFIG's player_duel_max_time is over.
	/// </summary>
	public static void DuelPrepared(GameServer server, ServerLink link, ServerLink other, int prepare)
	{
		ServerRole a = link.Role;
		ServerRole b = other.Role;
		ServerGameData.Later(server, prepare, delegate
		{
			if (a.DuelTarget != b.Id || b.DuelTarget != a.Id || link.Role != a || other.Role != b)
			{
				return;
			}
			a.DuelStarted = true;
			b.DuelStarted = true;
			OctetsStreamLE start = ServerGameData.Command(S2C_DUEL_START);
			start.marshal(b.Id);
			server.SendGameData(link, start);
			start = ServerGameData.Command(S2C_DUEL_START);
			start.marshal(a.Id);
			server.SendGameData(other, start);
			SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
			if (config == null || config.player_duel_max_time <= 0)
			{
				return;
			}
			ServerGameData.Later(server, config.player_duel_max_time, delegate
			{
				if (a.DuelStarted && a.DuelTarget == b.Id && link.Role == a && other.Role == b)
				{
					DuelOver(server, link, other, 0);
				}
			});
		});
	}

	// the duel ends: won by the first (result 1) or a draw (0); both are told and stand at full HP again
	private static void DuelOver(GameServer server, ServerLink winner, ServerLink loser, byte result)
	{
		winner.Role.DuelTarget = 0;
		loser.Role.DuelTarget = 0;
		winner.Role.DuelStarted = false;
		loser.Role.DuelStarted = false;
		OctetsStreamLE os = ServerGameData.Command(S2C_DUEL_RESULT);
		os.marshal(winner.Role.Id);
		os.marshal(loser.Role.Id);
		os.marshal(result);
		server.SendGameData(winner, os);
		server.SendGameData(loser, os);
		ServerWorld.Revived(server, winner, 1f);
		ServerWorld.Revived(server, loser, 1f);
	}

	// leaves the queue the role is in
	private static bool OnCancel(GameServer server, ServerLink link, PlatformCancel p)
	{
		if (BattleField(p.tid) == null && p.tid != UEBloodArenaMan.BLOOD_INSTANCE_ID && p.tid != UEChaorsWarMan.CHAORS_WAR_INSTANCEID
			&& p.tid != DlgArena3V3.ARENA_3V3_INSTANCE_ID)
		{
			return false;
		}
		PlatformCancel_Re re = new PlatformCancel_Re();
		re.tid = (int)p.tid;
		if (link.Role.PvpQueue == p.tid)
		{
			link.Role.PvpQueue = 0;
		}
		server.Send(link.Session, re);
		server.SendGameData(link, ArenaInfo(link.Role, ARENA_NONE));
		return true;
	}

	/// <summary>
	/// A sign-up for the blood arena or the chaos war (the stand-in matches those there are): a role
	/// below the instance's level is refused with ERR_ARENA_MIN_LEVEL.
	/// </summary>
	private static bool OnRegisterQueue(GameServer server, ServerLink link, PlatformRegister p)
	{
		ServerRole role = link.Role;
		DYNAMIC_INSTANCE_CONFIG instance = ServerItem.Record(p.tid, ID_SPACE.ID_SPACE_CONFIG) as DYNAMIC_INSTANCE_CONFIG;
		PlatformRegister_Re re = new PlatformRegister_Re();
		re.roleid = role.Id;
		re.tid = (int)p.tid;
		if (instance == null || role.Level < instance.level)
		{
			re.retcode = ET.ERR.ERR_ARENA_MIN_LEVEL;
			re.err_role = role.Id;
		}
		else
		{
			role.PvpQueue = p.tid;
			ServerGameData.Later(server, MATCH_WAIT, delegate { Match(server, p.tid); });
		}
		server.Send(link.Session, re);
		server.SendGameData(link, ArenaInfo(role, role.PvpQueue == p.tid ? ARENA_QUEUED : ARENA_NONE));
		return true;
	}

	// the round's fighters, one a link, the factions taking turns; their PlatformMemberInfo
	private static RpcDataVector<PlatformMemberInfo> Members(Round round, List<ServerLink> links)
	{
		RpcDataVector<PlatformMemberInfo> members = new RpcDataVector<PlatformMemberInfo>();
		for (int i = 0; i < links.Count; i++)
		{
			ServerRole role = links[i].Role;
			Fighter fighter = new Fighter();
			fighter.Round = round;
			fighter.Role = role;
			fighter.Faction = round.Tid == UEChaorsWarMan.CHAORS_WAR_INSTANCEID ? i : i % FACTIONS;
			round.Fighters.Add(fighter);
			role.PvpFighter = fighter;
			members.Add(ServerGameData.PlatformMember(role));
		}
		return members;
	}

	/// <summary>
	/// A role offered the blood arena's match accepts it (all are told who has: the status notify;
	/// when all have, they enter the arena) or refuses it (all are told: the reject notify, and the
	/// match is dropped). A role offered no match is not answered.
	/// </summary>
	private static bool OnEnter(GameServer server, ServerLink link, PlatformEnter p)
	{
		if (p.tid != UEBloodArenaMan.BLOOD_INSTANCE_ID)
		{
			return false;
		}
		Fighter fighter = link.Role.PvpFighter;
		if (fighter == null || fighter.Round.Tid != p.tid || fighter.Round.Entered)
		{
			return true;
		}
		Round round = fighter.Round;
		List<ServerLink> links = Links(server, round);
		if (p.agree == 0)
		{
			PlatformTeamInviteRejectNotify reject = new PlatformTeamInviteRejectNotify();
			reject.tid = (int)p.tid;
			reject.roleid = link.Role.Id;
			foreach (ServerLink other in links)
			{
				other.Role.PvpFighter = null;
				server.Send(other.Session, reject);
			}
			return true;
		}
		if (!round.Accepted.Contains(link.Role))
		{
			round.Accepted.Add(link.Role);
		}
		PlatformTeamInviteStatusNotify status = new PlatformTeamInviteStatusNotify();
		status.tid = (int)p.tid;
		foreach (Fighter f in round.Fighters)
		{
			(round.Accepted.Contains(f.Role) ? status.accept_list : status.wait_list).Add(ServerGameData.PlatformMember(f.Role));
		}
		foreach (ServerLink other in links)
		{
			server.Send(other.Session, status);
		}
		if (round.Accepted.Count < round.Fighters.Count)
		{
			return true;
		}
		round.Entered = true;
		foreach (ServerLink other in links)
		{
			Fighter f = other.Role.PvpFighter;
			f.BackInstance = other.Role.InstanceId;
			f.BackX = other.Role.PosX;
			f.BackY = other.Role.PosY;
			f.BackZ = other.Role.PosZ;
			ServerMap.ChangeInstance(server, other, round.Instance.id_instance, server.Settings.StartX, server.Settings.StartY, server.Settings.StartZ);
			server.SendGameData(other, InstanceInfo(round.Tid, (uint)round.Instance.last_seconds, 0));
		}
		Choose(server, round, BUFF_TIME);
		return true;
	}

	// the blood arena's section of the round, null past the last
	private static BLOOD_ARENA_SECTION_CONFIG Section(Round round)
	{
		BLOOD_ARENA_CONFIG config = ServerItem.Record(UEBloodArenaMan.BLOOD_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as BLOOD_ARENA_CONFIG;
		if (config == null || round.Section >= config.section_num)
		{
			return null;
		}
		return ServerItem.Record(config.section_infos[round.Section].id, ID_SPACE.ID_SPACE_CONFIG) as BLOOD_ARENA_SECTION_CONFIG;
	}

	/// <summary>
	/// Before a section each fighter gets its tokens (the section's token_num_per_player by its place
	/// in the team) and the choice of the section's buffs (BLOOD_ARENA_BUFF_CHOOSE).
	/// </summary>
	private static void Choose(GameServer server, Round round, uint timeOut)
	{
		BLOOD_ARENA_SECTION_CONFIG section = Section(round);
		for (int i = 0; i < round.Fighters.Count; i++)
		{
			Fighter fighter = round.Fighters[i];
			fighter.Tokens += section.token_num_per_player[i % TEAM];
			fighter.Ready = false;
			fighter.Buffs.Clear();
		}
		foreach (ServerLink link in Links(server, round))
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_BLOOD_ARENA_BUFF_CHOOSE);
			os.marshal(round.Section + 1);
			os.marshal(round.Section);
			os.marshal(0);					// no rival team shown
			os.marshal((uint)link.Role.PvpFighter.Tokens);
			os.marshal(timeOut);
			os.marshal(false);
			os.marshal(section.buff_cumulative_num);
			for (int i = 0; i < section.buff_cumulative_num; i++)
			{
				os.marshal(section.cumulative_buffs[i].id);
				os.marshal(section.cumulative_buffs[i].price);
			}
			os.marshal(section.buff_non_cumulative_num);
			for (int i = 0; i < section.buff_non_cumulative_num; i++)
			{
				os.marshal(section.noncumulative_buffs[i].id);
				os.marshal(section.noncumulative_buffs[i].price);
			}
			server.SendGameData(link, os);
		}
	}

	/// <summary>
	/// A buff of the section chosen for next is bought once a choice, for its price in tokens, the
	/// tokens short paid at BLOOD_ARENA_CONFIG's bind_cash_per_token in bound cash, then cash
	/// (BLOOD_BUFF_BUY, bought); another buff, one bought, or too little: BLOOD_BUFF_BUY not bought.
	/// </summary>
	private static void OnBuffBuy(GameServer server, ServerLink link, int buff)
	{
		Fighter fighter = link.Role.PvpFighter;
		if (fighter == null || !fighter.Round.Entered || fighter.Round.InSection)
		{
			return;
		}
		BLOOD_ARENA_SECTION_CONFIG section = Section(fighter.Round);
		BLOOD_ARENA_CONFIG config = ServerItem.Record(UEBloodArenaMan.BLOOD_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as BLOOD_ARENA_CONFIG;
		int price = -1;
		for (int i = 0; i < section.buff_cumulative_num; i++)
		{
			price = section.cumulative_buffs[i].id == buff ? section.cumulative_buffs[i].price : price;
		}
		for (int i = 0; i < section.buff_non_cumulative_num; i++)
		{
			price = section.noncumulative_buffs[i].id == buff ? section.noncumulative_buffs[i].price : price;
		}
		long cash = System.Math.Max(0, price - fighter.Tokens) * (long)config.bind_cash_per_token;
		bool bought = price >= 0 && fighter.Buffs.Count == 0 && link.Role.BindCash + link.Role.Cash >= cash;
		if (bought)
		{
			fighter.Tokens = System.Math.Max(0, fighter.Tokens - price);
			fighter.Buffs.Add(buff);
			if (cash > 0)
			{
				ServerEcon.PayCash(link.Role, cash);
				ServerItem.SendChanged(server, link);
			}
		}
		OctetsStreamLE os = ServerGameData.Command(S2C_BLOOD_BUFF_BUY);
		os.marshal(buff);
		os.marshal((uint)fighter.Tokens);
		os.marshal(bought);
		server.SendGameData(link, os);
	}

	/// <summary>
	/// A fighter is ready for the section; all ready, it starts (BLOOD_ARENA_START): the arena's
	/// monsters (settings.xml) stand again for each, who fights them down to pass the section.
	/// </summary>
	private static void OnReady(GameServer server, ServerLink link)
	{
		Fighter fighter = link.Role.PvpFighter;
		if (fighter == null || !fighter.Round.Entered || fighter.Round.InSection)
		{
			return;
		}
		Round round = fighter.Round;
		fighter.Ready = true;
		if (round.Fighters.Exists(delegate(Fighter f) { return !f.Ready; }))
		{
			return;
		}
		round.InSection = true;
		foreach (ServerLink other in Links(server, round))
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_BLOOD_ARENA_START);
			os.marshal(SECTION_COUNT_DOWN);
			for (int i = 0; i < TEAM; i++)
			{
				ServerRole role = i < round.Fighters.Count ? round.Fighters[i].Role : null;
				MarshalBloodRole(os, role);
			}
			for (int i = 0; i < TEAM; i++)
			{
				os.marshal(0L);				// no rival team here: its fighters are the arena's monsters
				os.marshal(false);
				os.marshal((byte)0);
				os.marshal((byte)0);
				os.marshal((uint)0);
			}
			server.SendGameData(other, os);
			ReviveMonsters(server, other, round.Instance.id_instance);
			ServerWorld.EnterWorld(server, other);
		}
	}

	// a team place of BLOOD_ARENA_START or _RESULT: the role's id, name, level, profession and gender (all 0 for none)
	private static void MarshalBloodRole(OctetsStreamLE os, ServerRole role)
	{
		byte[] name = System.Text.Encoding.Unicode.GetBytes(role != null ? role.Name : string.Empty);
		os.marshal(role != null ? role.Id : 0L);
		os.marshal((uint)name.Length);
		os.marshal(name);
		os.marshal((byte)(role != null ? role.Level : 0));
		os.marshal(role != null ? role.Prof : (byte)0);
		os.marshal(role != null ? role.Gender : (byte)0);
	}

	// the role's monsters of that instance stand again at full HP (they leave its sight, to come in again)
	private static void ReviveMonsters(GameServer server, ServerLink link, int instance)
	{
		List<ServerWorld.Npc> npcs = link.Role.Npcs;
		for (int i = 0; npcs != null && i < npcs.Count; i++)
		{
			if (npcs[i].Instance == instance)
			{
				npcs[i].Hp = npcs[i].MaxHp;
				ServerWorld.LeaveSight(server, npcs[i].Id, new List<ServerLink> { link });
			}
		}
	}

	/// <summary>
	/// A fighter of a section going on has killed its last monster of the arena: the section is
	/// passed, its awards given to each; the next section's choice follows (after the win shown),
	/// or, the last passed, the result (BLOOD_ARENA_RESULT) and the way back after the instance's
	/// count_down_on_finish.
	/// </summary>
	private static void SectionKill(GameServer server, ServerLink link)
	{
		Round round = link.Role.PvpFighter.Round;
		if (!round.InSection || link.Role.Npcs.Exists(delegate(ServerWorld.Npc n) { return n.Instance == round.Instance.id_instance && n.Hp > 0; }))
		{
			return;
		}
		BLOOD_ARENA_SECTION_CONFIG section = Section(round);
		round.InSection = false;
		round.Section++;
		List<ServerLink> links = Links(server, round);
		foreach (ServerLink other in links)
		{
			for (int i = 0; i < section.award_num; i++)
			{
				other.Role.AddItem(section.awards[i].award_item_tid, section.awards[i].award_item_num);
			}
			ServerItem.SendChanged(server, other);
		}
		if (Section(round) != null)
		{
			Choose(server, round, BUFF_TIME + WIN_TIME);
			return;
		}
		round.Over = true;
		foreach (ServerLink other in links)
		{
			PassData(other.Role);
			other.Role.BloodPassed |= (1L << round.Section) - 1;
			other.Role.BloodPassedToday |= (1L << round.Section) - 1;
			server.SendGameData(other, PassData(other.Role));
			OctetsStreamLE os = ServerGameData.Command(S2C_BLOOD_ARENA_RESULT);
			os.marshal((uint)round.Section);
			for (int i = 0; i < TEAM; i++)
			{
				Fighter fighter = i < round.Fighters.Count ? round.Fighters[i] : null;
				MarshalBloodRole(os, fighter != null ? fighter.Role : null);
				os.marshal((long)round.Section);
				os.marshal((byte)(fighter != null ? fighter.NpcKills : 0));
				os.marshal((byte)(fighter != null ? fighter.Deaths : 0));
			}
			server.SendGameData(other, os);
		}
		LeaveLater(server, round, (int)round.Instance.count_down_on_finish);
	}
}
