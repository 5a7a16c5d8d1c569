/*
 * Sends delivery-server requests built from GNET protocol objects over the current session. Every
 * public method fills one protocol, usually with the host player's id as roleid from HostID, and
 * passes it to Send. Send returns false when there is no session or the session refuses the data.
 * Every caller ignores that result, so a request made without a session is dropped and never
 * queued. Text fields go through ToOctets, which turns null into an empty string before wrapping
 * it with the UNICODE encoding name.
 */
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// Client-to-delivery-server requests: each call fills the matching GNET protocol for the host
/// role and sends it through the session.
/// </summary>
public class UEC2SDlv
{
	private static bool Send(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		// False when there is no session, so callers never reach a null session.
		return session != null && session.SendNetData(protocol);
	}

	private static long HostID()
	{
		return UEGlobal.GetHostPlayerID();
	}

	private static Octets ToOctets(string str)
	{
		// Null text is sent as an empty string, so protocols never carry a null name or
		// announcement.
		return Octets.wrap(str != null ? str : string.Empty, "UNICODE");
	}

	#region 角色
	public static void SelectRole(long roleid, int lineId, int flag)
	{
		GNET.SelectRole p = new GNET.SelectRole();
		p.roleid = roleid;
		p.lineid = lineId;
		p.flag = (byte)flag;
		// The line id is recorded before sending, so it is kept even when the send fails.
		UEGlobal.GetServerListMan().CurLineID = lineId;
		Send(p);
	}

	public static void CreateRole(string name, int prof, int gender)
	{
		GNET.CreateRole p = new GNET.CreateRole();
		// prof and gender are narrowed to bytes.
		p.roleinfo.prof = (byte)prof;
		p.roleinfo.gender = (byte)gender;
		p.name = ToOctets(name);
		Send(p);
	}

	public static void DeleteRole(long roleid)
	{
		GNET.DeleteRole p = new GNET.DeleteRole();
		p.roleid = roleid;
		Send(p);
	}

	public static void UndoDeleteRole(long roleid)
	{
		GNET.UndoDeleteRole p = new GNET.UndoDeleteRole();
		p.roleid = roleid;
		Send(p);
	}

	// halfLogout keeps the link and goes back to role selection (LogoutType.HALF)
	public static void ReLogin(bool halfLogout)
	{
		PlayerLogout p = new PlayerLogout();
		p.roleid = HostID();
		// Any value other than a half logout sends LogoutType.FULL.
		p.type = halfLogout ? LogoutType.HALF : LogoutType.FULL;
		Send(p);
	}

	// moves the role to another line of the server
	public static void ReLogin(long roleid, int lineId)
	{
		PlayerChangeLine p = new PlayerChangeLine();
		// The role id comes from the caller and not from HostID.
		p.roleid = roleid;
		p.line_id = lineId;
		Send(p);
	}

	public static void GetLineList(long roleid)
	{
		GNET.GetLineList p = new GNET.GetLineList();
		p.roleid = roleid;
		Send(p);
	}

	public static void LoadGameConfig()
	{
		GNET.LoadGameConfig p = new GNET.LoadGameConfig();
		p.roleid = HostID();
		Send(p);
	}

	public static void SetGameConfig(OctetsStreamLE os)
	{
		// Copies the whole stream from position 0, one byte at a time, whatever the caller's read
		// position was; afterwards os is left at its end.
		byte[] buf = new byte[os.size()];
		os.position(0);
		for (int i = 0; i < buf.Length; i++)
		{
			buf[i] = os.unmarshal_byte();
		}
		GNET.SetGameConfig p = new GNET.SetGameConfig();
		p.roleid = HostID();
		p.config = new Octets(buf);
		Send(p);
	}

	public static void QueryNewNotify()
	{
		GNET.QueryNewNotify p = new GNET.QueryNewNotify();
		p.roleid = HostID();
		Send(p);
	}

	public static void GetChargeAwardInfo()
	{
		GNET.GetChargeAwardInfo p = new GNET.GetChargeAwardInfo();
		p.roleid = HostID();
		Send(p);
	}

