/*
 * Client-side cache and request layer for game leagues. UELeagueMan hands out one UELeague per id,
 * creating it on first lookup, and keeps id-to-name and name-to-id tables. The
 * OnLeagueDataReceived overloads fill a league from a brief, basic or full server record and mark
 * its name entry as updated. Tick periodically re-requests brief info for every name entry still
 * waiting on the server. A full record creates or refreshes a UELeagueDetail, which holds the
 * LeagueInfo object itself and edits its member and apply lists in place. The Request methods
 * forward to UEC2SDlv, and several of them refuse with a notice on the central server.
 */
using GNET.Common;
using GNET.Rpcdata;
using System.Collections.Generic;
using System.Text;
using BelraVex;

public class UELeagueMan
{
	/// <summary>
	/// One entry of the id-to-name table. While updated is false, Tick keeps asking the server for
	/// that league's brief info.
	/// </summary>
	public class NameInfo
	{
		public bool updated;

		public string name;

		public NameInfo()
		{
			updated = false;
		}
	}

	/// <summary>
	/// Every league returned by GetLeague(long), keyed by id. Entries are only dropped by Clear.
	/// </summary>
	private Dictionary<long, UELeague> mMap;

	/// <summary>
	/// Written with the league's current name on each received record. A rename adds the new key
	/// but leaves the old name mapped to the same id.
	/// </summary>
	private Dictionary<string, long> mNameMap;

	private bool m_bHostLeagueUpdated;

	/// <summary>
	/// GetLeagueName adds placeholder entries (updated false, no name). OnLeagueDataReceived
	/// replaces them with filled entries marked updated.
	/// </summary>
	private Dictionary<long, NameInfo> mId2name;

	/// <summary>
	/// Gates Tick's re-requests; the constructor sets its period to 1000, measured in the same
	/// units Tick receives as deltime.
	/// </summary>
	private UECounter mCounter;

	public uint PageNum
	{
		get;
		set;
	}

	public uint PageTotal
	{
		get;
		set;
	}

	public UELeagueMan()
	{
		mCounter = new UECounter();
		mId2name = new Dictionary<long, NameInfo>();
		mNameMap = new Dictionary<string, long>();
		mMap = new Dictionary<long, UELeague>();
		m_bHostLeagueUpdated = false;
		mCounter.period = 1000u;
	}

	private void AddPlayerNameCache(long id, Octets name)
	{
	}

	/// <summary>
	/// Empties the three tables but keeps the counter and the host flag. Callers still holding a
	/// UELeague keep it, but a later GetLeague for that id builds a new object.
	/// </summary>
	public void Clear()
	{
		mMap.Clear();
		mNameMap.Clear();
		mId2name.Clear();
	}

	public void ClearDelegate()
	{
	}

	/// <summary>
	/// Get-or-create lookup. Id 0 returns null and creates nothing; any other id, including
	/// negative ones, gets an entry. A new league starts in DATA_NOT_READY with a null name,
	/// because ClearData is not called here. Example: GetLeague(42) twice returns the same
	/// instance.
	/// </summary>
	public UELeague GetLeague(long id)
	{
		if (id == 0L)
		{
			return null;
		}
		UELeague league;
		if (!mMap.TryGetValue(id, out league))
		{
			league = new UELeague();
			league.mID = id;
			mMap[id] = league;
		}
		return league;
	}

	public UELeague GetLeague(string szName)
	{
		return null;
	}

	public long GetLeagueIdByName(string szName)
	{
		return -1L;
	}

	public long GetLeagueIdByCopyID(int iCopyID)
	{
		return -1L;
	}

	/// <summary>
	/// Ids of 0 or below give null. On a miss, a placeholder is stored and an empty string is
	/// returned; Tick then requests the name. Until the reply arrives, later calls find the
	/// placeholder and return its null name, not the empty string.
	/// </summary>
	public string GetLeagueName(long leagueID)
	{
		if (leagueID <= 0)
		{
			return null;
		}
		NameInfo value;
		if (mId2name.TryGetValue(leagueID, out value) && value != null)
		{
			return value.name;
		}
		value = new NameInfo();
		mId2name.Add(leagueID, value);
		return string.Empty;
	}

	public int GetLeagueBaseId(long leagueId)
	{
		return -1;
	}

