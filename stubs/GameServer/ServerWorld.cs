// Stand-in for the game server: the world (the host's moves kept and told to the others in its instance,
// objects leaving sight), answered from the roles' stored positions.
using System.Collections.Generic;
using GNET.Common;

public class ServerWorld
{
	// client to server (src/UEGSC2SPlayerMove.cs)
	public const ushort C2S_PLAYER_MOVE = 246;				// [f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u8 move_flags]

	// server to client (UEGSCmdOpcode; the fields in the order the UEGSS2C* classes read them)
	public const ushort S2C_OBJECT_MOVE = 488;				// [i64 id][f32 x][f32 y][f32 z][u8 dir][u16 use_time][f32 speed][u32 move_flags]
	public const ushort S2C_OBJECT_LEAVE_SLICE = 489;		// [i64 id]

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