	public static void GetPlayerBaseInfo(LongVector roles)
	{
		GNET.GetPlayerBaseInfo p = new GNET.GetPlayerBaseInfo();
		p.roleid = HostID();
		// The caller's LongVector is passed on as it is, not copied.
		p.playerlist = roles;
		Send(p);
	}

	public static void GetPlayerBriefInfo(LongVector roles)
	{
		GNET.GetPlayerBriefInfo p = new GNET.GetPlayerBriefInfo();
		p.roleid = HostID();
		p.playerlist = roles;
		Send(p);
	}

	public static void RequestRankList(long roleid, int tableId, int page)
	{
		GetTopTable p = new GetTopTable();
		// The requester is the role the caller passes, not necessarily the host.
		p.roleid = roleid;
		p.table_id = tableId;
		p.page = page;
		Send(p);
	}
	#endregion

	#region 好友与消息
	public static void GetMailAndFriendData()
	{
		GNET.GetMailAndFriendData p = new GNET.GetMailAndFriendData();
		p.roleid = HostID();
		Send(p);
	}

	public static void AddFriend(long roleid)
	{
		GNET.AddFriend p = new GNET.AddFriend();
		p.src_roleid = HostID();
		p.dst_roleid = roleid;
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		// The host's own name travels with the request; when there is no host player, an empty
		// name is sent.
		p.name = ToOctets(host != null ? host.Name : string.Empty);
		Send(p);
	}

	public static void AddToBlackList(long roleid)
	{
		GNET.AddToBlackList p = new GNET.AddToBlackList();
		p.src_roleid = HostID();
		p.dst_roleid = roleid;
		Send(p);
	}

	public static void GetBlackList()
	{
		GNET.GetBlackList p = new GNET.GetBlackList();
		p.roleid = HostID();
		Send(p);
	}

	public static void GetTempFriends()
	{
		GNET.GetTempFriends p = new GNET.GetTempFriends();
		p.roleid = HostID();
		Send(p);
	}

	public static void DelFromBlackList(long roleid)
	{
		GNET.DelFromBlackList p = new GNET.DelFromBlackList();
		p.roleid = HostID();
		p.dst_roleid = roleid;
		Send(p);
	}

	public static void GetEnemyInfo(long roleid)
	{
		GNET.GetEnemyInfo p = new GNET.GetEnemyInfo();
		// Queries the given role, not the host.
		p.roleid = roleid;
		Send(p);
	}

	public static void GetNewMessage(long oppositeRoleid)
	{
		GNET.GetNewMessage p = new GNET.GetNewMessage();
		p.roleid = HostID();
		p.opposite_roleid = oppositeRoleid;
		Send(p);
	}

	public static void HelpSacrifice(long targetRoleid, int token)
	{
		GNET.HelpSacrifice p = new GNET.HelpSacrifice();
		p.roleid = HostID();
		p.target_rid = targetRoleid;
		p.token = token;
		Send(p);
	}
	#endregion

	#region 队伍
	public static void TeamInvite(long roleid)
	{
		GNET.TeamInvite p = new GNET.TeamInvite();
		p.roleid = HostID();
		p.target_roleid = roleid;
		Send(p);
	}

	// the answer to a team invite: agreed, or refused
	public static void TeamInviteReply(long inviterId, bool agree)
	{
		GNET.TeamInvite_Re p = new GNET.TeamInvite_Re();
		// The roles are reversed from TeamInvite: roleid is the inviter and target_roleid is the
		// host who answers.
		p.roleid = inviterId;
		p.target_roleid = HostID();
		// 0 means agree; a refusal sends the int value of ERROR_TEAM_REFUSED.
		p.retcode = agree ? 0 : (int)TEAMERRO.ERROR_TEAM_REFUSED;
		Send(p);
	}

	public static void TeamLeave()
	{
		GNET.TeamLeave p = new GNET.TeamLeave();
		p.roleid = HostID();
		Send(p);
	}