	/// <summary>
	/// Each time the counter fires, a brief-info request goes out for every entry not yet updated,
	/// and this repeats each period until replies arrive. The counter is then reset so the next
	/// period starts over.
	/// </summary>
	public void Tick(uint deltime)
	{
		UEGame game = UEGlobal.GetGame();
		if (mCounter.IncCounter(deltime))
		{
			Dictionary<long, NameInfo>.Enumerator enumerator = mId2name.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (!enumerator.Current.Value.updated)
				{
					UEC2SDlv.GetLeagueBriefInfo(enumerator.Current.Key);
				}
			}
			mCounter.Reset(false);
		}
	}

	/// <summary>
	/// GetLeague only returns null for id 0, so that is the one case skipped. The null check on the
	/// name avoids using null as a dictionary key, which Dictionary rejects with an exception.
	/// </summary>
	public void OnLeagueDataReceived(LeagueBriefInfo briefInfo)
	{
		UELeague league = GetLeague(briefInfo.league_id);
		if (league != null)
		{
			league.LoadData(briefInfo);
			if (league.GetName() != null)
			{
				mNameMap[league.GetName()] = league.GetId();
			}
			NameInfo nameInfo = new NameInfo();
			nameInfo.updated = true;
			nameInfo.name = league.GetName();
			mId2name[league.GetId()] = nameInfo;
			OnDataReceived(league);
		}
	}

	/// <summary>
	/// Same flow as the brief overload, but the league is raised to at most DATA_BASIC.
	/// </summary>
	public void OnLeagueDataReceived(LeagueBasicInfo basicInfo)
	{
		UELeague league = GetLeague(basicInfo.league_id);
		if (league != null)
		{
			league.LoadData(basicInfo);
			if (league.GetName() != null)
			{
				mNameMap[league.GetName()] = league.GetId();
			}
			NameInfo nameInfo = new NameInfo();
			nameInfo.updated = true;
			nameInfo.name = league.GetName();
			mId2name[league.GetId()] = nameInfo;
			OnDataReceived(league);
		}
	}

	/// <summary>
	/// Copies the keys first, then looks each one up, and returns a fresh list the caller may
	/// change. Leagues that have no data yet are included.
	/// </summary>
	public List<UELeague> GetLeagueList()
	{
		List<UELeague> list = new List<UELeague>();
		List<long> list2 = new List<long>(mMap.Keys);
		for (int i = 0; i < list2.Count; i++)
		{
			list.Add(mMap[list2[i]]);
		}
		return list;
	}

	/// <summary>
	/// After the league and its detail are loaded, reputation is parsed again from the same Octets,
	/// replacing the list. Every member record is then handed to the player info cache when that
	/// cache exists.
	/// </summary>
	public void OnLeagueDataReceived(LeagueInfo league)
	{
		UELeague league2 = GetLeague(league.league_id);
		if (league2 != null)
		{
			league2.LoadData(league);
			mNameMap[league2.GetName()] = league2.GetId();
			NameInfo nameInfo = new NameInfo();
			nameInfo.updated = true;
			nameInfo.name = league2.GetName();
			mId2name[league2.GetId()] = nameInfo;
			OnDataReceived(league2);
			UELeagueDetail detail = league2.GetDetail();
			if (detail != null)
			{
				detail.SetReputation(league.reputation);
			}
			for (int i = 0; i < league.members.Count; i++)
			{
				if (UEGlobal.GetPlayerInfoCache() != null)
				{
					UEGlobal.GetPlayerInfoCache().CachePlayerInfo(league.members[i] as LeagueMemberInfo);
				}
			}
		}
	}

	/// <summary>
	/// Only sets the flag; nothing in this class reads or clears it.
	/// </summary>
	public void FireHostLeagueUpdateEvent()
	{
		m_bHostLeagueUpdated = true;
	}

	public void OnDataReceived(UELeague pLeague)
	{
	}

	public int GetCreateLeagueCostMoney()
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null)
		{
			return (int)leagueConfig.create_require_money;
		}
		return -1;
	}

	public int GetCreateLeagueCostCash()
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null)
		{
			return (int)leagueConfig.create_require_cash;
		}
		return -1;
	}

	public int GetCreateLeagueRequireLevel()
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null)
		{
			return (int)leagueConfig.create_require_player_level;
		}
		return -1;
	}

	/// <summary>
	/// Level is 1-based. For example, level 3 reads league_level_ups[2] and returns member_num plus
	/// reserve_num. Level 0, a level past the table, a missing config or a null row all give -1.
	/// The two methods below follow the same rule.
	/// </summary>
	public int GetMaxAllNum(uint level)
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
		{
			LEAGUE_CONFIG.league_level_up league_level_up = leagueConfig.league_level_ups[level - 1];
			if (league_level_up != null)
			{
				return (int)(league_level_up.member_num + league_level_up.reserve_num);
			}
		}
		return -1;
	}

	public int GetMaxReserveNum(uint level)
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
		{
			LEAGUE_CONFIG.league_level_up league_level_up = leagueConfig.league_level_ups[level - 1];
			if (league_level_up != null)
			{
				return (int)league_level_up.reserve_num;
			}
		}
		return -1;
	}

	public int GetMaxMemberNum(uint level)
	{
		LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
		if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
		{
			LEAGUE_CONFIG.league_level_up league_level_up = leagueConfig.league_level_ups[level - 1];
			if (league_level_up != null)
			{
				return (int)league_level_up.member_num;
			}
		}
		return -1;
	}

	public void RequestGetLeagueList(int page)
	{
		UEC2SDlv.GetLeaguesList((uint)page);
	}

	/// <summary>
	/// On the central server this shows the ARENA_FORBID notice instead of sending anything. The
	/// audit, agree-join and invite requests use the same guard.
	/// </summary>
	public void RequestJoinLeague(long leagueID)
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
		}
		else
		{
			UEC2SDlv.ApplyJoinLeague(leagueID);
		}
	}

	public void RequestLeagueAuditApply(long apply_player_id, bool isAgree)
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
		}
		else
		{
			UEC2SDlv.LeagueAuditApply(apply_player_id, isAgree);
		}
	}

	public void RequestLeagueApplyList(uint page)
	{
		UEC2SDlv.GetLeagueApplyList(page);
	}

	public void RequestLeagueMemberList(uint page)
	{
		UEC2SDlv.GetLeagueMemberList(page);
	}

	/// <summary>
	/// Also refuses, with LEAGUE_NO_LEAGUE, when the host player has no league.
	/// </summary>
	public void RequestLeagueInvite(long targetPlayerID)
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
		}
		else if (UEGlobal.GetHostLeague() == null)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"), DlgTipMan.MessageType.ERROR, false);
		}
		else
		{
			UEC2SDlv.LeagueInvite(targetPlayerID);
		}
	}

	public void RequestAgreeJoinLeague(long leagueID, long inviterID, bool isAgree)
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
		}
		else
		{
			UEC2SDlv.AgreeJoinLeague(leagueID, inviterID, isAgree);
		}
	}

	public void RequestLeagueLevelUp()
	{
		UEC2SDlv.LeagueLevelUp();
	}

	public void RequestHostPlayerLeague()
	{
		UEC2SDlv.GetLeague();
	}

	public void RequestWithdrawLeague()
	{
		UEC2SDlv.WithdrawLeague();
	}

	public void RequestResignLeague()
	{
		UEC2SDlv.ResignLeague();
	}

	public void RequestElsePlayerLeague(long leagueID)
	{
		UEC2SDlv.GetLeagueBriefInfo(leagueID);
	}

	public void RequestDismissLeague()
	{
		UEC2SDlv.DismissLeague();
	}

	public void RequestRecoverLeague()
	{
		UEC2SDlv.RecoverLeague();
	}

	public void RequestCommission(long targetPlayerID, byte caste)
	{
		UEC2SDlv.LeagueCommission(targetPlayerID, caste);
	}

	public void RequestResign()
	{
		UEC2SDlv.LeagueResign();
	}

	public void RequestExpel(long targetPlayerID)
	{
		UEC2SDlv.LeagueExpel(targetPlayerID);
	}

	public void RequestDemise(long targetPlayerID)
	{
		UEC2SDlv.LeagueDemise(targetPlayerID);
	}

	public void RequestLeagueAnnouce(string content)
	{
		UEC2SDlv.RequestLeagueAnnouce(content);
	}

	public void SetLeagueAutoJoin(byte level, byte auto_join_switch)
	{
		UEC2SDlv.LeagueAutoJoinLevelSet(level, auto_join_switch);
	}

	public void RefuseAllApply()
	{
		UEC2SDlv.LeagueRefuseAllApply();
	}

	public void RequestPrivilege(RpcDataVector<LeagueRightsInfo> rights)
	{
		UEC2SDlv.LeaguePrivilege(rights);
	}

	/// <summary>
	/// Builds one line per entry in the form "caste == X, rights == Y" followed by a newline. An
	/// empty vector gives an empty string.
	/// </summary>
	public static string ToString(RpcDataVector<LeagueRightsInfo> rights)
	{
		string text = string.Empty;
		for (int i = 0; i < rights.Count; i++)
		{
			LeagueRightsInfo leagueRightsInfo = rights[i];
			text = text + "caste == " + leagueRightsInfo.caste + ", rights == " + leagueRightsInfo.rights + "\n";
		}
		return text;
	}

	/// <summary>
	/// Counts ASCII digits 0 to 9 and rejects the name when digits exceed half its length.
	/// Examples: "ab12" has 2 digits, and 2 is not greater than 2, so it passes; "a123" has 3
	/// digits, 3 is greater than 2, so it fails. An empty name passes. A null name throws at
	/// ToCharArray.
	/// </summary>
	public bool CheckNameNum(string name)
	{
		char[] array = name.ToCharArray();
		float num = 0f;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] >= '0' && array[i] <= '9')
			{
				num += 1f;
			}
		}
		UELogMan.LogMsg("set league name,league name len =" + array.Length + "       num Length=" + num, LoggerFile.LF_DEFAULT);
		float num2 = (float)array.Length / 2f;
		if (num > num2)
		{
			return false;
		}
		return true;
	}
}
/// <summary>
/// Client copy of one league. Its data state only rises as richer records are loaded.
/// </summary>
public class UELeague
{
	/// <summary>
	/// Declaration order is significant: the Is checks compare with &gt;=, and each LoadData raises
	/// the state only up to its own level.
	/// </summary>
	public enum LeagueDataState
	{
		DATA_NOT_READY,
		DATA_BRIEF,
		DATA_BASIC,
		DATA_DETAILED
	}

