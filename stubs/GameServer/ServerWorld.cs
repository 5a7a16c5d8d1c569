// Stand-in for the game server: the world (the host's moves kept and told to the others in its instance,
// objects leaving sight, the NPCs and monsters of the instance from settings.xml), answered from the roles'
// stored state: a skill cast at a monster hurts it by the settings' skill damage, kills it and drops its
// drop table's items, which the role picks up by walking onto them; a monster strikes back and can kill it,
// and the role it strikes fights until a few seconds pass with no strike;
// the settings' mines are gathered into the bag (the gather's end comes from a timer thread).
using System.Collections.Generic;
using GNET.Common;

public class ServerWorld
{
	// client to server (src/UEGSC2SPlayerMove.cs)
	public const ushort C2S_CAST_SKILL = 242;				// [i32 skill_id][i64 target][u8 force_attack][f32 x y z]
	public const ushort C2S_GATHER_MATTER = 199;			// [i64 mid][u32 task_id][u32 task_id2]
	public const ushort C2S_PLAYER_MOVE = 246;				// [f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u8 move_flags]

	// server to client (UEGSCmdOpcode; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_OBJECT_MOVE = 488;				// [i64 id][f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u32 move_flags]
	public const ushort S2C_OBJECT_LEAVE_SLICE = 489;		// [i64 id]
	public const ushort S2C_NPC_ENTER_SLICE = 490;			// [i64 nid][u32 tid][f32 x][f32 y][f32 z][u8 dir][i32 hp][i32 max_hp][u32 faction][i32 level]
	public const ushort S2C_NPC_DIED = 491;					// [i64 nid][i64 killer]
	public const ushort S2C_MATTER_ENTER_SLICE = 492;		// [i64 mid][u32 tid][i32 type][f32 x][f32 y][f32 z][u8 sdir]
	public const ushort S2C_OBJECT_BE_ATTACKED = 485;		// [i32 skill][i32 damage][i64 attacker][i32 flags][i64 victim][i32 actAni][i32 attack_stage]
	public const ushort S2C_SELF_INFO_0 = 457;
	public const ushort S2C_PLAYER_INFO_0 = 455;			// [i64 id][i32 level][i32 hp][i32 maxHp][i32 mp][i32 maxMp][i64 target]
	public const ushort S2C_PLAYER_GATHER_OP_START = 407;	// [i32 use_time_in_sec][i64 mid][i64 pid]
	public const ushort S2C_PLAYER_GATHER_END = 409;		// [i64 pid]				// [i32 hp][i32 maxHp][i32 mp][i32 maxMp][i32 level][i32 xp][i32 maxXp][i32 fight]

	private const int MATTER_MINE = 0;						// InfoMatter.type of a mine
	private const int MATTER_ITEM = 2;						// and of a dropped item
	private const float PICKUP_RANGE = 1.5f;				// m: a drop this near where the role stops is picked up
	private const int OUT_OF_COMBAT = 7;						// s: a role struck by no monster this long leaves combat (UEPlayer.CntOutOfFighting)

	private static System.Random sRandom = new System.Random();

	// a mine of the settings, or a dropped item lying where its monster fell
	public class Matter
	{
		public long Id;
		public int Instance;
		public int Type;		// InfoMatter.type: 0 a mine, 2 an item
		public uint Tid;
		public int Count;
		public float X;
		public float Y;
		public float Z;
	}

	/// <summary>
	/// An NPC or monster as settings.xml places it in an instance; each role gets its own copy, by
	/// its place in the settings.
	/// </summary>
	public class Npc
	{
		public long Id;
		public int Instance;
		public uint Tid;
		public float X;
		public float Y;
		public float Z;
		public int Hp;
		public int MaxHp;
		public int Damage;		// a monster's strike back
		public int Exp;
		public uint Drop;		// DROPTABLE_CONFIG id
		public uint Talk;		// TALK_PROC id
		public uint Faction;	// its faction bits (2 the monsters')
		public int Level;
		public bool Qte;		// a boss that breaks into a QTE when struck
		public bool Shared;		// a league boss: one for all the members who see it