	public static void TeamDismiss()
	{
		GNET.TeamDismiss p = new GNET.TeamDismiss();
		p.roleid = HostID();
		Send(p);
	}

	public static void TeamKickOut(long roleid)
	{
		GNET.TeamKickOut p = new GNET.TeamKickOut();
		p.roleid = HostID();
		p.target_roleid = roleid;
		Send(p);
	}

	public static void TeamAbdicate(long roleid)
	{
		GNET.TeamAbdicate p = new GNET.TeamAbdicate();
		p.roleid = HostID();
		p.target_roleid = roleid;
		Send(p);
	}

	public static void TeamPlatformRegister(uint instanceId, UETeamPlatformBaseMan.PlatformType type, int randomRegister)
	{
		PlatformRegister p = new PlatformRegister();
		p.roleid = HostID();
		p.tid = instanceId;
		// The platform type enum goes out as its int value, as it also does in cancel and enter.
		p.platform_type = (int)type;
		p.random_register = randomRegister;
		Send(p);
	}

	public static void TeamPlatformCancel(uint instanceId, UETeamPlatformBaseMan.PlatformType type)
	{
		PlatformCancel p = new PlatformCancel();
		p.roleid = HostID();
		p.tid = instanceId;
		p.platform_type = (int)type;
		Send(p);
	}

	public static void TeamPlatformEnter(bool agree, uint tid, long teamId, UETeamPlatformBaseMan.PlatformType type, int poolId)
	{
		PlatformEnter p = new PlatformEnter();
		p.roleid = HostID();
		// agree goes out as 1 or 0.
		p.agree = (byte)(agree ? 1 : 0);
		p.tid = tid;
		p.team_id = teamId;
		p.platform_type = (int)type;
		p.pool_id = poolId;
		Send(p);
	}
	#endregion

	#region 帮派
	public static void GetLeague()
	{
		LeagueGet p = new LeagueGet();
		p.roleid = HostID();
		Send(p);
	}

	public static void GetLeaguesList(uint page)
	{
		LeagueListGet p = new LeagueListGet();
		p.roleid = HostID();
		p.page = page;
		Send(p);
	}

	public static void GetLeagueBriefInfo(long leagueId)
	{
		LeagueBriefInfoGet p = new LeagueBriefInfoGet();
		p.roleid = HostID();
		p.league_id = leagueId;
		Send(p);
	}

	public static void GetLeagueApplyList(uint page)
	{
		LeagueApplyListGet p = new LeagueApplyListGet();
		p.roleid = HostID();
		p.page = page;
		Send(p);
	}

	public static void GetLeagueMemberList(uint page)
	{
		LeagueMemberListGet p = new LeagueMemberListGet();
		p.roleid = HostID();
		p.page = page;
		Send(p);
	}

	public static void ApplyJoinLeague(long leagueId)
	{
		LeagueApplyJoin p = new LeagueApplyJoin();
		p.roleid = HostID();
		p.league_id = leagueId;
		Send(p);
	}

	public static void AgreeJoinLeague(long leagueId, long inviterId, bool agree)
	{
		GNET.AgreeJoinLeague p = new GNET.AgreeJoinLeague();
		p.roleid = HostID();
		p.league_id = leagueId;
		p.inviter_id = inviterId;
		// agree goes out as a byte, 1 or 0.
		p.agree = (byte)(agree ? 1 : 0);
		Send(p);
	}

	public static void LeagueAuditApply(long applyPlayerId, bool agree)
	{
		GNET.LeagueAuditApply p = new GNET.LeagueAuditApply();
		p.roleid = HostID();
		p.apply_player_id = applyPlayerId;
		// The audit decision goes out as a byte, 1 or 0.
		p.bAgree = (byte)(agree ? 1 : 0);
		Send(p);
	}

	public static void LeagueRefuseAllApply()
	{
		GNET.LeagueRefuseAllApply p = new GNET.LeagueRefuseAllApply();
		p.roleid = HostID();
		Send(p);
	}

