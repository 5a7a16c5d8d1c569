// Stand-in for the game server: the world (the host's moves kept and told to the others in its instance,
// objects leaving sight, the NPCs and monsters of the instance from settings.xml), answered from the roles'
// stored state.
using System.Collections.Generic;
using GNET.Common;

public class ServerWorld
{
	// client to server (src/UEGSC2SPlayerMove.cs)
	public const ushort C2S_PLAYER_MOVE = 246;				// [f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u8 move_flags]

	// server to client (UEGSCmdOpcode; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_OBJECT_MOVE = 488;				// [i64 id][f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u32 move_flags]
	public const ushort S2C_OBJECT_LEAVE_SLICE = 489;		// [i64 id]
	public const ushort S2C_NPC_ENTER_SLICE = 490;			// [i64 nid][u32 tid][f32 x][f32 y][f32 z][u8 dir][i32 hp][i32 max_hp]
	public const ushort S2C_SELF_INFO_0 = 457;				// [i32 hp][i32 maxHp][i32 mp][i32 maxMp][i32 level][i32 xp][i32 maxXp][i32 fight]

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
		}
		return false;
	}

	/// <summary>
	/// The role stands where its stamp says (and stands there when it logs in again); the others in
	/// its instance see it move there.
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

		List<ServerLink> others = server.OthersInWorld(link);
		for (int i = 0; i < others.Count; i++)
		{
			OctetsStreamLE os = Command(S2C_OBJECT_MOVE);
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
		}
		server.SendGameData(link, SelfInfo0(role));
		for (int i = 0; i < role.Npcs.Count; i++)
		{
			Npc npc = role.Npcs[i];
			if (npc.Instance != role.InstanceId || npc.Hp <= 0)
			{
				continue;
			}
			OctetsStreamLE os = Command(S2C_NPC_ENTER_SLICE);
			os.marshal(npc.Id);
			os.marshal(npc.Tid);
			os.marshal(npc.X);
			os.marshal(npc.Y);
			os.marshal(npc.Z);
			os.marshal((byte)0);
			os.marshal(npc.Hp);
			os.marshal(npc.MaxHp);
			server.SendGameData(link, os);
		}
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

	// UEGSS2CSelfInfo0: the role's HP and level (no mana, XP or fight power here)
	private static OctetsStreamLE SelfInfo0(ServerRole role)
	{
		OctetsStreamLE os = Command(S2C_SELF_INFO_0);
		os.marshal(role.Hp);
		os.marshal(role.MaxHp);
		os.marshal(0);
		os.marshal(0);
		os.marshal(role.Level);
		os.marshal(0);
		os.marshal(0);
		os.marshal(0);
		return os;
	}

	// an object goes out of the sight of those links
	public static void LeaveSight(GameServer server, long id, List<ServerLink> links)
	{
		for (int i = 0; i < links.Count; i++)
		{
			OctetsStreamLE os = Command(S2C_OBJECT_LEAVE_SLICE);
			os.marshal(id);
			server.SendGameData(links[i], os);
		}
	}

	private static OctetsStreamLE Command(ushort id)
	{
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(id);
		return os;
	}
}