		// this NPC as one role sees it: its own id, at full HP
		public Npc Copy(long id)
		{
			Npc npc = (Npc)MemberwiseClone();
			npc.Id = id;
			npc.Hp = MaxHp;
			return npc;
		}
	}

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		switch (id)
		{
			case C2S_PLAYER_MOVE:
				OnPlayerMove(server, link, data);
				return true;
			case C2S_CAST_SKILL:
				data.position(2);		// the skill part may have read the skill id
				OnCastSkill(server, link, data.unmarshal_int(), data.unmarshal_long());
				return true;
			case C2S_GATHER_MATTER:
				OnGatherMatter(server, link, data.unmarshal_long());
				return true;
		}
		return false;
	}

	/// <summary>
	/// The role stands where its stamp says (and stands there when it logs in again); the others in
	/// its instance see it move there, its team members where it stands. A role on a piece of its home gets up from it.
	/// </summary>
	private static void OnPlayerMove(GameServer server, ServerLink link, OctetsStreamLE data)
	{
		ServerRole role = link.Role;
		float x = data.unmarshal_float();
		float y = data.unmarshal_float();
		float z = data.unmarshal_float();
		byte dir = data.unmarshal_byte();
		ushort useTime = data.unmarshal_ushort();
		float speed = data.unmarshal_float();
		byte flags = data.unmarshal_byte();
		role.PosX = x;
		role.PosY = y;
		role.PosZ = z;
		role.Dir = dir;
		ServerHome.OnInteractionEnd(server, link);

		List<ServerLink> others = server.OthersInWorld(link);
		for (int i = 0; i < others.Count; i++)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_OBJECT_MOVE);
			os.marshal(role.Id);
			os.marshal(x);
			os.marshal(y);
			os.marshal(z);
			os.marshal(dir);
			os.marshal(useTime);
			os.marshal(speed);
			os.marshal((uint)flags);
			server.SendGameData(others[i], os);
		}
		ServerTeam.MemberMoved(server, link);
		if ((flags & 32) != 0)
		{
			Pickup(server, link);
		}
	}

	// the drops near where the role stopped go to its bag, while it has room
	private static void Pickup(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		for (int i = role.Matters.Count - 1; i >= 0; i--)
		{
			Matter matter = role.Matters[i];
			float dx = matter.X - role.PosX;
			float dz = matter.Z - role.PosZ;
			if (matter.Type == MATTER_ITEM && matter.Instance == role.InstanceId && dx * dx + dz * dz <= PICKUP_RANGE * PICKUP_RANGE && role.AddItem((int)matter.Tid, matter.Count))
			{
				role.Matters.RemoveAt(i);
				LeaveSight(server, matter.Id, new List<ServerLink> { link });
				ServerItem.SendChanged(server, link);
			}
		}
	}

	/// <summary>
	/// A skill cast at a living monster the role sees: it loses the settings' skill damage; at no
	/// HP it dies, gives its experience and drops its drop table's items where it fell, else it
	/// strikes back and the role, at no HP, dies (ServerHud.Kill); a monster the settings mark with
	/// qte then breaks into the profession's QTE (ServerSkill.StartQTE). A dead role, another target
	/// or an NPC that is no monster is not answered.
	/// </summary>
	private static void OnCastSkill(GameServer server, ServerLink link, int skill, long target)
	{
		ServerRole role = link.Role;
		Npc npc = FindNpc(role, target);
		if (npc == null)
		{
			ServerPvp.Strike(server, link, skill, target);
		}
		if (role.Dead || role.Hp <= 0 || npc == null || !(ServerItem.Record(npc.Tid, ID_SPACE.ID_SPACE_CONFIG) is MONSTER_CONFIG))
		{
			return;
		}
		int damage = System.Math.Min(server.Settings.SkillDamage, npc.Hp);
		npc.Hp -= damage;
		server.SendGameData(link, BeAttacked(skill, damage, role.Id, npc.Id));
		if (npc.Hp > 0)
		{
			damage = System.Math.Min(npc.Damage, role.Hp);
			role.Hp -= damage;
			server.SendGameData(link, BeAttacked(0, damage, npc.Id, role.Id));
			InCombat(server, link);
			HpChanged(server, link);
			if (role.Hp == 0)
			{
				ServerHud.Kill(server, link, npc.Id);
			}
			else if (npc.Qte)
			{
				ServerSkill.StartQTE(server, link, npc.Id);
			}
			return;
		}
		Killed(server, link, npc);
	}

	/// <summary>
	/// A stage of the role's QTE strikes its boss: the settings' skill damage raised by the stage's
	/// percent, with no strike back. True when the boss falls (as by any other cast).
	/// </summary>
	public static bool QTEHit(GameServer server, ServerLink link, int skill, int percent)
	{
		Npc npc = FindNpc(link.Role, link.Role.QTEBoss);
		if (npc == null)
		{
			return false;
		}
		int damage = System.Math.Min(server.Settings.SkillDamage * (100 + percent) / 100, npc.Hp);
		npc.Hp -= damage;
		server.SendGameData(link, BeAttacked(skill, damage, link.Role.Id, npc.Id));
		if (npc.Hp > 0)
		{
			return false;
		}
		Killed(server, link, npc);
		return true;
	}

	// the monster dies by the role: its experience, and its drops where it fell
	private static void Killed(GameServer server, ServerLink link, Npc npc)
	{
		ServerRole role = link.Role;
		server.SendGameData(link, NpcDied(npc.Id, role.Id));
		if (npc.Shared)
		{
			ServerLeague.BossKilled(server, link, npc);
		}
		ServerPvp.KilledNpc(server, link, npc.Tid);
		if (npc.Exp > 0)
		{
			ServerHud.GiveExp(server, link, npc.Exp, UEGSS2CReceiveExp.ReasonType.KILL_MONSTER, (int)npc.Tid, npc.X, npc.Z);
		}
		List<int[]> items = RollDrops(npc.Drop);
		for (int i = 0; i < items.Count; i++)
		{
			// an item falls beside the monster, in the role's sight
			Matter matter = AddMatter(role, role.InstanceId, MATTER_ITEM, (uint)items[i][0], items[i][1], npc.X + 0.5f * i, npc.Y, npc.Z);
			server.SendGameData(link, MatterEnter(matter));
		}
		ServerDungeon.MonsterKilled(server, link);
	}

	// a matter of the role, numbered in the order they were made
	private static Matter AddMatter(ServerRole role, int instance, int type, uint tid, int count, float x, float y, float z)
	{
		Matter matter = new Matter();
		matter.Id = (UENetDef.OBJ_KIND_MATTER << UENetDef.OBJ_KIND_SHIFT) | (long)(++role.MattersMade);
		matter.Instance = instance;
		matter.Type = type;
		matter.Tid = tid;
		matter.Count = count;
		matter.X = x;
		matter.Y = y;
		matter.Z = z;
		role.Matters.Add(matter);
		return matter;
	}

	// UEGSS2CMatterEnter
	private static OctetsStreamLE MatterEnter(Matter matter)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_MATTER_ENTER_SLICE);
		os.marshal(matter.Id);
		os.marshal(matter.Tid);
		os.marshal(matter.Type);
		os.marshal(matter.X);
		os.marshal(matter.Y);
		os.marshal(matter.Z);
		os.marshal((byte)0);			// sdir
		return os;
	}

	// the items of a drop table that its probabilities roll: (tid, count) pairs
	private static List<int[]> RollDrops(uint dropTable)
	{
		List<int[]> items = new List<int[]>();
		DROPTABLE_CONFIG drops = ServerItem.Record(dropTable, ID_SPACE.ID_SPACE_CONFIG) as DROPTABLE_CONFIG;
		for (int i = 0; drops != null && i < drops.drop_items.Length; i++)
		{
			if (drops.drop_items[i].item_id != 0 && sRandom.NextDouble() < drops.drop_items[i].probability)
			{
				items.Add(new int[] { (int)drops.drop_items[i].item_id, drops.drop_items[i].item_num });
			}
		}
		return items;
	}

	/// <summary>
	/// The role gathers a mine it sees and stands near (the mine's stop_gather_dist): it gathers for
	/// the mine's time_min seconds (GATHER_OP_START), then the items of the mine's drop tables go to
	/// its bag (GATHER_END) and the mine is gone until its refresh_time (s) has passed. A dead role, a
	/// busy one, another matter or one too far is not answered.
	/// </summary>
	private static void OnGatherMatter(GameServer server, ServerLink link, long mid)
	{
		ServerRole role = link.Role;
		Matter mine = role.Matters.Find(delegate(Matter m) { return m.Id == mid && m.Type == MATTER_MINE && m.Instance == role.InstanceId; });
		MINE_CONFIG conf = mine != null ? ServerItem.Record(mine.Tid, ID_SPACE.ID_SPACE_CONFIG) as MINE_CONFIG : null;
		if (conf == null || role.Hp <= 0 || role.Gathering != 0
			|| (mine.X - role.PosX) * (mine.X - role.PosX) + (mine.Z - role.PosZ) * (mine.Z - role.PosZ) > conf.stop_gather_dist * conf.stop_gather_dist)
		{
			return;
		}
		role.Gathering = mid;
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_GATHER_OP_START);
		os.marshal((int)conf.time_min);
		os.marshal(mid);
		os.marshal(role.Id);
		server.SendGameData(link, os);
		ServerGameData.Later(server, conf.time_min, delegate
		{
			// a role that has left no longer gathers
			if (link.Role == role)
			{
				EndGather(server, link, mine, conf);
			}
		});
	}

	// the gathering's time is over: the mine's drops go to the bag and the mine is gone until its refresh_time has passed
	private static void EndGather(GameServer server, ServerLink link, Matter mine, MINE_CONFIG conf)
	{
		ServerRole role = link.Role;
		role.Gathering = 0;
		role.Matters.Remove(mine);
		for (int i = 0; i < conf.drop_table.Length; i++)
		{
			List<int[]> items = RollDrops(conf.drop_table[i]);
			for (int j = 0; j < items.Count; j++)
			{
				role.AddItem(items[j][0], items[j][1]);
			}
		}
		ServerHome.MineGathered(server, link, mine.Tid);
		ServerLeague.MineGathered(server, link, mine.Tid);
		OctetsStreamLE end = ServerGameData.Command(S2C_PLAYER_GATHER_END);
		end.marshal(role.Id);
		server.SendGameData(link, end);
		ServerItem.SendChanged(server, link);
		LeaveSight(server, mine.Id, new List<ServerLink> { link });
		// the mine stands again after its refresh_time (a league boss's stone for its next summoning)
		ServerGameData.Later(server, conf.refresh_time, delegate
		{
			role.Matters.Add(mine);
			if (link.Role == role && mine.Instance == role.InstanceId)
			{
				server.SendGameData(link, MatterEnter(mine));
			}
		});
	}

	// UEGSS2CObjBeAttacked: a plain hit, no flags
	public static OctetsStreamLE BeAttacked(int skill, int damage, long attacker, long victim)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_OBJECT_BE_ATTACKED);
		os.marshal(skill);
		os.marshal(damage);
		os.marshal(attacker);
		os.marshal(0);					// flags
		os.marshal(victim);
		os.marshal(0);					// actAni
		os.marshal(0);					// attack_stage
		return os;
	}

	/// <summary>
	/// On entering: the role's HP (a new role's from the settings), and the living NPCs and monsters
	/// of its instance.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		if (role.Npcs == null)
		{
			role.MaxHp = role.Hp = server.Settings.Hp;
			role.Npcs = new List<Npc>();
			List<Npc> npcs = server.Settings.Npcs;
			for (int i = 0; i < npcs.Count; i++)
			{
				role.Npcs.Add(npcs[i].Copy((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(i + 1)));
			}
			for (int i = 0; i < server.Settings.Mines.Count; i++)
			{
				Matter mine = server.Settings.Mines[i];
				AddMatter(role, mine.Instance, MATTER_MINE, mine.Tid, 0, mine.X, mine.Y, mine.Z);
			}
		}
		role.Fighting = false;
		server.SendGameData(link, SelfInfo0(role));
		for (int i = 0; i < role.Npcs.Count; i++)
		{
			if (role.Npcs[i].Instance == role.InstanceId && role.Npcs[i].Hp > 0)
			{
				server.SendGameData(link, NpcEnter(role.Npcs[i]));
			}
		}
		for (int i = 0; i < role.Matters.Count; i++)
		{
			if (role.Matters[i].Instance == role.InstanceId)
			{
				server.SendGameData(link, MatterEnter(role.Matters[i]));
			}
		}
	}

	// a monster comes among the role's NPCs (a league boss summoned), in its sight when in its instance
	public static void AddNpc(GameServer server, ServerLink link, Npc npc)
	{
		if (link.Role.Npcs == null)
		{
			return;
		}
		link.Role.Npcs.Add(npc);
		if (npc.Instance == link.Role.InstanceId)
		{
			server.SendGameData(link, NpcEnter(npc));
		}
	}

	// UEGSS2CNpcEnterSlice
	private static OctetsStreamLE NpcEnter(Npc npc)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_NPC_ENTER_SLICE);
		os.marshal(npc.Id);
		os.marshal(npc.Tid);
		os.marshal(npc.X);
		os.marshal(npc.Y);
		os.marshal(npc.Z);
		os.marshal((byte)0);
		os.marshal(npc.Hp);
		os.marshal(npc.MaxHp);
		os.marshal(npc.Faction);
		os.marshal(npc.Level);
		return os;
	}

	// UEGSS2CNpcDied
	public static OctetsStreamLE NpcDied(long npcId, long killer)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_NPC_DIED);
		os.marshal(npcId);
		os.marshal(killer);
		return os;
	}

	// the role selected an NPC it sees: one with a talk starts it
	public static void TalkTo(GameServer server, ServerLink link, long id)
	{
		Npc npc = FindNpc(link.Role, id);
		if (npc != null && npc.Talk != 0)
		{
			ServerHud.NpcTalk(server, link, npc.Id, npc.Talk);
		}
	}

	// the role revived (ServerHud) or out of its duel: at that share of its full HP again
	public static void Revived(GameServer server, ServerLink link, float share)
	{
		link.Role.Hp = (int)(link.Role.MaxHp * share);
		server.SendGameData(link, SelfInfo0(link.Role));
		HpChanged(server, link);
	}

	// the others in the role's instance see its HP now (the frame of a selected player), and its team members
	public static void HpChanged(GameServer server, ServerLink link)
	{
		SendInfo0(server, link);
		ServerTeam.MemberChanged(server, link, false);
	}

	// the others in the role's instance see its HP and target now
	public static void SendInfo0(GameServer server, ServerLink link)
	{
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, PlayerInfo0(link.Role));
		}
	}

	// UEGSS2CPlayerInfo0: another role's level, HP and target (no mana here)
	public static OctetsStreamLE PlayerInfo0(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_INFO_0);
		os.marshal(role.Id);
		os.marshal(role.Level);
		os.marshal(role.Hp);
		os.marshal(role.MaxHp);
		os.marshal(0);
		os.marshal(0);
		os.marshal(role.Target);
		return os;
	}

	// a monster struck the role: SELF_INFO_0 tells it it fights (the client's Fighting), and again
	// that it no longer does once OUT_OF_COMBAT seconds pass with no other strike
	private static void InCombat(GameServer server, ServerLink link)
	{
		ServerRole role = link.Role;
		int strike = ++role.CombatStrikes;
		if (!role.Fighting)
		{
			role.Fighting = true;
			server.SendGameData(link, SelfInfo0(role));
		}
		ServerGameData.Later(server, OUT_OF_COMBAT, delegate
		{
			if (role.CombatStrikes == strike && role.Fighting)
			{
				role.Fighting = false;
				server.SendGameData(link, SelfInfo0(role));
			}
		});
	}

	// the NPC of that id the role sees, or null
	public static Npc FindNpc(ServerRole role, long id)
	{
		for (int i = 0; role.Npcs != null && i < role.Npcs.Count; i++)
		{
			if (role.Npcs[i].Id == id && role.Npcs[i].Instance == role.InstanceId && role.Npcs[i].Hp > 0)
			{
				return role.Npcs[i];
			}
		}
		return null;
	}

	// UEGSS2CSelfInfo0: the role's HP, level and whether it fights (no mana or XP here)
	private static OctetsStreamLE SelfInfo0(ServerRole role)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_SELF_INFO_0);
		os.marshal(role.Hp);
		os.marshal(role.MaxHp);
		os.marshal(0);
		os.marshal(0);
		os.marshal(role.Level);
		os.marshal(0);
		os.marshal(0);
		os.marshal(role.Fighting ? 1 : 0);
		return os;
	}

	// an object goes out of the sight of those links
	public static void LeaveSight(GameServer server, long id, List<ServerLink> links)
	{
		for (int i = 0; i < links.Count; i++)
		{
			OctetsStreamLE os = ServerGameData.Command(S2C_OBJECT_LEAVE_SLICE);
			os.marshal(id);
			server.SendGameData(links[i], os);
		}
	}

}