	/// <summary>
	/// Each value is a distinct power of two.
	/// </summary>
	public enum STATUS_LEAGUE
	{
		STATUS_LEAGUE_NORMAL = 1,
		STATUS_LEAGUE_UPDATE = 2,
		STATUS_LEAGUE_LOCK = 4,
		STATUS_LEAGUE_APPLY = 8,
		STATUS_LEAGUE_DELETING = 0x20,
		STATUS_LEAGUE_EXPEL_COOLING = 0x40
	}

	private LeagueDataState mDataState;

	private bool mIsDataRetrieving;

	/// <summary>
	/// Server time of the last forced reload; ReloadData uses it to throttle automatic retries.
	/// </summary>
	private int mLastRequestTime;

	public long mID;

	private string mStrName;

	private UECampBattleMan.CAMP_ENUM mCamp;

	private long mCharmanID;

	private string mStrCharmanName;

	private string mStrAnnounce;

	private string mStrAnnounce_Inner;

	private short mLevel;

	private int mDevelopment;

	private int mOnlineMembers;

	private int mInformalNum;

	private int mOnlineInformals;

	/// <summary>
	/// When true, the next full load that carries a non-empty announcement posts it to league chat
	/// once and then clears this flag.
	/// </summary>
	private bool mIsFirstAnnouce;