	public static void LeagueInvite(long targetId)
	{
		GNET.LeagueInvite p = new GNET.LeagueInvite();
		p.roleid = HostID();
		p.target_player_id = targetId;
		Send(p);
	}

	public static void LeagueCommission(long targetId, byte caste)
	{
		GNET.LeagueCommission p = new GNET.LeagueCommission();
		p.roleid = HostID();
		p.target_player_id = targetId;
		p.caste = caste;
		Send(p);
	}

	public static void LeagueExpel(long targetId)
	{
		GNET.LeagueExpel p = new GNET.LeagueExpel();
		p.roleid = HostID();
		p.target_player_id = targetId;
		Send(p);
	}

	public static void LeagueDemise(long targetId)
	{
		GNET.LeagueDemise p = new GNET.LeagueDemise();
		p.roleid = HostID();
		p.target_player_id = targetId;
		Send(p);
	}

	// gives up the requester's own post
	public static void LeagueResign()
	{
		GNET.LeagueResign p = new GNET.LeagueResign();
		p.roleid = HostID();
		Send(p);
	}

	public static void ResignLeague()
	{
		// Sends the same request as LeagueResign.
		LeagueResign();
	}

	public static void WithdrawLeague()
	{
		LeagueWithdraw p = new LeagueWithdraw();
		p.roleid = HostID();
		Send(p);
	}

	public static void DismissLeague()
	{
		LeagueDismiss p = new LeagueDismiss();
		p.roleid = HostID();
		Send(p);
	}

	public static void RecoverLeague()
	{
		LeagueRecover p = new LeagueRecover();
		p.roleid = HostID();
		Send(p);
	}

	public static void LeagueLevelUp()
	{
		GNET.LeagueLevelUp p = new GNET.LeagueLevelUp();
		p.roleid = HostID();
		Send(p);
	}

	public static void LeaguePrivilege(RpcDataVector<LeagueRightsInfo> rights)
	{
		LeagueModifyRights p = new LeagueModifyRights();
		p.roleid = HostID();
		// The rights vector is passed on as it is.
		p.rights = rights;
		Send(p);
	}

	public static void LeagueAutoJoinLevelSet(byte level, byte autoJoin)
	{
		LeagueAutoJoinSet p = new LeagueAutoJoinSet();
		p.roleid = HostID();
		p.level = level;
		p.auto_join = autoJoin;
		Send(p);
	}

	public static void RequestLeagueAnnouce(string content)
	{
		LeagueModifyAnnounce p = new LeagueModifyAnnounce();
		p.roleid = HostID();
		// The announcement text is wrapped like every other text here, with null sent as empty.
		p.announce = ToOctets(content);
		Send(p);
	}

	// option 1 applies to impeach the leader, 0 asks for the running impeachment
	public static void ApplyLeagueAccuse()
	{
		LeagueImpeachApply p = new LeagueImpeachApply();
		p.roleid = HostID();
		p.option = 1;
		Send(p);
	}

	public static void GetLeagueAccuseInfo()
	{
		LeagueImpeachApply p = new LeagueImpeachApply();
		p.roleid = HostID();
		p.option = 0;
		Send(p);
	}

	public static void GetLeagueActivity(UELeagueActivityMan.LeagueActivityType type)
	{
		GNET.GetLeagueActivity p = new GNET.GetLeagueActivity();
		p.roleid = HostID();
		// The activity type enum goes out as its int value.
		p.activity_type = (int)type;
		Send(p);
	}

	public static void SetLeagueActivity(UELeagueActivityMan.LeagueActivityType type, int lineId, int instId)
	{
		GNET.SetLeagueActivity p = new GNET.SetLeagueActivity();
		p.roleid = HostID();
		p.activity_type = (int)type;
		p.line_id = lineId;
		p.inst_id = instId;
		Send(p);
	}

	public static void GetLeagueActivityConfig(uint cfgType)
	{
		GetLeagueActivityCfg p = new GetLeagueActivityCfg();
		p.roleid = HostID();
		p.cfg_type = cfgType;
		Send(p);
	}

