// Stand-in for the game server: one client connection and how far it has come.
using GNET.Common;
using GNET.IO;

public class ServerLink
{
	public const int PHASE_CHALLENGED = 0;	// Challenge sent, waiting for the Response
	public const int PHASE_KEY_SENT = 1;	// KeyExchange sent, waiting for the client's
	public const int PHASE_SELECT_ROLE = 2;	// keys set: role list, create, delete, select
	public const int PHASE_IN_GAME = 3;		// a role is in the world: game data

	public Session Session;
	public int Phase;
	public Octets Nonce;
	public Octets Response;
	public ServerAccount Account;
	public ServerRole Role;

	public ServerLink(Session session)
	{
		Session = session;
		Phase = PHASE_CHALLENGED;
	}
}