	private uint mLeagueStatus;

	private RpcDataVector<LeagueApplyInfo> mApplyList;

	private RpcDataVector<LeagueMemberInfo> mMemberList;

	private UELeagueDetail mLeagueDetail;

	private LeagueMemberInfo mHostMemberInfo;

	public int MemberCount
	{
		get;
		set;
	}

	public bool NewRequestJoin
	{
		get;
		set;
	}

	public uint ApplyPageNow
	{
		get;
		set;
	}

	public uint ApplyPageTotal
	{
		get;
		set;
	}

	public uint MemberPageNow
	{
		get;
		set;
	}

	public uint MemberPageTotal
	{
		get;
		set;
	}

	public bool RedPointLeagueApply
	{
		get;
		set;
	}

	public UELeague()
	{
		NewRequestJoin = false;
		RedPointLeagueApply = false;
	}

	public bool IsBriefReady()
	{
		return mDataState >= LeagueDataState.DATA_BRIEF;
	}

	public bool IsDetialed()
	{
		return mDataState >= LeagueDataState.DATA_DETAILED;
	}

	public LeagueDataState GetDataState()
	{
		return mDataState;
	}

	public long GetId()
	{
		return mID;
	}

	public string GetName()
	{
		return mStrName;
	}

	/// <summary>
	/// Null or empty input is ignored, so this cannot blank the name.
	/// </summary>
	public void SetName(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			mStrName = name;
		}
	}

	public UECampBattleMan.CAMP_ENUM GetCamp()
	{
		return mCamp;
	}

	public void SetCamp(UECampBattleMan.CAMP_ENUM newCamp)
	{
		mCamp = newCamp;
	}

	public short GetLevel()
	{
		return mLevel;
	}

	public void SetLevel(short level)
	{
		if (level != mLevel)
		{
			mLevel = level;
		}
	}

	public int GetDevelopment()
	{
		return mDevelopment;
	}

	public long GetChairmanId()
	{
		return mCharmanID;
	}

	public string GetChairmanName()
	{
		return mStrCharmanName;
	}

	public string GetAnnounce()
	{
		return mStrAnnounce;
	}

	public string GetAnnounce_Inner()
	{
		return mStrAnnounce_Inner;
	}

	public void SetAnnounce_Inner(string announce)
	{
		mStrAnnounce_Inner = announce;
	}

	public int GetOnlineMembers()
	{
		return mOnlineMembers;
	}

	public int GetInformals()
	{
		return mInformalNum;
	}

	public int GetOnlineInformals()
	{
		return mOnlineInformals;
	}

	public bool IsHostPlayersLeague()
	{
		return UEGlobal.GetHostPlayer().GetLeagueID() == GetId();
	}

	/// <summary>
	/// A forced call stamps the request time. It then asks for the host league's full data if this
	/// is the host's league or is already detailed, and otherwise asks for brief info by id. A
	/// plain call reloads only while DATA_NOT_READY and once more than
	/// LEAGUE_DATA_RELOAD_TIME_THRESHOLD has passed. For example, with a last request at 1000, time
	/// 1061 reloads and 1060 does not. Any reply raises the state, which stops the automatic
	/// retries.
	/// </summary>
	public void ReloadData(bool forceReload = false)
	{
		if (UEGlobal.GetGame() != null)
		{
			if (forceReload)
			{
				mLastRequestTime = UEGlobal.GetGame().GetServGMTTime();
				if (UEGlobal.GetLeagueMan() != null)
				{
					if (IsHostPlayersLeague() || IsDetialed())
					{
						UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
					}
					else
					{
						UEGlobal.GetLeagueMan().RequestElsePlayerLeague(mID);
					}
				}
				return;
			}
			int serveTime = UEGlobal.GetGame().GetServGMTTime();
			if (mDataState == LeagueDataState.DATA_NOT_READY && serveTime - mLastRequestTime > UELeagueDef.LEAGUE_DATA_RELOAD_TIME_THRESHOLD)
			{
				ReloadData(forceReload: true);
			}
		}
	}

	/// <summary>
	/// Returns the league to DATA_NOT_READY with the LEAGUE_UNKNOWN name and drops the detail.
	/// Announcements, status, informal counts and page fields are left as they are. Resetting the
	/// request time to 0 lets the next plain ReloadData fire.
	/// </summary>
	public void ClearData()
	{
		mDataState = LeagueDataState.DATA_NOT_READY;
		mLastRequestTime = 0;
		mStrName = UEGlobal.GetString("LEAGUE_UNKNOWN");
		mLevel = 0;
		mDevelopment = 0;
		mCharmanID = 0L;
		mStrCharmanName = null;
		MemberCount = 0;
		mOnlineMembers = 0;
		mLeagueDetail = null;
		mCamp = UECampBattleMan.CAMP_ENUM.NONE_CAMP;
	}

	public UELeagueDetail GetDetail()
	{
		return mLeagueDetail;
	}

	public bool IsSkillLocked(int iSkillID)
	{
		return false;
	}

	public void SetFirstAnnouce(bool b)
	{
		mIsFirstAnnouce = b;
	}

	public bool GetFirstAnnouce()
	{
		return mIsFirstAnnouce;
	}

	/// <summary>
	/// Records for a different id are ignored. Only the name and level are taken.
	/// </summary>
	public void LoadData(LeagueBriefInfo league)
	{
		if (league.league_id == mID)
		{
			mStrName = UEDataUtil.UnmarshalString(league.league_name);
			mLevel = (short)league.level;
			if (mDataState < LeagueDataState.DATA_BRIEF)
			{
				mDataState = LeagueDataState.DATA_BRIEF;
			}
			OnLoadData();
		}
	}

	/// <summary>
	/// Adds chairman name, development, member count and status to what the brief record gives.
	/// </summary>
	public void LoadData(LeagueBasicInfo league)
	{
		if (league.league_id == mID)
		{
			mStrName = UEDataUtil.UnmarshalString(league.league_name);
			mStrCharmanName = UEDataUtil.UnmarshalString(league.chairman_name);
			mLevel = (short)league.level;
			mDevelopment = (int)league.development;
			MemberCount = league.member_num;
			if (mDataState < LeagueDataState.DATA_BASIC)
			{
				mDataState = LeagueDataState.DATA_BASIC;
			}
			mLeagueStatus = league.status;
			OnLoadData();
		}
	}

	/// <summary>
	/// Counts are rebuilt from the member list. Each entry adds one to MemberCount, and entries
	/// whose status is above 0 count as online; for example, 5 members with 2 online give 5 and 2.
	/// The informal counts are zeroed and not recounted here. The chat post happens before
	/// mStrAnnounce is refreshed, and both announcement fields come from the same record field.
	/// </summary>
	public void LoadData(LeagueInfo league)
	{
		if (league.league_id == mID)
		{
			mCamp = (UECampBattleMan.CAMP_ENUM)league.camp_id;
			mStrName = UEDataUtil.UnmarshalString(league.league_name);
			mCharmanID = league.chairman_id;
			mStrAnnounce_Inner = UEDataUtil.UnmarshalString(league.announce);
			if (!string.IsNullOrEmpty(mStrAnnounce_Inner) && GetFirstAnnouce())
			{
				string msg = string.Format(UEGlobal.GetString("LEAGUE_ANNOUNCEMENT"), mStrAnnounce_Inner);
				UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.LEAGUE, -1L, null);
				SetFirstAnnouce(b: false);
			}
			mStrAnnounce = UEDataUtil.UnmarshalString(league.announce);
			mLevel = (short)league.level;
			mDevelopment = (int)league.development;
			MemberCount = 0;
			mOnlineMembers = 0;
			mInformalNum = 0;
			mOnlineInformals = 0;
			mLeagueStatus = league.status;
			for (int i = 0; i < league.members.Count; i++)
			{
				MemberCount++;
				LeagueMemberInfo leagueMemberInfo = league.members[i] as LeagueMemberInfo;
				if (leagueMemberInfo != null && leagueMemberInfo.status > 0)
				{
					mOnlineMembers++;
				}
			}
			if (mLeagueDetail == null)
			{
				mLeagueDetail = new UELeagueDetail(league);
			}
			else
			{
				mLeagueDetail.LoadData(league);
			}
			if (mDataState < LeagueDataState.DATA_DETAILED)
			{
				mDataState = LeagueDataState.DATA_DETAILED;
			}
			OnLoadData();
		}
	}

	public uint GetLeagueStatus()
	{
		return mLeagueStatus;
	}

	public void SetLeagueStatus(uint status)
	{
		mLeagueStatus = status;
	}

	protected virtual void OnLoadData()
	{
	}

	/// <summary>
	/// Writes reputation slots 1 and 2. SetReputation ignores indexes past the list's end, so a
	/// list of one entry or fewer stores neither value.
	/// </summary>
	public void LeagueLevelUp(short level, int reputation_exp, int reputation_money)
	{
		SetLevel(level);
		UELeagueDetail detail = GetDetail();
		if (detail != null)
		{
			detail.SetReputation(1, reputation_exp);
			detail.SetReputation(2, reputation_money);
		}
	}

	/// <summary>
	/// True only when a detail is loaded, its apply list is non-empty, the host has the recruit
	/// right, and RedPointLeagueApply is still false. Setting that property therefore hides the
	/// point.
	/// </summary>
	public bool IsShowRedPointLeagueApply()
	{
		if (mLeagueDetail != null && mLeagueDetail.GetLeagueApplyList() != null && mLeagueDetail.GetLeagueApplyList().Count > 0 && UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_RECRUIT) && !RedPointLeagueApply)
		{
			return true;
		}
		return false;
	}

	public void SetHostInfo(LeagueMemberInfo info)
	{
		mHostMemberInfo = info;
	}

	public LeagueMemberInfo GetHostMemberInfo()
	{
		return mHostMemberInfo;
	}
}
/// <summary>
/// Holds the LeagueInfo by reference, so member and apply edits change that same object, which
/// others may also hold.
/// </summary>
public class UELeagueDetail
{
	private LeagueInfo mLeague;

