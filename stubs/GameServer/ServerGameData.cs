// Stand-in for the game server: the game commands inside LineData ([ushort id][fields], little-endian), read and answered from the role's state.
using System.Collections.Generic;
using GNET.Common;

public class ServerGameData
{
	// client to server (the C2S classes of src/UEGSCmd.cs)
	public const ushort C2S_BUY_VIP_GIFT = 82;				// [u8 level]
	public const ushort C2S_SELECT_TARGET = 197;			// [i64 id]
	public const ushort C2S_UNSELECT = 198;

	// server to client (gss2c / UEGSCmdOpcode; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_VIPINFO = 223;					// [u8 viplevel][i32 cash_add][i32 vip_gift_received]
	public const ushort S2C_NOTIFY_HOST_POS = 340;			// [u8 reason][i32 inst_id]
	public const ushort S2C_UNSELECT = 343;
	public const ushort S2C_SELECT_TARGET = 344;			// [i64 idTarget]
	public const ushort S2C_OWN_EXT_PROP = 345;
	public const ushort S2C_HOST_SKILL_DATA = 346;			// [i32 count]([i32 idSkill][u8 level]) x count
	public const ushort S2C_OBJECT_IS_INVALID = 374;		// [i64 target]
	public const ushort S2C_PLAYER_SWITCH_SKIN = 410;		// [i64 player][u32 skin_id] (Cmd.eCmdPlayerSwitchSkinRe)
	public const ushort S2C_PLAYER_INFO_LIST = 451;			// [i32 count](UEGSS2CPlayerInfo.Info) x count
	public const ushort S2C_SELF_INFO = 452;
	public const ushort S2C_PLAYER_ENTER_WORLD = 454;

	private const uint PLAYER_FACTION = 1;					// the players' faction bit (ENEMY_FACTION_CONFIG): monsters are their enemies
	private const byte HOST_POS_REASON_ENTER = 0;			// the client counts reason 0 as a map enter
	private const float RUN_SPEED = 5f;						// m/s, the speed the client's run action is made for (UEPlayerUtil)
	private const int ELEMENTS = 5;							// Element_Type: the size of the element arrays

	public static void OnLineData(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		data.position(0);
		try
		{
			ushort id = data.unmarshal_ushort();
			switch (id)
			{
				case C2S_BUY_VIP_GIFT:
					OnBuyVipGift(server, link, data.unmarshal_byte());
					break;
				case C2S_SELECT_TARGET:
					OnSelectTarget(server, link, data.unmarshal_long());
					break;
				case C2S_UNSELECT:
					link.Role.Target = 0;
					server.SendGameData(link, Command(S2C_UNSELECT));
					ServerWorld.SendInfo0(server, link);
					break;
				default:
					if (!OnPartCommand(server, link, id, data))
					{
						BelraVex.UELogMan.LogWarning("GameServer: game command " + id + " not answered");
					}
					break;
			}
		}
		catch (MarshalException)
		{
			// a command shorter than its fields: not answered
			BelraVex.UELogMan.LogWarning("GameServer: short game command from " + link.Session.getPeerAddress());
		}
	}

