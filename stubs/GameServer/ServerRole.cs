// Stand-in for the game server: one role of an account and the state the game's commands read and change.
using System.Collections.Generic;
using GNET.Common;
using GNET.Rpcdata;

public class ServerRole
{
	// the client's UELogin.RoleStatus, DlgSelectRoleCell.ROLE_DELETE_TIME and UEUtility.MAX_ROLE_NUM
	public const sbyte STATUS_NORMAL = 0;
	public const sbyte STATUS_DELETING = 1;
	public const int DELETE_WAIT = 7 * 24 * 3600;
	public const int MAX_ROLES = 3;

	public long Id;
	public string Name;
	public byte Gender;
	public byte Prof;
	public int Level;
	public int Exp;
	public sbyte Status;		// NetRoleInfo.status: 0 normal, 1 waiting for deletion
	public int DeleteTime;		// when the deletion was asked, server seconds
	public int CreateTime;
	public int InstanceId;
	public float PosX;
	public float PosY;
	public float PosZ;
	public byte Dir;
	public byte VipLevel;
	public int CashAdd;			// cash charged in all, the VIP level's measure
	public int VipGiftReceived;	// bit n: the gift of VIP level n is taken
	// ITEM: money, cash, bound cash and the packs by IVTR_TYPE (null a free slot); what changed since sent
	public long Money;
	public long Cash;
	public long BindCash;
	public ServerIvtrItem[][] Packs = new ServerIvtrItem[(int)IVTR_TYPE.IVTR_NUMBER][];
	public int PacksChanged;	// bit n: pack n changed
	public long SentMoney = -1;
	public long SentCash = -1;
	public long SentBindCash = -1;
	// SKILL
	public int Branch;						// the profession branch whose skill page is in use
	public Dictionary<int, int> Skills;		// learnt skill id -> level; the settings' start skills from the first entering
	public List<int> SpareBloodSkills = new List<int>();	// learnt bloodline runes that their stage does not use
	public Dictionary<int, long> SkillCoolDownEnds = new Dictionary<int, long>();	// skill cool-down id -> when it ends (Environment.TickCount64)
	// MOUNT: the unlocked mounts, the one ridden out and the one ridden now (0: none), the lent mounts' ends (server seconds)
	public List<ServerMount.Mount> Mounts = new List<ServerMount.Mount>();
	public int ActiveMount;
	public int RidingMount;
	public Dictionary<int, long> MountTimeLimits = new Dictionary<int, long>();
	public uint MountEquipPower;	// what empowered mount equipment gave, spent on upgrading it
	public long BindRideLeader;		// whose mount the role shares (0: none), and its seat there
	public byte BindRideSeat;
	public List<long> BindRideAsks = new List<long>();	// the roles whose invite or application to share a ride waits for this role's answer
	// WING
	public List<ServerWing.Wing> Wings = new List<ServerWing.Wing>();
	public int WingId;			// the worn wing, 0 none
	public Dictionary<int, int> WingTimeLimits = new Dictionary<int, int>();	// time-limited wing -> when its time ends (0 ended)
	// HORCRUX: the unlocked artifacts and the one shown as the weapon (0 for none)
	public System.Collections.Generic.List<ServerHorcrux.Artifact> Horcruxes = new System.Collections.Generic.List<ServerHorcrux.Artifact>();
	public uint ActiveHorcrux;
	// SERVANT: the owned servants (null until the role first enters: settings.xml's Servant), the open summon slots
	public System.Collections.Generic.List<ServerServant.Servant> Servants;
	public int SummonLocationNum;
	public System.Collections.Generic.List<uint> ServantShapes = new System.Collections.Generic.List<uint>();	// unlocked shapes
	public uint ServantActiveShape;		// the shape whose luck skill is active
	public int[] LuckyDrawOne = new int[8];	// single and ten draws made of each lottery fund type
	public int[] LuckyDrawTen = new int[8];
	// ECON
	public int MidasTimes;				// golden touches on MidasDay
	public System.DateTime MidasDay;
	public System.Collections.Generic.List<AuctionDetail> AuctionListings = new System.Collections.Generic.List<AuctionDetail>();
	public System.Collections.Generic.List<Mail> AuctionMails = new System.Collections.Generic.List<Mail>();	// sold (money) and returned (item)
	public int AuctionBarUnlocked;		// sale slots unlocked beyond the first UEAuctionMan.DEFAULT_BAR_COUNT
	public System.Collections.Generic.Dictionary<uint, int> ExchangeCounts = new System.Collections.Generic.Dictionary<uint, int>();	// limited exchange entry -> times on ExchangeDay
	public System.Collections.Generic.Dictionary<uint, int> ExchangeLimits = new System.Collections.Generic.Dictionary<uint, int>();	// its times a day
	public System.DateTime ExchangeDay;
	public System.Collections.Generic.List<UEHostCoolTime.LongCoolDown> ExchangeCoolDowns = new System.Collections.Generic.List<UEHostCoolTime.LongCoolDown>();	// limited exchange entries: times in their period
	public System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<uint>> RandomStores = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<uint>>();	// random store -> its rolled entries
	public long RandomStoreSlot = -1;	// the refresh slot they were rolled in
	// HUD: the PK mode (UENetDef.PVP_ATTACK_MODEL), PK value and level, vitality and fatigue
	public sbyte PkMask = UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE;
	public int PkValue;
	public byte PkLevel;
	public int Vital;
	public int Fatigue;
	public int FatigueClearTimes;	// clears made today
	public long BindBuddy;			// the role this one carries or is carried by
	public long BindInviter;		// the role whose carry invite awaits this one's reply
	public bool Dead;
	public int DeadTime;			// when it died, server seconds
	public int DeadCount;			// deaths counted for the revive's wait and price (up to 10)
	// WORLD: the role's HP, and the NPCs and monsters it sees (each role fights its own)
	public int Hp;
	public int MaxHp;
	public List<ServerWorld.Npc> Npcs;
	public List<ServerWorld.Matter> Matters = new List<ServerWorld.Matter>();	// the mines and drops in its sight
	public long Gathering;		// the mine it gathers, 0 none
	public int MattersMade;		// the drops made so far, which number their ids
	public int PerfusionType;				// the skill type (a skill button) that blood perfusion pours into
	public int PerfusionValue;				// the fused value waiting to be poured
	public int PerfusionRefreshTime;		// when the perfused type was last switched, server seconds
	public int[] PerfusionAddon = new int[5];	// by skill type: the addon poured into it
	public int[] PerfusionTimes = new int[5];	// by skill type: how many times it was poured into
	public int QTEStep = -1;				// in a QTE: 0 its enter skill is due, n the trigger skill of stage n; -1 none
	public long QTEBoss;
	public bool Fighting;				// struck by a monster within ServerWorld's OUT_OF_COMBAT seconds
	public int CombatStrikes;			// the strikes it took, so that only the last one's wait ends the fight
	// SOCIAL
	public List<long> Friends = new List<long>();	// the roles this one has added as friends
	public List<Mail> Mails = new List<Mail>();		// mails from other roles
	public List<long> BlackList = new List<long>();	// the roles this one has blocked
	public List<MessageInfo> SavedMessages = new List<MessageInfo>();	// private lines that came while it was away, not yet fetched
	public List<long> TempFriends = new List<long>();	// the roles it exchanged private lines with (listed while not its friends)
	public long DuelInviter;		// the role whose duel request awaits this one's reply
	public long DuelTarget;			// the role this one is preparing to duel
	public int Flowers;				// flowers received in all
	public int MarriageState;		// UEPlayerDef.MARRIAGE_STATE, with the spouse (or betrothed) it names
	public long Spouse;
	public long EngageAsker;		// the role whose engagement awaits this one's answer
	public long MarryAsker;			// the role whose marriage awaits this one's answer
	public int WeddingIndex = -1;	// the couple's wedding (MARRIED_CONFIG's weddings), -1 none chosen; kept on both partners
	public sbyte InviteSent;		// 1 once this partner has sent its first invitations (CoupleMember's first flag)
	public long InviteTime;			// the wedding time of its latest invitations (seconds)
	public long GotoCoupleEnd;		// when going to the spouse may be done again (Environment.TickCount64)
	// TEAM: the team the role is in (0 none), and the roles whose team invite awaits its answer
	public long TeamId;
	public long Target;			// the object it has selected (PLAYER_INFO_0's target), 0 none
	public List<long> TeamInvites = new List<long>();
	// PROG: the tasks taken (null until the role first enters: settings.xml's Task), how often each was finished, achievement points, adventure level, weekly sweeps made, titles held (id -> expiry, 0 none) and the one shown, skins unlocked
	public Dictionary<uint, ServerProg.Task> Tasks;
	public Dictionary<uint, int> TaskFinishCounts = new Dictionary<uint, int>();
	public int AchievementPoint;
	public int AdventureLevel;
	public int WipeoutWeekTaskTime;
	public Dictionary<int, int> Titles = new Dictionary<int, int>();
	public int CurTitle;
	public List<uint> Skins = new List<uint>();
	public int FightPower;			// PROG: the fight power SELF_POWER gave last (HUD's SendProps), for the rankings
	// DUNGEON: the runs made of each dungeon (its record id) today
	public Dictionary<uint, int> DungeonTimes = new Dictionary<uint, int>();
	public Dictionary<int, int> DungeonResets = new Dictionary<int, int>();	// difficulty -> its resets today
	// the dungeon the role is in (its record, 0 none), its run (a timer of an older run does nothing), when it
	// entered, its deaths then, whether its monsters are cleared, and where the role stood before (instance x y z)
	public uint DungeonIn;
	public int DungeonRun;
	public int DungeonEntered;
	public int DungeonDeaths;
	public bool DungeonCleared;
	public float[] DungeonReturn;
	public Dictionary<uint, int> DungeonGrades = new Dictionary<uint, int>();	// dungeon -> the best grade (stars) reached
	// the team dungeon the role is queued for (0 none), the match it is offered (0 none) and whether it accepted it
	public uint DungeonQueue;
	public long DungeonMatch;
	public bool DungeonAccepted;
	// LEAGUE: the role's league (0 none) and its rank there (LEAGUE_CASTES)
	public long LeagueId;
	public byte LeagueCaste;
	public int[] Sacrifices;				// by altar: today's offering (SACRIFICE_CONFIG id), null until asked
	public bool[] SacrificesDone;
	public int[] SacrificeTokens;			// and the token of its call for the league's help (0 none)
	public System.DateTime SacrificeDay;
	public int LeagueContribution = -1;		// the role's contribution (KP) to spend, -1 until it first enters: settings.xml's League
	public System.DateTime WelfareDay;			// the day it last took its rank's daily welfare, and the rank it took it as
	public byte WelfareCaste;
	public System.DateTime DonationDay;			// the day of its last league donation (one a day)
	// MAP: the line the role is on
	public int Line;
	public List<EnemyInfo> Enemies = new List<EnemyInfo>();	// the roles that killed it
	// HOME: the role's normal house (INDOOR_CONFIG id, 0 none) and the world it stands in
	public int HouseTid;
	public int HomeWorld;
	// HOME: its activated landmark (HOME_CONFIG id, 0 none), the upkeep deposit in home cash and when the
	// next week's upkeep is charged; the owner whose home the role is in (0 none) and the instance it left
	public int HomeLandmark;
	public int HomeDeposit;
	public int HomeChargeTime;
	public long InHomeOf;
	public int HomeLeftInstance;
	public float HomeLeftX;
	public float HomeLeftZ;
	public sbyte[] HomeAccess = new sbyte[] { 1, 1, 1, 1, 1 };	// who may visit: couple, friends, league, team, others
	public bool HomeDecorating;
	public int[] HomeInteraction;	// HOME: the piece and hang point it uses in the home it is in (null none)
	public string HomeBoard = string.Empty;	// HOME: its home's announcement
	public List<GNET.Rpcdata.VisitorMessage> HomeMessages = new List<GNET.Rpcdata.VisitorMessage>();	// HOME: its visitors' messages
	public int[] HomeGifts = new int[3];		// HOME: the gift bags its visitors left, low, middle, high (HOME_VISIT_CONFIG)
	public List<int> Maids = new List<int>();			// HOME: the maids hired (MAID_CONFIG ids) and the one at work (0 none)
	public int ActiveMaid;
	public List<int[]> Furniture = new List<int[]>();	// HOME: its home's furniture: statu (1 placed), tid, index, dir, cellX, cellZ
	public int[] HomeBid;		// HOME: its bid on an auctioned house: world, house_id, price, when the auction ends (null none)
	// WELFARE: the days logged in in a row, and by activity (UIData ActivityAwardTempl id) the award tiers claimed, one bit each
	public int LoginDays = 1;
	public Dictionary<int, int> WelfareClaimed = new Dictionary<int, int>();
	public List<string> UsedGiftCodes = new List<string>();
	public Dictionary<int, int> WelfareBought = new Dictionary<int, int>();	// the activities bought with cash (UIData ActivityAwardTempl ids: packs, funds) and when, server seconds
	public Dictionary<int, int> BuyBackTaken = new Dictionary<int, int>();	// by UIData BuyBack row: the missed rewards bought back or cleared
	public bool OpenServerCleared;		// the new server gifts cleared from its welfare list
	public Dictionary<int, int> WelfareDrawn = new Dictionary<int, int>();	// by scratch card (UIData ActivityAwardTempl id): the awards drawn, one bit each
	public int CompensateDays;		// the days missed, and the experience missed in them, that EXP compensation offers (0 none)
	public long CompensateExp;
	// PVP: the battlefield queued for (its instance id, 0 none) and the tier chosen
	public uint PvpQueue;
	public int PvpTier;
	// MISC: the game settings the client stored last (UEConfig.MarshalGameConfig), null before its first save
	public GNET.Common.Octets GameConfig;
	public ServerPvp.Fighter PvpFighter;	// the role in a battlefield round, null none
	public bool DuelStarted;				// the duel with DuelTarget is fought (its preparing is over)
	public long BloodPassed;				// the blood arena's sections ever passed, one bit each
	public long BloodPassedToday;			// and those passed (or swept) on BloodDay
	public System.DateTime BloodDay;
	public int ChaosItemsToday;				// the chaos war's items won on ChaosDay
	public System.DateTime ChaosDay;
	public int LadderBest;					// the PvP ladder's best rank (0 none), its challenges made on LadderDay
	public int LadderChallenges;
	public System.DateTime LadderDay;
	public int LadderBought;				// the PvP ladder's challenges bought on LadderDay
	public int[] ArenaTimes = new int[4];	// the 3v3 arena's wins and fights today, then this week (the stand-in keeps no days)
	public int ArenaResets;					// the 3v3 arena's records reset (ResetArenaRecord)
	public int CampScore;					// the camp battle's own score (its kills), and its level rewards taken (a bit a level)
	public int CampRewardsTaken;