	private List<int> mLstReputation;

	/// <summary>
	/// Six display names, indexed by caste value 0 to 5, filled by LoadCasteName.
	/// </summary>
	private string[] mLstCasteNames;

	public int Contribution
	{
		get;
		set;
	}

	public int Exploit
	{
		get;
		set;
	}

	public UELeagueDetail(LeagueInfo league)
	{
		mLstReputation = new List<int>();
		mLstCasteNames = new string[6];
		LoadData(league);
	}

	/// <summary>
	/// Reads a leading int and discards it, then reads a count, then that many ints. For example,
	/// the ints [x, 3, 10, 20, 30] give the list [10, 20, 30]. A count of zero or below leaves the
	/// list empty.
	/// </summary>
	public void SetReputation(Octets data)
	{
		mLstReputation.Clear();
		OctetsStream octetsStream = new OctetsStream(data);
		int val = 0;
		int num = 0;
		octetsStream.unmarshal(ref val);
		octetsStream.unmarshal(ref num);
		for (int i = 0; i < num; i++)
		{
			int val2 = 0;
			octetsStream.unmarshal(ref val2);
			mLstReputation.Add(val2);
		}
	}

	public void LoadCastePrivilege(RpcDataVector<LeagueRightsInfo> rights)
	{
	}

	/// <summary>
	/// For each caste 0 to 5, the first matching entry supplies the name. A caste with no entry
	/// falls back to the localized string "LEAGUE_" plus the enum name. Entries whose caste is 6 or
	/// above are ignored.
	/// </summary>
	public void LoadCasteName(RpcDataVector<LeagueCasteNameInfo> castenames)
	{
		for (int i = 0; i < 6; i++)
		{
			bool flag = false;
			for (int j = 0; j < castenames.Count; j++)
			{
				LeagueCasteNameInfo leagueCasteNameInfo = castenames[j] as LeagueCasteNameInfo;
				if (leagueCasteNameInfo != null && leagueCasteNameInfo.caste == i)
				{
					flag = true;
					mLstCasteNames[i] = UEDataUtil.UnmarshalString(leagueCasteNameInfo.name);
					break;
				}
			}
			if (!flag)
			{
				mLstCasteNames[i] = UEGlobal.GetString("LEAGUE_" + ((LEAGUE_CASTES)i).ToString());
			}
		}
	}