	public static void GetLeagueWarMapList()
	{
		GNET.GetLeagueWarMapList p = new GNET.GetLeagueWarMapList();
		p.roleid = HostID();
		Send(p);
	}

	public static void GetAllMapOwnerLeagueID()
	{
		GetMapOwnerLeague p = new GetMapOwnerLeague();
		p.roleid = HostID();
		Send(p);
	}
	#endregion

	#region 阵营
	public static void GetAllCampBoomInfo()
	{
		GetAllCampInfo p = new GetAllCampInfo();
		p.roleid = HostID();
		Send(p);
	}

	public static void JoinCamp(UECampBattleMan.CAMP_ENUM camp)
	{
		GNET.JoinCamp p = new GNET.JoinCamp();
		p.roleid = HostID();
		// The camp enum is narrowed to a byte.
		p.camp_id = (byte)camp;
		Send(p);
	}
	#endregion

	#region 拍卖
	public static void AuctionOpenSelfShop()
	{
		GNET.AuctionOpenSelfShop p = new GNET.AuctionOpenSelfShop();
		p.roleid = HostID();
		Send(p);
	}
	#endregion

	#region 家园
	public static void AskNormalHouseList(int worldId, long roleid)
	{
		NormalHouseListGet p = new NormalHouseListGet();
		// The role id comes from the caller, not from HostID.
		p.roleid = roleid;
		p.world_id = worldId;
		Send(p);
	}

	public static void QueryOpenWorldCountDown()
	{
		HomeWorldOpenCountDown p = new HomeWorldOpenCountDown();
		p.roleid = HostID();
		Send(p);
	}

	public static void RequestMainTainInfo()
	{
		HomeMaintainQuery p = new HomeMaintainQuery();
		p.roleid = HostID();
		Send(p);
	}

	public static void QueryHomeAccessControl()
	{
		HomeAccessQuery p = new HomeAccessQuery();
		p.roleid = HostID();
		Send(p);
	}

	// the spouse may always visit
	public static void UpdateHomeAccessControl(bool friend, bool teamMember, bool league, bool other)
	{
		HomeAccessUpdate p = new HomeAccessUpdate();
		p.roleid = HostID();
		p.is_couple = 1;
		// The four caller flags each go out as an sbyte, 1 or 0.
		p.is_friend = (sbyte)(friend ? 1 : 0);
		p.is_team = (sbyte)(teamMember ? 1 : 0);
		p.is_league = (sbyte)(league ? 1 : 0);
		p.is_strange = (sbyte)(other ? 1 : 0);
		Send(p);
	}

	public static void QueryHomeBoard(long raiseRoleid, long queryRoleid)
	{
		HomeAnnouncementQuery p = new HomeAnnouncementQuery();
		// Neither id is taken from the host; the caller names both the board owner and the reader.
		p.roleid_Raise = raiseRoleid;
		p.roleid_Query = queryRoleid;
		Send(p);
	}

	public static void UpdateHomeBoard(long roleid, string content)
	{
		HomeAnnouncementUpdate p = new HomeAnnouncementUpdate();
		p.roleid = roleid;
		p.data = ToOctets(content);
		Send(p);
	}

	public static void GetHomeVisitorMessage(long ownerId, long visitorId)
	{
		HomeGetVisitorMessage p = new HomeGetVisitorMessage();
		// Both owner and visitor ids come from the caller.
		p.owner_id = ownerId;
		p.visitor_id = visitorId;
		Send(p);
	}

	public static void SetHomeVisitorMessage(long ownerId, long visitorId, string content, int triggerType)
	{
		HomeSetVisitorMessage p = new HomeSetVisitorMessage();
		p.owner_id = ownerId;
		p.visitor_id = visitorId;
		p.content = ToOctets(content);
		// The trigger type goes out beside the text.
		p.trigger_type = triggerType;
		Send(p);
	}
	#endregion
}
