// Stand-in for the game server: the social features (chat, friends, black lists, mail, duels, flowers,
// engagements and marriages: the wedding, its invitations, the parade, going to the spouse),
// relayed between the roles in the world and answered from their stored state and the client's
// own records.
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerSocial
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_MAIL_OP = 58;					// [u32 mailCmdID][u32 len][u16 mail id]: UEC2SCmd's MAIL_OP_*
	public const ushort C2S_DUEL_REQUEST = 89;				// [i64 target]
	public const ushort C2S_DUEL_REPLY = 90;				// [i64 target][i32 reply: 1 agrees]
	public const ushort C2S_SEND_FLOWERS = 126;				// [i64 target][i32 num]
	public const ushort C2S_ENGAGED = 135;					// [i64 target]
	public const ushort C2S_SELECT_WEDDING = 136;			// [i32 flag][i32 type: the wedding's cost_type][i32 index]
	public const ushort C2S_GET_MARRIED = 137;				// [i64 spouse]
	public const ushort C2S_SEND_INVITATION = 138;			// [u8 first][u8 wedding_index][u32 len][u32 receivers][i64 time][string owner][string text]
	public const ushort C2S_GOTO_COUPLE = 139;

	// server to client (src/DuelActions.cs)
	public const ushort S2C_DUEL_RECV_REQUEST = 191;		// [i64 player_id]
	public const ushort S2C_DUEL_REJECT_REQUEST = 192;		// [i64 player_id]
	public const ushort S2C_DUEL_PREPARE = 193;				// [i64 player_id][i32 delay]
	public const ushort S2C_RECEIVE_FLOWERS = 376;			// [i32 total_flowers][i32 recv_flowers][string sender_name]
	public const ushort S2C_BROAD_BECOME_COUPLE = 270;		// [i64 husband][i64 wife][i32 status: UEPlayerDef.MARRIAGE_STATE]
	// (src/CruiseActions.cs)
	public const ushort S2C_PLAYER_CRUISE_START = 185;		// [i64 groom][i64 bride][i64 start time][f32 x y z][i32 wedding index]
	public const ushort S2C_PLAYER_CRUISE_POS = 186;		// [i64 groom][i64 bride][bool the groom's][i64 start time][u8 stop][f32 x y z][i32 wedding index]
	public const ushort S2C_PLAYER_CRUISE_END = 187;		// [i64 groom][i64 bride]

	private const int DUEL_PREPARE_SECONDS = 3;				// the count down before a duel (ServerPvp starts it then)

	private const uint INVITE_FRIENDS_ONLY = 1;				// SendInvitation's receivers: 0 friends and league, 1 friends, 2 league
	private const uint INVITE_LEAGUE_ONLY = 2;

	private const uint MAIL_OP_READ = 1;
	private const uint MAIL_OP_GET_ATTACH = 2;

	private static int sNextMailId = 1;

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_MAIL_OP:
				uint op = data.unmarshal_uint();
				data.unmarshal_uint();		// the content's length
				OnMailOP(server, link, op, data.unmarshal_ushort());
				return true;
			case C2S_DUEL_REQUEST:
				OnDuelRequest(server, link, data.unmarshal_long());
				return true;
			case C2S_DUEL_REPLY:
				OnDuelReply(server, link, data.unmarshal_long(), data.unmarshal_int());
				return true;
			case C2S_SEND_FLOWERS:
				OnSendFlowers(server, link, data.unmarshal_long(), data.unmarshal_int());
				return true;
			case C2S_ENGAGED:
				OnEngaged(server, link, data.unmarshal_long());
				return true;
			case C2S_SELECT_WEDDING:
				int flag = data.unmarshal_int();
				int type = data.unmarshal_int();
				OnSelectWedding(server, link, flag, type, data.unmarshal_int());
				return true;
			case C2S_GET_MARRIED:
				OnGetMarried(server, link, data.unmarshal_long());
				return true;
			case C2S_SEND_INVITATION:
				sbyte first = data.unmarshal_sbyte();
				int index = data.unmarshal_byte();
				data.unmarshal_uint();		// the content's length
				uint receivers = data.unmarshal_uint();
				long time = data.unmarshal_long();
				data.unmarshal_String("UNICODE");	// the owner's text (the wedding index)
				OnSendInvitation(server, link, first == 1, index, receivers, time, data.unmarshal_String("UNICODE"));
				return true;
			case C2S_GOTO_COUPLE:
				OnGotoCouple(server, link);
				return true;
		}
		return false;
	}

	/// <summary>
	/// An engagement offered to a role in the instance reaches it (GetEngagedNotify) when both are
	/// single, of the two genders, at MARRIED_CONFIG's engage_role_lv, no other offer waits on it
	/// and the offerer holds the engage items; any other is not answered.
	/// </summary>
	private static void OnEngaged(GameServer server, ServerLink link, long targetId)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, targetId);
		MARRIED_CONFIG config = MarryConfig();
		if (target == null || target == link || config == null || !CanEngage(link.Role, target.Role, config) || target.Role.EngageAsker != 0)
		{
			return;
		}
		target.Role.EngageAsker = link.Role.Id;
		GetEngagedNotify notify = new GetEngagedNotify();
		notify.argument.requestor = link.Role.Id;
		notify.argument.target = targetId;
		server.Send(target.Session, notify);
	}

	private static bool CanEngage(ServerRole role, ServerRole target, MARRIED_CONFIG config)
	{
		return role.MarriageState == (int)UEPlayerDef.MARRIAGE_STATE.SINGLE && target.MarriageState == (int)UEPlayerDef.MARRIAGE_STATE.SINGLE
			&& role.Gender != target.Gender && role.Level >= config.engage_role_lv && target.Level >= config.engage_role_lv
			&& role.CountItem(config.engage_item_id) >= config.engage_item_num;
	}

	/// <summary>
	/// The answer to the offer waiting (retcode 0 accepts): the offerer's engage items are taken
	/// and both are engaged to each other, which all in the instance see (BROAD_BECOME_COUPLE). A
	/// refusal, or an answer to no offer, leaves the state as it was.
	/// </summary>
	private static void OnEngagedAnswer(GameServer server, ServerLink link, GetEngagedNotify p)
	{
		ServerLink asker = Agreed(server, link, ref link.Role.EngageAsker, p.argument.requestor, p.result.retcode);
		MARRIED_CONFIG config = MarryConfig();
		if (asker == null || !CanEngage(asker.Role, link.Role, config)
			|| !asker.Role.TakeItem(config.engage_item_id, config.engage_item_num))
		{
			return;
		}
		ServerItem.SendChanged(server, asker);
		asker.Role.Spouse = link.Role.Id;
		link.Role.Spouse = asker.Role.Id;
		asker.Role.WeddingIndex = link.Role.WeddingIndex = -1;
		asker.Role.InviteSent = link.Role.InviteSent = 0;
		BecomeCouple(server, link, asker, UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT);
	}

	// the offerer in the instance of the engagement or marriage that waits on the role, when the answer is to
	// it and agrees (retcode 0); the wait ends either way
	private static ServerLink Agreed(GameServer server, ServerLink link, ref long asker, long requestor, int retcode)
	{
		if (asker == 0 || asker != requestor)
		{
			return null;
		}
		asker = 0;
		return retcode == 0 ? server.FindInWorld(link.Role.InstanceId, requestor) : null;
	}

	private static MARRIED_CONFIG MarryConfig()
	{
		return ServerItem.Record(UEDataUtil.MARRY_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as MARRIED_CONFIG;
	}

	// both partners take the state, which all in the instance see (BROAD_BECOME_COUPLE), and get the couple record
	private static void BecomeCouple(GameServer server, ServerLink link, ServerLink partner, UEPlayerDef.MARRIAGE_STATE state)
	{
		link.Role.MarriageState = partner.Role.MarriageState = (int)state;
		ServerRole husband = partner.Role.Gender == 0 ? partner.Role : link.Role;
		OctetsStreamLE os = ServerGameData.Command(S2C_BROAD_BECOME_COUPLE);
		os.marshal(husband.Id);
		os.marshal(husband.Spouse);
		os.marshal(husband.MarriageState);
		server.SendGameData(link, os);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, os);
		}
		SendCouple(server, link.Role);
	}

	// the couple record (CoupleInfoNotify, the stand-in's own id) to both partners in the world
	private static void SendCouple(GameServer server, ServerRole role)
	{
		CoupleInfoNotify notify = Couple(server, role);
		foreach (ServerLink other in server.InGame())
		{
			if (other.Role == role || other.Role.Id == role.Spouse)
			{
				notify.roleid = other.Role.Id;
				server.Send(other.Session, notify);
			}
		}
	}

	private static CoupleInfoNotify Couple(GameServer server, ServerRole role)
	{
		ServerRole spouse = server.FindRole(role.Spouse);
		ServerRole husband = role.Gender == 0 ? role : spouse;
		ServerRole wife = role.Gender == 0 ? spouse : role;
		CoupleInfoNotify notify = new CoupleInfoNotify();
		notify.roleid = role.Id;
		CoupleMember couple = notify.couple;
		couple.marry_id = husband.Id;
		couple.husband = husband.Id;
		couple.wife = wife.Id;
		couple.wedding_index = role.WeddingIndex;
		couple.marry_status = (sbyte)role.MarriageState;
		couple.husband_level = (byte)husband.Level;
		couple.wife_level = (byte)wife.Level;
		couple.husband_prof = husband.Prof;
		couple.wife_prof = wife.Prof;
		couple.husband_name = Octets.wrap(husband.Name, "UNICODE");
		couple.wife_name = Octets.wrap(wife.Name, "UNICODE");
		couple.husband_gender = husband.Gender;
		couple.wife_gender = wife.Gender;
		couple.husband_first = husband.InviteSent;
		couple.wife_first = wife.InviteSent;
		couple.husband_time = husband.InviteTime;
		couple.wife_time = wife.InviteTime;
		return notify;
	}

	/// <summary>
	/// An engaged couple's wedding (flag 0), one of MARRIED_CONFIG's weddings of the cost type it
	/// names, chosen once: its cost_num is taken in gold (FUND_TYPE.MONEY) or diamonds (CASH, bound
	/// first), both partners keep it and get the couple record. Another flag, a wedding chosen
	/// already or too little to pay: the state as it was, unanswered.
	/// </summary>
	private static void OnSelectWedding(GameServer server, ServerLink link, int flag, int type, int index)
	{
		ServerRole role = link.Role;
		ServerRole spouse = server.FindRole(role.Spouse);
		MARRIED_CONFIG config = MarryConfig();
		if (flag != 0 || config == null || spouse == null || role.MarriageState != (int)UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT
			|| role.WeddingIndex >= 0 || index < 0 || index >= config.weddings.Length || type != config.weddings[index].cost_type)
		{
			return;
		}
		int cost = config.weddings[index].cost_num;
		if (type == (int)UELottery.FUND_TYPE.MONEY && role.Money >= cost)
		{
			role.Money -= cost;
		}
		else if (type == (int)UELottery.FUND_TYPE.CASH && role.BindCash + role.Cash >= cost)
		{
			ServerEcon.PayCash(role, cost);
		}
		else
		{
			return;
		}
		role.WeddingIndex = spouse.WeddingIndex = index;
		ServerItem.SendChanged(server, link);
		SendCouple(server, role);
	}

	/// <summary>
	/// The invitations of a couple's chosen wedding, the first (free, once) or again (for the
	/// wedding's invitation_cost in diamonds, bound first): a mail of the text from the sender to
	/// each other role among its friends, its league or both (the receivers' flag); the sender's
	/// first flag and wedding time are kept and both partners get the couple record. No wedding,
	/// another one, a first sent twice or too little to pay: the state as it was, unanswered.
	/// </summary>
	private static void OnSendInvitation(GameServer server, ServerLink link, bool first, int index, uint receivers, long time, string text)
	{
		ServerRole role = link.Role;
		MARRIED_CONFIG config = MarryConfig();
		if (config == null || role.Spouse == 0 || role.WeddingIndex < 0 || index != role.WeddingIndex || first != (role.InviteSent == 0))
		{
			return;
		}
		if (!first)
		{
			int cost = config.weddings[index].invitation_cost;
			if (role.BindCash + role.Cash < cost)
			{
				return;
			}
			ServerEcon.PayCash(role, cost);
		}
		foreach (ServerRole other in server.AllRoles())
		{
			bool friend = receivers != INVITE_LEAGUE_ONLY && role.Friends.Contains(other.Id);
			bool league = receivers != INVITE_FRIENDS_ONLY && role.LeagueId != 0 && other.LeagueId == role.LeagueId;
			if (other != role && other.Id != role.Spouse && (friend || league))
			{
				Mail mail = NewMail(role);
				mail.context = Octets.wrap(text, "UNICODE");
				Deliver(server, other, mail);
			}
		}
		role.InviteSent = 1;
		role.InviteTime = time;
		ServerItem.SendChanged(server, link);
		SendCouple(server, role);
	}

	/// <summary>
	/// The marriage offered to the betrothed in the instance when the couple has chosen its wedding
	/// and the offerer holds MARRIED_CONFIG's marry items and no offer waits on the other: it is
	/// asked (GetMarriedNotify); any other is not answered.
	/// </summary>
	private static void OnGetMarried(GameServer server, ServerLink link, long spouseId)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, spouseId);
		MARRIED_CONFIG config = MarryConfig();
		if (target == null || config == null || !CanMarry(link.Role, target.Role, config) || target.Role.MarryAsker != 0)
		{
			return;
		}
		target.Role.MarryAsker = link.Role.Id;
		GetMarriedNotify notify = new GetMarriedNotify();
		notify.argument.requestor = link.Role.Id;
		notify.argument.target = spouseId;
		server.Send(target.Session, notify);
	}

	private static bool CanMarry(ServerRole role, ServerRole target, MARRIED_CONFIG config)
	{
		return role.MarriageState == (int)UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT && role.Spouse == target.Id && target.Spouse == role.Id
			&& role.WeddingIndex >= 0 && role.CountItem(config.marry_item_id) >= config.marry_item_num;
	}

	/// <summary>
	/// The answer to the marriage waiting (retcode 0 agrees): the offerer's marry items are taken,
	/// both are married (BROAD_BECOME_COUPLE to all in the instance, the couple record to both) and
	/// their wedding parade starts. A refusal leaves the state as it was.
	/// </summary>
	private static void OnMarriedAnswer(GameServer server, ServerLink link, GetMarriedNotify p)
	{
		ServerLink asker = Agreed(server, link, ref link.Role.MarryAsker, p.argument.requestor, p.result.retcode);
		MARRIED_CONFIG config = MarryConfig();
		if (asker == null || !CanMarry(asker.Role, link.Role, config)
			|| !asker.Role.TakeItem(config.marry_item_id, config.marry_item_num))
		{
			return;
		}
		ServerItem.SendChanged(server, asker);
		BecomeCouple(server, link, asker, UEPlayerDef.MARRIAGE_STATE.MARRIED);
		Parade(server, link, asker.Role.Gender == 0 ? asker.Role : link.Role, asker.Role.Gender == 0 ? link.Role : asker.Role, config);
	}

	/// <summary>
	/// The wedding parade: all in the couple's instance see it start (PLAYER_CRUISE_START), half
	/// way through each partner's point (PLAYER_CRUISE_POS) and, after MARRIED_CONFIG's
	/// cruise_duration, its end (PLAYER_CRUISE_END), the groom and the bride standing at the
	/// config's end points.
	/// </summary>
	private static void Parade(GameServer server, ServerLink link, ServerRole groom, ServerRole bride, MARRIED_CONFIG config)
	{
		long start = GameServer.Now();
		float[] groomFrom = new float[] { groom.PosX, groom.PosY, groom.PosZ };
		float[] brideFrom = new float[] { bride.PosX, bride.PosY, bride.PosZ };
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_CRUISE_START);
		os.marshal(groom.Id);
		os.marshal(bride.Id);
		os.marshal(start);
		MarshalPoint(os, groomFrom, groomFrom, 0);
		os.marshal(groom.WeddingIndex);
		SendToInstance(server, link, os);
		ServerGameData.Later(server, config.cruise_duration / 2, delegate
		{
			ParadePos(server, link, groom, bride, start, true, groomFrom, config.male_path_end_pos);
			ParadePos(server, link, groom, bride, start, false, brideFrom, config.female_path_end_pos);
		});
		ServerGameData.Later(server, config.cruise_duration, delegate
		{
			groom.PosX = config.male_path_end_pos[0];
			groom.PosY = config.male_path_end_pos[1];
			groom.PosZ = config.male_path_end_pos[2];
			bride.PosX = config.female_path_end_pos[0];
			bride.PosY = config.female_path_end_pos[1];
			bride.PosZ = config.female_path_end_pos[2];
			OctetsStreamLE end = ServerGameData.Command(S2C_PLAYER_CRUISE_END);
			end.marshal(groom.Id);
			end.marshal(bride.Id);
			SendToInstance(server, link, end);
		});
	}

	// a partner's point half way from where it started to its end point
	private static void ParadePos(GameServer server, ServerLink link, ServerRole groom, ServerRole bride, long start, bool ofGroom, float[] from, float[] to)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_CRUISE_POS);
		os.marshal(groom.Id);
		os.marshal(bride.Id);
		os.marshal(ofGroom);
		os.marshal(start);
		os.marshal((byte)0);
		MarshalPoint(os, from, to, 0.5f);
		os.marshal(groom.WeddingIndex);
		SendToInstance(server, link, os);
	}

	private static void MarshalPoint(OctetsStreamLE os, float[] from, float[] to, float k)
	{
		for (int i = 0; i < 3; i++)
		{
			os.marshal(from[i] + (to[i] - from[i]) * k);
		}
	}

	// to the role, while it is in the world, and all in its instance
	private static void SendToInstance(GameServer server, ServerLink link, OctetsStreamLE os)
	{
		if (!server.InGame().Contains(link))
		{
			return;
		}
		server.SendGameData(link, os);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, os);
		}
	}

	/// <summary>
	/// A married role goes to its spouse in the same instance, as quick travel places a role
	/// (SELF_INFO sets the host there, beside the spouse), when its CT_GOTO_COUPLE cool-down has run
	/// out; it starts again for its marriage level's arrive_cd (SET_COOLDOWN). Anything else is not
	/// answered.
	/// </summary>
	private static void OnGotoCouple(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		ServerLink spouse = server.FindInWorld(role.InstanceId, role.Spouse);
		MARRIED_CONFIG config = MarryConfig();
		long now = System.Environment.TickCount64;
		if (spouse == null || config == null || role.MarriageState != (int)UEPlayerDef.MARRIAGE_STATE.MARRIED || now < role.GotoCoupleEnd)
		{
			return;
		}
		int cd = config.stages[0].arrive_cd * 1000;		// the first marriage level's: the stand-in keeps no intimacy
		role.GotoCoupleEnd = now + cd;
		role.PosX = spouse.Role.PosX + 1;
		role.PosY = spouse.Role.PosY;
		role.PosZ = spouse.Role.PosZ;
		OctetsStreamLE os = ServerGameData.Command(ServerSkill.S2C_SET_COOLDOWN);
		os.marshal(UECoolTime.Cool_Time_Type.CT_GOTO_COUPLE);
		os.marshal(cd);
		server.SendGameData(link, os);
		server.SendGameData(link, ServerGameData.SelfInfo(role));
	}

	/// <summary>
	/// A duel request reaches a role in the requester's instance when both are at
	/// SPECIAL_ID_CONFIG.player_duel_level_req and neither is in a duel; any other is not answered.
	/// </summary>
	private static void OnDuelRequest(GameServer server, ServerLink link, long targetId)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, targetId);
		SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		int level = config != null ? config.player_duel_level_req : 0;
		if (target == null || target == link || link.Role.Level < level || target.Role.Level < level
			|| link.Role.DuelTarget != 0 || target.Role.DuelTarget != 0)
		{
			return;
		}
		target.Role.DuelInviter = link.Role.Id;
		server.SendGameData(target, PlayerCommand(S2C_DUEL_RECV_REQUEST, link.Role.Id));
	}

	// the requested role agrees (both prepare) or refuses (the requester is told); a reply to no request is not answered
	private static void OnDuelReply(GameServer server, ServerLink link, long inviterId, int reply)
	{
		ServerLink inviter = server.FindInWorld(link.Role.InstanceId, inviterId);
		if (inviter == null || link.Role.DuelInviter != inviterId)
		{
			return;
		}
		link.Role.DuelInviter = 0;
		if (reply != 1)
		{
			server.SendGameData(inviter, PlayerCommand(S2C_DUEL_REJECT_REQUEST, link.Role.Id));
			return;
		}
		link.Role.DuelTarget = inviterId;
		inviter.Role.DuelTarget = link.Role.Id;
		OctetsStreamLE prepare = PlayerCommand(S2C_DUEL_PREPARE, inviterId);
		prepare.marshal(DUEL_PREPARE_SECONDS);
		server.SendGameData(link, prepare);
		prepare = PlayerCommand(S2C_DUEL_PREPARE, link.Role.Id);
		prepare.marshal(DUEL_PREPARE_SECONDS);
		server.SendGameData(inviter, prepare);
		ServerPvp.DuelPrepared(server, inviter, link, DUEL_PREPARE_SECONDS);
	}

	/// <summary>
	/// One of SPECIAL_ID_CONFIG's send_flowers amounts of its flower_item_id leaves the sender's bag
	/// for another role, which counts them; in the world it is told (RECEIVE_FLOWERS), and all in
	/// the world read it on the world channel (a chat line from MSG_RECEIVE_FLOWER). Too few
	/// flowers, another amount or no such role leaves the state as it was, unanswered.
	/// </summary>
	private static void OnSendFlowers(GameServer server, ServerLink link, long targetId, int num)
	{
		ServerRole target = server.FindRole(targetId);
		SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		if (target == null || target == link.Role || config == null || num <= 0 || System.Array.IndexOf(config.send_flowers, num) < 0
			|| !link.Role.TakeItem(config.flower_item_id, num))
		{
			return;
		}
		target.Flowers += num;
		ServerItem.SendChanged(server, link);
		OctetsStreamLE names = new OctetsStreamLE();
		names.marshal(target.Name);
		names.marshal(link.Role.Name);
		names.marshal(num);
		ChatMessage broadcast = new ChatMessage();
		broadcast.channel = (byte)UENetDef.ChatChannel.WORLD;
		broadcast.src_roleid = (long)CHAT_SRC_TYPE.MSG_RECEIVE_FLOWER;
		broadcast.msg = new Octets();
		broadcast.data = new Octets(names.getBytes());
		foreach (ServerLink other in server.InGame())
		{
			server.Send(other.Session, broadcast);
			if (other.Role == target)
			{
				OctetsStreamLE os = new OctetsStreamLE();
				os.marshal(S2C_RECEIVE_FLOWERS);
				os.marshal(target.Flowers);
				os.marshal(num);
				os.marshal(link.Role.Name);
				server.SendGameData(other, os);
			}
		}
	}

	// a game command naming a player
	private static OctetsStreamLE PlayerCommand(ushort id, long playerId)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		os.marshal(playerId);
		return os;
	}

	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case PublicChat.PROTOCOL_TYPE:
				return OnPublicChat(server, link, (PublicChat)protocol);
			case PrivateChat.PROTOCOL_TYPE:
				OnPrivateChat(server, link, (PrivateChat)protocol);
				return true;
			case AddFriend.PROTOCOL_TYPE:
				OnAddFriend(server, link, ((AddFriend)protocol).dst_roleid);
				return true;
			case PlayerSendMail.PROTOCOL_TYPE:
				OnPlayerSendMail(server, link, (PlayerSendMail)protocol);
				return true;
			case GetMailAndFriendData.PROTOCOL_TYPE:
				server.Send(link.Session, MailList(server, link.Role));
				return true;
			case GetPlayerBaseInfo.PROTOCOL_TYPE:
				server.Send(link.Session, BaseInfo(server, ((GetPlayerBaseInfo)protocol).playerlist, new GetPlayerBaseInfo_Re()));
				return true;
			case GetPlayerBriefInfo.PROTOCOL_TYPE:
				server.Send(link.Session, BaseInfo(server, ((GetPlayerBriefInfo)protocol).playerlist, new GetPlayerBriefInfo_Re()));
				return true;
			case AddToBlackList.PROTOCOL_TYPE:
				OnAddToBlackList(server, link, ((AddToBlackList)protocol).dst_roleid);
				return true;
			case GetTempFriends.PROTOCOL_TYPE:
				server.Send(link.Session, TempFriends(server, link.Role));
				return true;
			case GetBlackList.PROTOCOL_TYPE:
				server.Send(link.Session, BlackList(server, link.Role));
				return true;
			case DelFromBlackList.PROTOCOL_TYPE:
				OnDelFromBlackList(server, link, ((DelFromBlackList)protocol).dst_roleid);
				return true;
			case GetNewMessage.PROTOCOL_TYPE:
				server.Send(link.Session, NewMessages(link.Role, ((GetNewMessage)protocol).opposite_roleid));
				return true;
			case GetEngagedNotify.PROTOCOL_TYPE:
				OnEngagedAnswer(server, link, (GetEngagedNotify)protocol);
				return true;
			case GetMarriedNotify.PROTOCOL_TYPE:
				OnMarriedAnswer(server, link, (GetMarriedNotify)protocol);
				return true;
		}
		return false;
	}

	// the stored name, gender, profession and branch of each role asked for that exists (base and brief info alike)
	private static GetPlayerBaseInfo_Re BaseInfo(GameServer server, LongVector roles, GetPlayerBaseInfo_Re re)
	{
		for (int i = 0; i < roles.Count; i++)
		{
			ServerRole role = server.FindRole(roles[i]);
			if (role != null)
			{
				ElsePlayerBaseInfo info = new ElsePlayerBaseInfo();
				info.id = role.Id;
				info.name = Octets.wrap(role.Name, "UNICODE");
				info.rename_time = 1;		// named when created (the client shows a name only then)
				info.gender = role.Gender;
				info.prof = role.Prof;
				info.branch = (byte)role.Branch;
				re.playerlist.Add(info);
			}
		}
		return re;
	}

	/// <summary>
	/// A world line costs SPECIAL_ID_CONFIG.world_chat_cost_money and goes to every role in the
	/// world with the speaker's name (WorldChat); a local line goes to the roles in the speaker's
	/// instance (ChatMessage), a team line to its team's members in the world, a league line to its
	/// league's, a cross line to every role in the game (this server stands for the cross-server
	/// group). Too little money is refused (PublicChat_Re) and nothing is taken.
	/// </summary>
	private static bool OnPublicChat(GameServer server, ServerLink link, PublicChat chat)
	{
		ServerRole role = link.Role;
		PublicChat_Re re = new PublicChat_Re();
		if (chat.channel == (byte)UENetDef.ChatChannel.WORLD)
		{
			SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
			long cost = config != null ? config.world_chat_cost_money : 0;
			if (role.Money < cost)
			{
				re.retcode = (int)NET_ERROR.ERR_CHAT_NOT_ENOUGH_MONEY;
				server.Send(link.Session, re);
				return true;
			}
			role.Money -= cost;
			ServerItem.SendChanged(server, link);
			WorldChat world = new WorldChat();
			world.channel = chat.channel;
			world.emotion = chat.emotion;
			world.roleid = role.Id;
			world.name = Octets.wrap(role.Name, "UNICODE");
			world.msg = chat.msg;
			world.data = new Octets();
			world.src_vip = role.VipLevel;
			server.Send(link.Session, re);
			foreach (ServerLink other in server.InGame())
			{
				server.Send(other.Session, world);
			}
			return true;
		}
		List<ServerLink> hearers = Hearers(server, link, (UENetDef.ChatChannel)chat.channel);
		if (hearers == null)
		{
			return false;
		}
		ChatMessage line = new ChatMessage();
		line.channel = chat.channel;
		line.emotion = chat.emotion;
		line.src_roleid = role.Id;
		line.msg = chat.msg;
		line.data = new Octets();
		line.src_vip = role.VipLevel;
		server.Send(link.Session, re);
		foreach (ServerLink other in hearers)
		{
			server.Send(other.Session, line);
		}
		return true;
	}

	// who hears a line on that channel, the speaker among them (none for a role in no team or league); null for a channel not taken here
	private static List<ServerLink> Hearers(GameServer server, ServerLink link, UENetDef.ChatChannel channel)
	{
		List<ServerLink> hearers = new List<ServerLink>();
		switch (channel)
		{
			case UENetDef.ChatChannel.LOCAL:
				hearers.Add(link);
				hearers.AddRange(server.OthersInWorld(link));
				return hearers;
			case UENetDef.ChatChannel.TEAM:
			case UENetDef.ChatChannel.LEAGUE:
			case UENetDef.ChatChannel.CROSS:
				foreach (ServerLink other in server.InGame())
				{
					if (channel == UENetDef.ChatChannel.CROSS
						|| (channel == UENetDef.ChatChannel.TEAM && link.Role.TeamId != 0 && other.Role.TeamId == link.Role.TeamId)
						|| (channel == UENetDef.ChatChannel.LEAGUE && link.Role.LeagueId != 0 && other.Role.LeagueId == link.Role.LeagueId))
					{
						hearers.Add(other);
					}
				}
				return hearers;
		}
		return null;
	}

	// a line to one role in the world, with the speaker's stored name; a role not in the world keeps it until it fetches it (GetNewMessage); each keeps the other as a temporary friend
	private static void OnPrivateChat(GameServer server, ServerLink link, PrivateChat chat)
	{
		ServerRole receiver = server.FindRole(chat.dst_roleid);
		ServerLink other = InWorld(server, chat.dst_roleid);
		if (receiver == null || receiver == link.Role)
		{
			return;
		}
		KeepTempFriend(link.Role, receiver.Id);
		KeepTempFriend(receiver, link.Role.Id);
		if (other != null)
		{
			chat.src_roleid = link.Role.Id;
			chat.src_name = Octets.wrap(link.Role.Name, "UNICODE");
			chat.src_vip = link.Role.VipLevel;
			server.Send(other.Session, chat);
			return;
		}
		MessageInfo kept = new MessageInfo();
		kept.roleid = link.Role.Id;
		kept.orientation = (byte)MsgOrientation.IN;
		kept.emotion = chat.emotion;
		kept.msg = chat.msg;
		kept.data = chat.data;
		kept.timestamp = GameServer.Now();
		kept.src_vip = link.Role.VipLevel;
		receiver.SavedMessages.Add(kept);
	}

	// the other role among those it exchanged private lines with, once
	private static void KeepTempFriend(ServerRole role, long otherId)
	{
		if (!role.TempFriends.Contains(otherId))
		{
			role.TempFriends.Add(otherId);
		}
	}

	// the roles it exchanged private lines with that are not its friends, as they are now
	private static GetTempFriends_Re TempFriends(GameServer server, ServerRole role)
	{
		GetTempFriends_Re re = new GetTempFriends_Re();
		foreach (long otherId in role.TempFriends)
		{
			ServerRole other = server.FindRole(otherId);
			if (other != null && !role.Friends.Contains(otherId))
			{
				TempFriendInfo info = new TempFriendInfo();
				info.roleid = other.Id;
				info.name = Octets.wrap(other.Name, "UNICODE");
				info.level = (byte)other.Level;
				info.prof = other.Prof;
				info.gender = other.Gender;
				info.online = (sbyte)(InWorld(server, otherId) != null ? 1 : 0);
				re.value.Add(info);
			}
		}
		return re;
	}

	// the link of the role when it is in the world, else null
	private static ServerLink InWorld(GameServer server, long roleId)
	{
		foreach (ServerLink inGame in server.InGame())
		{
			if (inGame.Role.Id == roleId)
			{
				return inGame;
			}
		}
		return null;
	}

	/// <summary>
	/// On entering: the couple record of a role engaged or married; each role that wrote while this
	/// one was away is named (NotifyNewMessage), and the client fetches its lines when it opens that
	/// conversation.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		if (link.Role.Spouse != 0)
		{
			server.Send(link.Session, Couple(server, link.Role));
		}
		List<long> writers = new List<long>();
		foreach (MessageInfo kept in link.Role.SavedMessages)
		{
			if (!writers.Contains(kept.roleid))
			{
				writers.Add(kept.roleid);
				NotifyNewMessage notify = new NotifyNewMessage();
				notify.opposite_roleid = kept.roleid;
				server.Send(link.Session, notify);
			}
		}
	}

	// the lines kept from that role (GetNewMessage_Re), which are then fetched and kept no longer
	private static GetNewMessage_Re NewMessages(ServerRole role, long writerId)
	{
		GetNewMessage_Re re = new GetNewMessage_Re();
		re.opposite_roleid = writerId;
		foreach (MessageInfo kept in role.SavedMessages)
		{
			if (kept.roleid == writerId)
			{
				re.messages.Add(kept);
			}
		}
		role.SavedMessages.RemoveAll(delegate(MessageInfo kept) { return kept.roleid == writerId; });
		return re;
	}

	/// <summary>
	/// A role blocks another: AddToBlackList_Re with its info (a role already blocked is answered
	/// the same, listed once). Itself or no such role is refused (ERR_ROLE_NOT_FOUND).
	/// </summary>
	private static void OnAddToBlackList(GameServer server, ServerLink link, long blackId)
	{
		ServerRole black = server.FindRole(blackId);
		AddToBlackList_Re re = new AddToBlackList_Re();
		if (black == null || black == link.Role)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
		}
		else
		{
			if (!link.Role.BlackList.Contains(blackId))
			{
				link.Role.BlackList.Add(blackId);
			}
			re.blackinfo = BlackOf(server, black);
		}
		server.Send(link.Session, re);
	}

	// the roles it blocked, as they are now
	private static GetBlackList_Re BlackList(GameServer server, ServerRole role)
	{
		GetBlackList_Re re = new GetBlackList_Re();
		re.roleid = role.Id;
		foreach (long blackId in role.BlackList)
		{
			re.blacklist.Add(BlackOf(server, server.FindRole(blackId)));
		}
		return re;
	}

	private static BlackInfo BlackOf(GameServer server, ServerRole black)
	{
		BlackInfo info = new BlackInfo();
		info.roleid = black.Id;
		info.name = Octets.wrap(black.Name, "UNICODE");
		info.level = (byte)black.Level;
		info.prof = black.Prof;
		info.gender = black.Gender;
		info.blonline = (sbyte)(InWorld(server, black.Id) != null ? 1 : 0);
		return info;
	}

	// a blocked role taken off the list (DelFromBlackList_Re names it); one not on it: ERR_ROLE_NOT_FOUND, the list as it was
	private static void OnDelFromBlackList(GameServer server, ServerLink link, long blackId)
	{
		DelFromBlackList_Re re = new DelFromBlackList_Re();
		re.roleid = link.Role.Id;
		re.dst_roleid = blackId;
		if (!link.Role.BlackList.Remove(blackId))
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// A role adds another as its friend: AddFriend_Re with the friend's info, two-way when the
	/// other has added it too, and the other, in the world, is told (AddFriendResponse). Itself,
	/// no such role or one already its friend is refused with the state as it was.
	/// </summary>
	private static void OnAddFriend(GameServer server, ServerLink link, long friendId)
	{
		ServerRole role = link.Role;
		ServerRole friend = server.FindRole(friendId);
		AddFriend_Re re = new AddFriend_Re();
		re.src_roleid = role.Id;
		if (friend == null || friend == role)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
		}
		else if (role.Friends.Contains(friendId))
		{
			re.retcode = (int)NET_ERROR.ERR_FRIEND_EXIST;
		}
		else
		{
			role.Friends.Add(friendId);
			ServerLink other = InWorld(server, friendId);
			re.friendinfo = FriendOf(server, role, friend);
			if (other != null)
			{
				AddFriendResponse response = new AddFriendResponse();
				response.src_roleid = role.Id;
				response.dst_roleid = friend.Id;
				server.Send(other.Session, response);
			}
		}
		server.Send(link.Session, re);
	}

	// a friend of the role as it is now: online, and two-way when it has added the role too
	private static FriendInfo FriendOf(GameServer server, ServerRole role, ServerRole friend)
	{
		FriendInfo info = new FriendInfo();
		info.roleid = friend.Id;
		info.name = Octets.wrap(friend.Name, "UNICODE");
		info.level = (byte)friend.Level;
		info.prof = friend.Prof;
		info.gender = friend.Gender;
		info.blonline = (sbyte)(InWorld(server, friend.Id) != null ? 1 : 0);
		info.bltwoway = (sbyte)(friend.Friends.Contains(role.Id) ? 1 : 0);
		return info;
	}

	/// <summary>
	/// A mail to another role costs SPECIAL_ID_CONFIG.send_mail_cost_money; its one attachment (a
	/// count of the bag slot's item) moves from the sender's bag into the mail, which the receiver
	/// keeps unread, and an online receiver is told (AnnounceNewMail). No such receiver, too little
	/// money or an attachment the slot does not hold leaves the state as it was (the client has no
	/// answer to read).
	/// </summary>
	private static void OnPlayerSendMail(GameServer server, ServerLink link, PlayerSendMail p)
	{
		ServerRole role = link.Role;
		ServerRole receiver = server.FindRole(p.receiver);
		SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		long cost = config != null ? config.send_mail_cost_money : 0;
		ServerIvtrItem[] pack = ServerItem.Pack(role, p.pack);
		ServerIvtrItem item = p.slot >= 0 && pack != null && p.slot < pack.Length ? pack[p.slot] : null;
		if (receiver == null || receiver == role || role.Money < cost || (p.slot >= 0 && (item == null || p.count <= 0 || p.count > item.Count)))
		{
			return;
		}
		role.Money -= cost;
		Mail mail = NewMail(role);
		mail.context = p.context;
		if (item != null)
		{
			mail.header.attribute |= MAIL_ATTRIBUTE.ATTACH_OBJ;
			mail.attach_item.item_id = item.Tid;
			mail.attach_item.count = p.count;
			mail.attach_item.item = new Octets(item.Detail());
			item.Count -= p.count;
			if (item.Count == 0)
			{
				pack[p.slot] = null;
			}
			role.PacksChanged |= 1 << p.pack;
		}
		ServerItem.SendChanged(server, link);
		Deliver(server, receiver, mail);
	}

	// an unread mail from the role
	private static Mail NewMail(ServerRole role)
	{
		Mail mail = new Mail();
		mail.header.id = sNextMailId++;
		mail.header.sender = (uint)UEPrtclAuction.MAIL_SENDER_TYPE.MAILBOX_NORMAL;
		mail.header.sndr_roleid = role.Id;
		mail.header.sndr_name = Octets.wrap(role.Name, "UNICODE");
		mail.header.send_time = GameServer.Now();
		mail.header.attribute = MAIL_ATTRIBUTE.UNREAD;
		return mail;
	}

	// the receiver keeps the mail; in the world it is told (AnnounceNewMail)
	private static void Deliver(GameServer server, ServerRole receiver, Mail mail)
	{
		receiver.Mails.Add(mail);
		foreach (ServerLink other in server.InGame())
		{
			if (other.Role == receiver)
			{
				AnnounceNewMail announce = new AnnounceNewMail();
				announce.roleid = receiver.Id;
				foreach (Mail kept in receiver.Mails)
				{
					if ((kept.header.attribute & MAIL_ATTRIBUTE.UNREAD) != 0)
					{
						announce.unread_count++;
						announce.mail_ids.Add((ushort)kept.header.id);
					}
				}
				server.Send(other.Session, announce);
			}
		}
	}

	// the role's mails, with their texts and attachments, and its friends (GetMailAndFriendData_Re, the stand-in's own id)
	private static GetMailAndFriendData_Re MailList(GameServer server, ServerRole role)
	{
		GetMailAndFriendData_Re re = new GetMailAndFriendData_Re();
		re.roleid = role.Id;
		foreach (Mail mail in role.Mails)
		{
			re.mails.Add(mail);
		}
		foreach (long friendId in role.Friends)
		{
			re.friends.Add(FriendOf(server, role, server.FindRole(friendId)));
		}
		return re;
	}

	/// <summary>
	/// A mail of the role's read is no longer unread; its item taken goes to the bag, the mail
	/// keeps no attachment and the mail list comes again. No such mail, no item or no room in the
	/// bag leaves it as it was, unanswered.
	/// </summary>
	private static void OnMailOP(GameServer server, ServerLink link, uint op, int mailId)
	{
		Mail mail = link.Role.Mails.Find(delegate(Mail m) { return m.header.id == mailId; });
		if (mail == null)
		{
			return;
		}
		if (op == MAIL_OP_READ)
		{
			mail.header.attribute = (byte)(mail.header.attribute & ~MAIL_ATTRIBUTE.UNREAD);
		}
		else if (op == MAIL_OP_GET_ATTACH && (mail.header.attribute & MAIL_ATTRIBUTE.ATTACH_OBJ) != 0 && link.Role.AddItem((int)mail.attach_item.item_id, mail.attach_item.count))
		{
			mail.header.attribute = (byte)(mail.header.attribute & ~MAIL_ATTRIBUTE.ATTACH_OBJ);
			mail.attach_item = new AuctionItemInfo();
			ServerItem.SendChanged(server, link);
			server.Send(link.Session, MailList(server, link.Role));
		}
	}
}
