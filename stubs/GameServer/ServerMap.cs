// Stand-in for the game server: the map's lines, the line list with each line's load and the change of line,
// answered from the settings' lines and the roles on them.
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerMap
{
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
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
	}
}