	// the commands of the feature parts, each answered by its own Server<Part> file; true when one took it
	private static bool OnPartCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		return ServerItem.OnCommand(server, link, id, data)
			|| ServerHud.OnCommand(server, link, id, data)
			|| ServerSkill.OnCommand(server, link, id, data)
			|| ServerMount.OnCommand(server, link, id, data)
			|| ServerWing.OnCommand(server, link, id, data)
			|| ServerHorcrux.OnCommand(server, link, id, data)
			|| ServerServant.OnCommand(server, link, id, data)
			|| ServerEcon.OnCommand(server, link, id, data)
			|| ServerWorld.OnCommand(server, link, id, data)
			|| ServerSocial.OnCommand(server, link, id, data)
			|| ServerProg.OnCommand(server, link, id, data)
			|| ServerDungeon.OnCommand(server, link, id, data)
			|| ServerLeague.OnCommand(server, link, id, data)
			|| ServerMap.OnCommand(server, link, id, data)
			|| ServerHome.OnCommand(server, link, id, data)
			|| ServerWelfare.OnCommand(server, link, id, data)
			|| ServerPvp.OnCommand(server, link, id, data);
	}

	/// <summary>
	/// The gift of a level up to the role's VIP level is bought once, at its price; a refused one is
	/// answered with the state unchanged, which the client shows as it is.
	/// </summary>
	private static void OnBuyVipGift(GameServer server, ServerLink link, byte level)
	{
		ServerRole role = link.Role;
		if (level >= 1 && level <= role.VipLevel && level < 32 && (role.VipGiftReceived & (1 << level)) == 0 && ServerEcon.PayVipGift(server, link, level))
		{
			role.VipGiftReceived |= 1 << level;
		}
		server.SendGameData(link, VipInfo(role));
	}

	// a role in the link's instance, or an NPC it sees (whose talk starts), is selected, which the others in its
	// sight see; any other id is answered as gone
	private static void OnSelectTarget(GameServer server, ServerLink link, long id)
	{
		ServerLink target = server.FindInWorld(link.Role.InstanceId, id);
		bool found = (target != null && target != link) || ServerWorld.FindNpc(link.Role, id) != null;
		OctetsStreamLE os = Command(found ? S2C_SELECT_TARGET : S2C_OBJECT_IS_INVALID);
		os.marshal(id);
		server.SendGameData(link, os);
		link.Role.Target = found ? id : 0;
		ServerWorld.SendInfo0(server, link);
		ServerWorld.TalkTo(server, link, id);
	}

	public static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}

	// the role as the team platform's match lists it
	public static GNET.Rpcdata.PlatformMemberInfo PlatformMember(ServerRole role)
	{
		GNET.Rpcdata.PlatformMemberInfo member = new GNET.Rpcdata.PlatformMemberInfo();
		member.roleid = role.Id;
		member.name = Octets.wrap(role.Name, "UNICODE");
		member.level = role.Level;
		member.prof = role.Prof;
		member.gender = role.Gender;
		return member;
	}

	// the timers of Later not yet run: held here, as a timer nothing refers to may be collected before it fires
	static readonly List<System.Threading.Timer> PendingTimers = new List<System.Threading.Timer>();

	// runs the job on the stand-in's clock, that many seconds from now, on a timer thread holding the server's lock
	public static void Later(GameServer server, long seconds, System.Action job)
	{
		System.Threading.Timer timer = null;
		timer = new System.Threading.Timer(delegate(object state)
		{
			lock (PendingTimers)
			{
				PendingTimers.Remove(timer);
			}
			timer.Dispose();
			lock (server.Locker)
			{
				job();
			}
		}, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
		lock (PendingTimers)
		{
			PendingTimers.Add(timer);
		}
		timer.Change(seconds * 1000, System.Threading.Timeout.Infinite);
	}

	/// <summary>
	/// A role comes into its instance: it is sent the roles already there, and they are sent it, each with its HP;
	/// its team members see it there, and it sees them (ServerTeam).
	/// </summary>
	public static void MeetOthers(GameServer server, ServerLink link, List<ServerLink> others)
	{
		OctetsStreamLE list = Command(S2C_PLAYER_INFO_LIST);
		list.marshal(others.Count);
		for (int i = 0; i < others.Count; i++)
		{
			MarshalPlayerInfo(list, others[i].Role);
		}
		server.SendGameData(link, list);
		for (int i = 0; i < others.Count; i++)
		{
			OctetsStreamLE enter = Command(S2C_PLAYER_ENTER_WORLD);
			MarshalPlayerInfo(enter, link.Role);
			server.SendGameData(others[i], enter);
			// the skins they wear, which their player info does not carry
			server.SendGameData(link, SwitchSkin(others[i].Role));
			server.SendGameData(others[i], SwitchSkin(link.Role));
			// and their HP
			server.SendGameData(link, ServerWorld.PlayerInfo0(others[i].Role));
			server.SendGameData(others[i], ServerWorld.PlayerInfo0(link.Role));
		}
		ServerTeam.MemberChanged(server, link, true);
	}

	private static OctetsStreamLE SwitchSkin(ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_PLAYER_SWITCH_SKIN);
		os.marshal(role.Id);
		os.marshal(Skin(role));
		return os;
	}

	// the skin a role wears: its class's default skin (no other is worn)
	private static uint Skin(ServerRole role)
	{
		CHARACTER_CLASS_CONFIG conf = ServerSkill.ClassConfig(role);
		return conf != null ? conf.default_skin_id : 0u;
	}

	/// <summary>
	/// A role leaves its instance: it is no one's target any more (object-invalid) and leaves the
	/// others' sight.
	/// </summary>
	public static void LeaveOthers(GameServer server, ServerRole role, List<ServerLink> others)
	{
		for (int i = 0; i < others.Count; i++)
		{
			OctetsStreamLE os = Command(S2C_OBJECT_IS_INVALID);
			os.marshal(role.Id);
			server.SendGameData(others[i], os);
		}
		ServerWorld.LeaveSight(server, role.Id, others);
	}

	private static OctetsStreamLE VipInfo(ServerRole role)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_VIPINFO);
		os.marshal(role.VipLevel);
		os.marshal(role.CashAdd);
		os.marshal(role.VipGiftReceived);
		return os;
	}

	/// <summary>
	/// After SelectRole_Re: the position first (the client builds its world and host player on it),
	/// then the host's own info, its properties (its run speed), its skills, its entry in the world,
	/// and its VIP state.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;

		OctetsStreamLE pos = new OctetsStreamLE();
		pos.marshal(S2C_NOTIFY_HOST_POS);
		pos.marshal(HOST_POS_REASON_ENTER);
		pos.marshal(role.InstanceId);
		server.SendGameData(link, pos);

		server.SendGameData(link, SelfInfo(role));

		server.SendGameData(link, OwnExtProp(0, 0, 0, 0, 0));

		server.SendGameData(link, ServerSkill.HostSkillData(server, role));

		OctetsStreamLE enter = Command(S2C_PLAYER_ENTER_WORLD);
		MarshalPlayerInfo(enter, role);
		server.SendGameData(link, enter);

		server.SendGameData(link, VipInfo(role));
		EnterParts(server, link);
	}

	// UEGSS2CSelfInfo: the host's own info, sent on entering and when its branch changes
	public static OctetsStreamLE SelfInfo(ServerRole role)
	{
		OctetsStreamLE self = new OctetsStreamLE();
		self.marshal(S2C_SELF_INFO);
		self.marshal(role.Id);
		self.marshal(PLAYER_FACTION);	// faction
		MarshalInfoState(self, role);
		self.marshal(0f);				// exp_enhance_ratio
		self.marshal(role.Level);
		self.marshal(role.Exp);
		self.marshal(0);				// pkLevel
		self.marshal((int)role.Prof);
		self.marshal(role.Branch);
		self.marshal((uint)role.Flowers);	// flowers
		self.marshal((byte)0);			// help_sacrifice_time
		self.marshal(role.Spouse);		// spouseId
		self.marshal(role.MarriageState);	// marry_status (UEPlayerDef.MARRIAGE_STATE)
		self.marshal(0);				// server_state
		self.marshal(Skin(role));		// skinId
		MarshalPos(self, role);
		return self;
	}

	// what each feature part's Server<Part> file sends of the role's state on entering
	private static void EnterParts(GameServer server, ServerLink link)
	{
		ServerItem.EnterWorld(server, link);
		ServerHud.EnterWorld(server, link);
		ServerSkill.EnterWorld(server, link);
		ServerMount.EnterWorld(server, link);
		ServerWing.EnterWorld(server, link);
		ServerHorcrux.EnterWorld(server, link);
		ServerServant.EnterWorld(server, link);
		ServerEcon.EnterWorld(server, link);
		ServerDungeon.EnterWorld(server, link);
		ServerWorld.EnterWorld(server, link);
		ServerProg.EnterWorld(server, link);
		ServerLeague.EnterWorld(server, link);
		ServerHome.EnterWorld(server, link);
		ServerWelfare.EnterWorld(server, link);
		ServerPvp.EnterWorld(server, link);
		ServerSocial.EnterWorld(server, link);
		ServerTeam.EnterWorld(server, link);
	}

	// UEGSS2COwnExtProp of a role with these stats and no other bonus: it runs at RUN_SPEED; diffTip 0 shows no tips
	public static OctetsStreamLE OwnExtProp(int diffTip, int maxHp, int dmgHigh, int dmgLow, int def)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(S2C_OWN_EXT_PROP);
		MarshalExtProp(os, diffTip, maxHp, dmgHigh, dmgLow, def);
		return os;
	}

	// UEGSS2COwnExtProp's fields (also those of an observed role's PLAYER_EXT_PROP)
	public static void MarshalExtProp(OctetsStreamLE os, int diffTip, int maxHp, int dmgHigh, int dmgLow, int def)
	{
		os.marshal(diffTip);
		os.marshal(maxHp);
		os.marshal(dmgHigh);
		os.marshal(dmgLow);
		MarshalZeros(os, ELEMENTS);		// propDmg
		os.marshal(def);
		os.marshal(0);					// attack
		os.marshal(0);					// armor
		os.marshal(0);					// luckDmgRate
		os.marshal(0);					// critRate
		os.marshal(0);					// impairCritRate
		os.marshal(0);					// critDmgRatio
		os.marshal(0);					// impairCritDmgRatio
		MarshalZeros(os, 2);			// hpGen
		MarshalZeros(os, ELEMENTS);		// master
		MarshalZeros(os, ELEMENTS);		// resist
		os.marshal(RUN_SPEED);			// runSpeed
		os.marshal(0f);					// mountSpeed: no mount
		os.marshal(0);					// flySpeed
		os.marshal(0);					// maxMp
		os.marshal(0);					// maxXp
		os.marshal(0);					// mpGen
		os.marshal(0);					// xpGen
		MarshalZeros(os, ELEMENTS);		// propDef
		os.marshal(0);					// luckHealRate
		os.marshal(0);					// specDamage
		os.marshal(0);					// specDefense
		os.marshal(0);					// dmgRatio
		os.marshal(0);					// directDmgRate
		os.marshal(0);					// expAddon
		os.marshal(0);					// healAddon
	}

	// an int array: its count, then that many zeros
	private static void MarshalZeros(OctetsStreamLE os, int count)
	{
		os.marshal(count);
		for (int i = 0; i < count; i++)
		{
			os.marshal(0);
		}
	}

	// UEGSS2CPlayerInfo.Info
	public static void MarshalPlayerInfo(OctetsStreamLE os, ServerRole role)
	{
		os.marshal(role.Id);
		os.marshal(PLAYER_FACTION);		// faction
		os.marshal(role.Level);
		os.marshal((int)role.Prof);
		os.marshal((int)role.Gender);
		MarshalPos(os, role);
		MarshalInfoState(os, role);
	}

	private static void MarshalPos(OctetsStreamLE os, ServerRole role)
	{
		os.marshal(role.PosX);
		os.marshal(role.PosY);
		os.marshal(role.PosZ);
		os.marshal(role.Dir);
	}

	// UEGSS2CPlayerInfo.InfoState of a role with no state, pet, wing, title or partner: its league and rank
	private static void MarshalInfoState(OctetsStreamLE os, ServerRole role)
	{
		os.marshal(0L);					// state
		os.marshal(0);					// idChanged
		os.marshal((uint)0);			// servantId
		os.marshal((uint)0);			// followingId
		os.marshal(0);					// wingId
		os.marshal((uint)0);			// horcruxId
		os.marshal((int)role.LeagueCaste);	// caste
		os.marshal(role.LeagueId);		// idLeague
		os.marshal(0);					// show_title
		os.marshal((byte)0);			// bindType
		os.marshal(0L);					// idBuddy
	}
}