	/// <summary>
	/// A deleting role is gone once the wait has passed.
	/// </summary>
	public bool IsGone(int now)
	{
		return Status == STATUS_DELETING && now >= DeleteTime + DELETE_WAIT;
	}

	/// <summary>
	/// How many of the template the carried packs (normal, equipment-item and minion bags) hold.
	/// </summary>
	public int CountItem(int tid)
	{
		int count = 0;
		for (int p = (int)IVTR_TYPE.IVTR_NORMAL_PACK; p <= (int)IVTR_TYPE.IVTR_MINION_PACK; p++)
		{
			for (int i = 0; Packs[p] != null && i < Packs[p].Length; i++)
			{
				if (Packs[p][i] != null && Packs[p][i].Tid == (uint)tid)
				{
					count += Packs[p][i].Count;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Takes that many of the template from the carried packs, last slots first; false, and nothing
	/// taken, when they hold fewer.
	/// </summary>
	public bool TakeItem(int tid, int count)
	{
		if (count < 0 || CountItem(tid) < count)
		{
			return false;
		}
		for (int p = (int)IVTR_TYPE.IVTR_MINION_PACK; p >= (int)IVTR_TYPE.IVTR_NORMAL_PACK && count > 0; p--)
		{
			for (int i = Packs[p].Length - 1; i >= 0 && count > 0; i--)
			{
				ServerIvtrItem item = Packs[p][i];
				if (item == null || item.Tid != (uint)tid)
				{
					continue;
				}
				int taken = System.Math.Min(count, item.Count);
				item.Count -= taken;
				count -= taken;
				if (item.Count == 0)
				{
					Packs[p][i] = null;
				}
				PacksChanged |= 1 << p;
			}
		}
		return true;
	}

	/// <summary>
	/// Adds that many of the template to the bag its kind goes to: onto its piles up to the pile
	/// size, then into free slots; false, and nothing added, when there is no such template or no room.
	/// </summary>
	public bool AddItem(int tid, int count)
	{
		IVTR_TYPE type = ServerItem.PackOf((uint)tid);
		if (type == IVTR_TYPE.IVTR_INVALID || count <= 0)
		{
			return false;
		}
		ServerIvtrItem[] pack = Packs[(int)type];
		int pile = ServerItem.PileOf((uint)tid);
		int room = 0;
		for (int i = 0; i < pack.Length; i++)
		{
			room += pack[i] == null ? pile : pack[i].Tid == (uint)tid ? System.Math.Max(pile - pack[i].Count, 0) : 0;
		}
		if (room < count)
		{
			return false;
		}
		// the piles first, then free slots
		for (int pass = 0; pass < 2; pass++)
		{
			for (int i = 0; i < pack.Length && count > 0; i++)
			{
				if (pass == 1 && pack[i] == null)
				{
					pack[i] = new ServerIvtrItem((uint)tid, 0);
				}
				if (pack[i] != null && pack[i].Tid == (uint)tid && pack[i].Count < pile)
				{
					int added = System.Math.Min(count, pile - pack[i].Count);
					pack[i].Count += added;
					count -= added;
				}
			}
		}
		PacksChanged |= 1 << (int)type;
		return true;
	}

	public NetRoleInfo ToNetRoleInfo()
	{
		NetRoleInfo info = new NetRoleInfo();
		info.id = Id;
		info.name = Octets.wrap(Name, "UNICODE");
		info.level = Level;
		info.status = Status;
		info.gender = Gender;
		info.prof = Prof;
		info.delete_time = DeleteTime;
		info.create_time = CreateTime;
		// the name was given at creation
		info.rename_time = CreateTime;
		return info;
	}
}
