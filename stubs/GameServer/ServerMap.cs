// Stand-in for the game server: the map's lines, the line list with each line's load and the change of line,
// answered from the settings' lines and the roles on them; quick travel, paid by the quick-travel item or cash of
// SPECIAL_ID_CONFIG (src/Resources/Data/records.txt through the client's DataMan); the transport to another map's
// transfer point (the client's InstanceList.xml through its UEXmlConfigMan), and the move into another instance.
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerMap
{
	// client to server (src/UEGSCmd.cs)
	public const ushort C2S_QUICK_GOTO = 101;				// [i32 pay_type: 0 item, 1 cash][i32 world_tid][i32 line_id][f32 x][f32 y][f32 z]
	public const ushort C2S_TRANSPORT = 216;				// [i32 world_id][i32 pos_id] (a map's transfer point, InstanceList.xml)

	private const int PAY_ITEM = 0;

	public static bool OnCommand(GameServer server, ServerLink link, ushort id, OctetsStreamLE data)
	{
		if (id == C2S_TRANSPORT)
		{
			int transportWorld = data.unmarshal_int();
			OnTransport(server, link, transportWorld, data.unmarshal_int());
			return true;
		}
		if (id != C2S_QUICK_GOTO)
		{
			return false;
		}
		int payType = data.unmarshal_int();
		int world = data.unmarshal_int();
		data.unmarshal_int();
		OnQuickGoto(server, link, payType, world, data.unmarshal_float(), data.unmarshal_float(), data.unmarshal_float());
		return true;
	}

	/// <summary>
	/// The role is put at the place in its instance for a quick-travel item, or for the cash when paid so: the bag
	/// and money that changed, then SELF_INFO, which sets the host there. Another instance, no item or too little
	/// cash: not answered, nothing taken.
	/// </summary>
	private static void OnQuickGoto(GameServer server, ServerLink link, int payType, int world, float x, float y, float z)
	{
		ServerRole role = link.Role;
		SPECIAL_ID_CONFIG special = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
		if (world != role.InstanceId || special == null)
		{
			return;
		}
		if (payType == PAY_ITEM)
		{
			if (!role.TakeItem((int)special.quick_goto_item_id, 1))
			{
				return;
			}
		}
		else if (role.Cash < special.quick_goto_cash)
		{
			return;
		}
		else
		{
			role.Cash -= special.quick_goto_cash;
		}
		role.PosX = x;
		role.PosY = y;
		role.PosZ = z;
		ServerItem.SendChanged(server, link);
		server.SendGameData(link, ServerGameData.SelfInfo(role));
	}

	/// <summary>
	/// The way to another map (UEAutoMoveAgent) ends at a transfer point of that world, which the client's
	/// InstanceList.xml names: the role is put there as on entering it, the home worlds' rules kept
	/// (ServerHome.MayTransport). A world or a point the config lacks, or one those rules refuse, is not answered.
	/// </summary>
	private static void OnTransport(GameServer server, ServerLink link, int world, int posId)
	{
		UEInstance instances = UEXmlConfigMan.GetInstance().GetConfig<UEInstance>(UEXmlConfigMan.ConfigType.Instance);
		InstanceInfo info = instances != null ? instances.GetInstanceInfo(world) : null;
		InstanceInfo.TransPoint point = info != null ? info.transPointList.Find(delegate(InstanceInfo.TransPoint t) { return t.id == posId; }) : null;
		if (point != null && ServerHome.MayTransport(server, link.Role, world))
		{
			ChangeInstance(server, link, world, point.pos.x, point.pos.y, point.pos.z);
		}
	}

	// the role is placed in another instance as on entering the world: the others there see it, and it sees them and the NPCs
	public static void ChangeInstance(GameServer server, ServerLink link, int instance, float x, float y, float z)
	{
		ServerRole role = link.Role;
		ServerGameData.LeaveOthers(server, role, server.OthersInWorld(link));
		role.InstanceId = instance;
		role.PosX = x;
		role.PosY = y;
		role.PosZ = z;
		OctetsStreamLE pos = ServerGameData.Command(ServerGameData.S2C_NOTIFY_HOST_POS);
		pos.marshal((byte)0);			// reason: a map entered
		pos.marshal(instance);
		server.SendGameData(link, pos);
		server.SendGameData(link, ServerGameData.SelfInfo(role));
		OctetsStreamLE enter = ServerGameData.Command(ServerGameData.S2C_PLAYER_ENTER_WORLD);
		ServerGameData.MarshalPlayerInfo(enter, role);
		server.SendGameData(link, enter);
		ServerWorld.EnterWorld(server, link);
		ServerGameData.MeetOthers(server, link, server.OthersInWorld(link));
	}

	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		if (protocol is GetEnemyInfo)
		{
			GetEnemyInfo_Re enemies = new GetEnemyInfo_Re();
			foreach (EnemyInfo enemy in link.Role.Enemies)
			{
				enemies.enemies.Add(enemy);
			}
			server.Send(link.Session, enemies);
			return true;
		}
		if (protocol is GetLineList)
		{
			OnGetLineList(server, link);
			return true;
		}
		PlayerChangeLine change = protocol as PlayerChangeLine;
		if (change == null)
		{
			return false;
		}
		OnPlayerChangeLine(server, link, change.line_id);
		return true;
	}

	/// <summary>
	/// A role in the world that kills the role becomes its enemy (once, the time of the last kill kept).
	/// </summary>
	public static void AddEnemy(GameServer server, ServerLink link, long killer)
	{
		ServerLink other = server.FindInWorld(link.Role.InstanceId, killer);
		if (other == null)
		{
			return;
		}
		link.Role.Enemies.RemoveAll(delegate(EnemyInfo e) { return e.roleid == killer; });
		EnemyInfo enemy = new EnemyInfo();
		enemy.roleid = killer;
		enemy.blonline = 1;
		enemy.level = (byte)other.Role.Level;
		enemy.prof = other.Role.Prof;
		enemy.name = Octets.wrap(other.Role.Name, "UNICODE");
		enemy.gender = other.Role.Gender;
		enemy.line_id = other.Role.Line;
		enemy.world_tid = other.Role.InstanceId;
		enemy.pktime = GameServer.Now();
		link.Role.Enemies.Add(enemy);
	}

	// each line's load, the percent of its capacity in use
	private static int Load(GameServer server, int line)
	{
		return server.CountOnLine(line) * 100 / server.Settings.LineCapacity;
	}

	private static void OnGetLineList(GameServer server, ServerLink link)
	{
		GetLineList_Re re = new GetLineList_Re();
		foreach (int id in server.Settings.Lines)
		{
			LineInfo line = new LineInfo();
			line.id = id;
			line.load = Load(server, id);
			line.name = Octets.wrap(id.ToString(), "UNICODE");
			re.lines.Add(line);
		}
		server.Send(link.Session, re);
	}

	/// <summary>
	/// The role moves to a line of the server that has room: the others on its old line lose sight of it, and
	/// it meets those on the new one. No such line, or a full one, is refused with ERR_NO_LINE_AVALIABLE.
	/// </summary>
	private static void OnPlayerChangeLine(GameServer server, ServerLink link, int line)
	{
		PlayerChangeLine_Re re = new PlayerChangeLine_Re();
		re.line_id = line;
		if (!server.Settings.Lines.Contains(line) || Load(server, line) >= 100)
		{
			re.retcode = (int)NET_ERROR.ERR_NO_LINE_AVALIABLE;
			server.Send(link.Session, re);
			return;
		}
		ServerGameData.LeaveOthers(server, link.Role, server.OthersInWorld(link));
		link.Role.Line = line;
		server.Send(link.Session, re);
		ServerGameData.MeetOthers(server, link, server.OthersInWorld(link));
		ServerTeam.LineChanged(server, link.Role, line);
	}
}