	public RpcDataVector<LeagueMemberInfo> GetMembers()
	{
		return mLeague.members;
	}

	/// <summary>
	/// Scans the whole list, so the last member with the chairman id wins. Returns null when the
	/// chairman is absent.
	/// </summary>
	public LeagueMemberInfo GetChairman()
	{
		LeagueMemberInfo result = null;
		for (int i = 0; i < mLeague.members.Count; i++)
		{
			LeagueMemberInfo leagueMemberInfo = mLeague.members[i] as LeagueMemberInfo;
			if (leagueMemberInfo.roleid == mLeague.chairman_id)
			{
				result = leagueMemberInfo;
			}
		}
		return result;
	}

	/// <summary>
	/// Does nothing when the id is unchanged. Otherwise the first member holding the chairman caste
	/// is demoted to member, then the first member with the new id is promoted. If the new id is
	/// not in the list, the old chairman is still demoted and no member holds the chairman caste.
	/// </summary>
	public void ChangeChairman(long chairmanID)
	{
		if (chairmanID != mLeague.chairman_id)
		{
			mLeague.chairman_id = chairmanID;
			for (int i = 0; i < mLeague.members.Count; i++)
			{
				LeagueMemberInfo leagueMemberInfo = mLeague.members[i] as LeagueMemberInfo;
				if (leagueMemberInfo != null && leagueMemberInfo.caste == (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
				{
					leagueMemberInfo.caste = (byte)LEAGUE_CASTES.CASTE_MEMBER;
					mLeague.members[i] = leagueMemberInfo;
					break;
				}
			}
			for (int j = 0; j < mLeague.members.Count; j++)
			{
				LeagueMemberInfo leagueMemberInfo2 = mLeague.members[j] as LeagueMemberInfo;
				if (leagueMemberInfo2 != null && leagueMemberInfo2.roleid == chairmanID)
				{
					leagueMemberInfo2.caste = (byte)LEAGUE_CASTES.CASTE_CHAIRMAN;
					mLeague.members[j] = leagueMemberInfo2;
					break;
				}
			}
		}
	}

	public long GetChairmanID()
	{
		return mLeague.chairman_id;
	}

	/// <summary>
	/// Gives CASTE_RESERVE when there is no host league or the player is not found. For the host
	/// player, the host league's own member info takes precedence over this detail's list, even
	/// when this detail belongs to another league.
	/// </summary>
	public LEAGUE_CASTES GetCaste(long playerID)
	{
		UELeague hostLeague = UEGlobal.GetHostLeague();
		if (hostLeague != null)
		{
			if (playerID == UEGlobal.GetHostPlayerID() && hostLeague.GetHostMemberInfo() != null)
			{
				return (LEAGUE_CASTES)hostLeague.GetHostMemberInfo().caste;
			}
			LeagueMemberInfo leagueMemberInfo = GetLeagueMemberInfo(playerID);
			if (leagueMemberInfo != null)
			{
				return (LEAGUE_CASTES)leagueMemberInfo.caste;
			}
		}
		return LEAGUE_CASTES.CASTE_RESERVE;
	}

	/// <summary>
	/// Updates only the first matching member. When that member is the host player, the host
	/// league's cached member info is updated too, keeping GetCaste consistent.
	/// </summary>
	public void SetCaste(long playerID, byte caste)
	{
		if (mLeague.members == null)
		{
			return;
		}
		for (int i = 0; i < mLeague.members.Count; i++)
		{
			LeagueMemberInfo leagueMemberInfo = mLeague.members[i] as LeagueMemberInfo;
			if (leagueMemberInfo != null && leagueMemberInfo.roleid == playerID)
			{
				leagueMemberInfo.caste = caste;
				mLeague.members[i] = leagueMemberInfo;
				if (playerID == UEGlobal.GetHostPlayer().CID)
				{
					UELeague hostLeague = UEGlobal.GetHostLeague();
					if (hostLeague != null && hostLeague.GetHostMemberInfo() != null)
					{
						hostLeague.GetHostMemberInfo().caste = caste;
					}
				}
				break;
			}
		}
	}

	public LeagueMemberInfo GetLeagueMemberInfo(long playerID)
	{
		if (mLeague.members != null)
		{
			for (int i = 0; i < mLeague.members.Count; i++)
			{
				LeagueMemberInfo leagueMemberInfo = mLeague.members[i] as LeagueMemberInfo;
				if (leagueMemberInfo != null && leagueMemberInfo.roleid == playerID)
				{
					return leagueMemberInfo;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Indexes the array directly; LoadData has already filled all six slots, but a caste value
	/// outside 0 to 5 throws.
	/// </summary>
	public string GetCasteName(LEAGUE_CASTES caste)
	{
		return mLstCasteNames[(int)caste];
	}

	public int GetCastePrivilege(LEAGUE_CASTES caste)
	{
		return -1;
	}

	/// <summary>
	/// Indexes at or past the end give 0. A negative index passes the check and the list indexer
	/// throws.
	/// </summary>
	public int GetReputation(int index)
	{
		if (index < mLstReputation.Count)
		{
			return mLstReputation[index];
		}
		return 0;
	}

	/// <summary>
	/// Indexes at or past the end are ignored without error, so this never grows the list.
	/// </summary>
	public void SetReputation(int index, int value)
	{
		if (index < mLstReputation.Count)
		{
			mLstReputation[index] = value;
		}
	}

	/// <summary>
	/// Adds LEAGUE_DISMISS_BUFF to the passed object's dismiss_time, so loading the same LeagueInfo
	/// object twice adds it twice. Caste names must be loaded here because GetCasteName relies on
	/// them.
	/// </summary>
	public void LoadData(LeagueInfo league)
	{
		mLeague = league;
		mLeague.dismiss_time += UELeagueDef.LEAGUE_DISMISS_BUFF;
		mLstReputation.Clear();
		SetReputation(league.reputation);
		LoadCasteName(league.castenames);
		LoadCastePrivilege(league.rights);
	}

	/// <summary>
	/// Null input and role ids already present are ignored, so a member is never added twice.
	/// </summary>
	public void AddMember(LeagueMemberInfo leagueMemberInfo)
	{
		if (leagueMemberInfo != null)
		{
			LeagueMemberInfo leagueMemberInfo2 = GetLeagueMemberInfo(leagueMemberInfo.roleid);
			if (leagueMemberInfo2 == null)
			{
				mLeague.members.Add(leagueMemberInfo);
			}
		}
	}

	public void RemoveMember(long roleID)
	{
		LeagueMemberInfo leagueMemberInfo = GetLeagueMemberInfo(roleID);
		if (leagueMemberInfo != null)
		{
			mLeague.members.Remove(leagueMemberInfo);
		}
	}

	/// <summary>
	/// Copies caste, level, offline time, status and both contribution values onto the existing
	/// record; other fields are kept. Unknown role ids are ignored.
	/// </summary>
	public void SyncMemberInfo(LeagueMemberChangeInfo changeInfo)
	{
		if (changeInfo != null)
		{
			LeagueMemberInfo leagueMemberInfo = GetLeagueMemberInfo(changeInfo.roleid);
			if (leagueMemberInfo != null)
			{
				leagueMemberInfo.caste = changeInfo.caste;
				leagueMemberInfo.level = changeInfo.level;
				leagueMemberInfo.offline_time = changeInfo.offline_time;
				leagueMemberInfo.status = changeInfo.status;
				leagueMemberInfo.contribution = changeInfo.contribution;
				leagueMemberInfo.contribution_total = changeInfo.contribution_total;
			}
		}
	}

	/// <summary>
	/// Null is ignored, so the list cannot be cleared this way.
	/// </summary>
	public void SetLeagueApplyList(RpcDataVector<LeagueApplyInfo> rpcDataVector)
	{
		if (rpcDataVector != null)
		{
			mLeague.applys = rpcDataVector;
		}
	}

	public RpcDataVector<LeagueApplyInfo> GetLeagueApplyList()
	{
		return mLeague.applys;
	}

	/// <summary>
	/// Replaces the member list and copies the host player's caste from their entry. If the host is
	/// not in the list, LeagueCaste keeps its old value.
	/// </summary>
	public void SetLeagueMemberList(RpcDataVector<LeagueMemberInfo> rpcDataVector)
	{
		if (rpcDataVector != null)
		{
			mLeague.members = rpcDataVector;
			for (int i = 0; i < mLeague.members.Count; i++)
			{
				LeagueMemberInfo leagueMemberInfo = mLeague.members[i] as LeagueMemberInfo;
				if (leagueMemberInfo.roleid == UEGlobal.GetHostPlayer().CID)
				{
					UEGlobal.GetHostPlayer().LeagueCaste = (LEAGUE_CASTES)leagueMemberInfo.caste;
					break;
				}
			}
		}
	}

	public RpcDataVector<LeagueMemberInfo> GetLeagueMemberList()
	{
		return mLeague.members;
	}

	public LeagueInfo GetLeagueInfo()
	{
		return mLeague;
	}
}
public class UELeagueDef
{
	/// <summary>
	/// 21 rows of four values; the first value in each row equals the row's index.
	/// </summary>
	public static int[,] LEAGUE_RIGTH_DICT = new int[21, 4]
	{
		{
			0,
			5,
			0,
			0
		},
		{
			1,
			5,
			2,
			2
		},
		{
			2,
			5,
			3,
			3
		},
		{
			3,
			5,
			3,
			3
		},
		{
			4,
			5,
			2,
			2
		},
		{
			5,
			5,
			4,
			4
		},
		{
			6,
			5,
			4,
			4
		},
		{
			7,
			5,
			3,
			3
		},
		{
			8,
			5,
			3,
			3
		},
		{
			9,
			5,
			2,
			2
		},
		{
			10,
			5,
			5,
			5
		},
		{
			11,
			5,
			3,
			3
		},
		{
			12,
			5,
			4,
			4
		},
		{
			13,
			5,
			3,
			3
		},
		{
			14,
			5,
			5,
			5
		},
		{
			15,
			4,
			0,
			0
		},
		{
			16,
			5,
			5,
			5
		},
		{
			17,
			5,
			4,
			3
		},
		{
			18,
			5,
			4,
			3
		},
		{
			19,
			5,
			4,
			3
		},
		{
			20,
			4,
			1,
			1
		}
	};

	/// <summary>
	/// 21 entries, the same count as the rows above, and each one a single distinct bit.
	/// </summary>
	public static int[] LEAGUE_RIGHT_MASK = new int[21]
	{
		1,
		4,
		8,
		16,
		32,
		64,
		128,
		256,
		512,
		1024,
		16384,
		32768,
		131072,
		2097152,
		4194304,
		8388608,
		67108864,
		134217728,
		268435456,
		536870912,
		1073741824
	};

	public const int LEAGUE_LEVEL_PRE = 0;

	public const int LEAGUE_LVL_FULL = 10;

	/// <summary>
	/// Compared against the gap in server time inside UELeague.ReloadData.
	/// </summary>
	public const int LEAGUE_DATA_RELOAD_TIME_THRESHOLD = 60;

	/// <summary>
	/// Added to dismiss_time each time UELeagueDetail.LoadData runs.
	/// </summary>
	public const int LEAGUE_DISMISS_BUFF = 1296000;

	public const int LEAGUE_REFERENCEE_NUM = 3;

	public const int LEAGUE_REPUTATION_MAX_COUNT = 4;
}
public class LEAGUE_REQ
{
	private const int LEAGUE_JOIN_LEVEL = 20;

	private const int CREATE_LEAGUE_PLAYER_LEVEL_REQ = 35;

	private const int CREATE_LEAGUE_MONEY_REQ = 3000000;

	private const int CREATE_LEAGUE_ITEM_REQ = 20850;
}
