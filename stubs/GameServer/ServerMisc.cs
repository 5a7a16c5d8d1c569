// Stand-in for the game server: the role's game settings (UEConfig's game config), kept as the client sends them
// (SetGameConfig) and returned when the client asks for them on entering the world (LoadGameConfig).
using GNET;
using GNET.Common;

public class ServerMisc
{
	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		SetGameConfig set = protocol as SetGameConfig;
		if (set != null)
		{
			link.Role.GameConfig = (Octets)set.config.Clone();
			return true;
		}
		if (!(protocol is LoadGameConfig))
		{
			return false;
		}
		// what the role stored last, empty before its first save
		LoadGameConfig_Re re = new LoadGameConfig_Re();
		re.roleid = link.Role.Id;
		if (link.Role.GameConfig != null)
		{
			re.config = (Octets)link.Role.GameConfig.Clone();
		}
		server.Send(link.Session, re);
		return true;
	}
}
