// Stand-in for the game server: accepts the client's GNET links on this machine and answers them from accounts and roles kept in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GNET;
using GNET.Common;
using GNET.Common.Security;
using GNET.IO;

public class GameServer : Manager
{
	private const int NONCE_SIZE = 16;
	private const int RESPONSE_SIZE = 16;		// an HMAC-MD5

	private GameServerSettings mSettings;
	private Socket mListener;
	private Thread mAcceptThread;
	private object mLocker = new object();
	private Dictionary<Session, ServerLink> mLinks = new Dictionary<Session, ServerLink>();
	private Dictionary<string, ServerAccount> mAccounts = new Dictionary<string, ServerAccount>();
	private int mNextRoleSeq = 1;

	public GameServer(GameServerSettings settings)
	{
		mSettings = settings;
	}

	public GameServerSettings Settings
	{
		get { return mSettings; }
	}

	// held while a link's protocol is handled; what changes the state at another time holds it too
	public object Locker
	{
		get { return mLocker; }
	}

	/// <summary>
	/// Listens on the settings' address and port (port 0 takes a free one, then Port tells it).
	/// </summary>
	public void Start()
	{
		ProtocolList.RegisterProtocols();
		mListener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		mListener.Bind(new IPEndPoint(IPAddress.Parse(mSettings.Address), mSettings.Port));
		mListener.Listen(16);
		Port = (ushort)((IPEndPoint)mListener.LocalEndPoint).Port;
		PollIO.Init();
		mAcceptThread = new Thread(AcceptRun);
		mAcceptThread.IsBackground = true;
		mAcceptThread.Name = "GameServer.Accept";
		mAcceptThread.Start();
	}

	/// <summary>
	/// Stops listening and closes every link; the accounts stay.
	/// </summary>
	public void Stop()
	{
		if (mListener != null)
		{
			mListener.Close();
			mListener = null;
		}
		if (mAcceptThread != null)
		{
			mAcceptThread.Join();
			mAcceptThread = null;
		}
		List<Session> sessions;
		lock (mLocker)
		{
			sessions = new List<Session>(mLinks.Keys);
		}
		for (int i = 0; i < sessions.Count; i++)
		{
			CloseSession(sessions[i]);
		}
	}

	private void AcceptRun()
	{
		Socket listener = mListener;
		while (true)
		{
			Socket socket;
			try
			{
				socket = listener.Accept();
			}
			catch (Exception)
			{
				// the listener is closed (Stop)
				return;
			}
			socket.NoDelay = true;
			Session session = new Session(this, socket, StateDef.State_LoginClient);
			OnAddSession(session);
			PollIO.Add(session);
			PollIO.Init();
		}
	}

	public static int Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private static Octets MakeNonce()
	{
		return new GNET.Common.Security.Random().Update(new Octets().resize(NONCE_SIZE));
	}

	private static Octets Hmac(Octets key, Octets data)
	{
		HMAC_MD5Hash hash = new HMAC_MD5Hash();
		hash.SetParameter(key);
		hash.Update(data);
		return hash.Final(new Octets());
	}

	// a new link is challenged at once
	protected override void OnAddSession(Session session)
	{
		lock (mLocker)
		{
			ServerLink link = new ServerLink(session);
			link.Nonce = MakeNonce();
			mLinks[session] = link;
			Challenge challenge = new Challenge();
			challenge.nonce = link.Nonce;
			Send(session, challenge);
		}
	}

	protected override void OnDelSession(Session session)
	{
		lock (mLocker)
		{
			ServerLink link;
			if (mLinks.TryGetValue(session, out link))
			{
				mLinks.Remove(session);
				LeaveWorld(link);
			}
		}
	}

	/// <summary>
	/// The link in the world of that instance whose role has that id, or null.
	/// </summary>
	public ServerLink FindInWorld(int instanceId, long roleId)
	{
		foreach (ServerLink link in mLinks.Values)
		{
			if (link.Phase == ServerLink.PHASE_IN_GAME && link.Role.InstanceId == instanceId && link.Role.Id == roleId)
			{
				return link;
			}
		}
		return null;
	}

	/// <summary>
	/// The role of any account that has that id, or null.
	/// </summary>
	public ServerRole FindRole(long roleId)
	{
		foreach (ServerAccount account in mAccounts.Values)
		{
			foreach (ServerRole role in account.Roles)
			{
				if (role.Id == roleId)
				{
					return role;
				}
			}
		}
		return null;
	}

	// the links whose roles are in the world, in any instance
	public List<ServerLink> InGame()
	{
		List<ServerLink> links = new List<ServerLink>();
		foreach (ServerLink link in mLinks.Values)
		{
			if (link.Phase == ServerLink.PHASE_IN_GAME)
			{
				links.Add(link);
			}
		}
		return links;
	}

	// every role of every account (PROG's rankings and server stage are computed from them)
	public List<ServerRole> AllRoles()
	{
		List<ServerRole> roles = new List<ServerRole>();
		foreach (ServerAccount account in mAccounts.Values)
		{
			roles.AddRange(account.Roles);
		}
		return roles;
	}

	// the other links whose roles are in the world of that link's instance
	public List<ServerLink> OthersInWorld(ServerLink link)
	{
		List<ServerLink> others = new List<ServerLink>();
		foreach (ServerLink other in mLinks.Values)
		{
			if (other != link && other.Phase == ServerLink.PHASE_IN_GAME && other.Role.InstanceId == link.Role.InstanceId && other.Role.Line == link.Role.Line)
			{
				others.Add(other);
			}
		}
		return others;
	}

	// how many roles are in the world on that line
	public int CountOnLine(int line)
	{
		int count = 0;
		foreach (ServerLink link in mLinks.Values)
		{
			if (link.Phase == ServerLink.PHASE_IN_GAME && link.Role.Line == line)
			{
				count++;
			}
		}
		return count;
	}

	// a role in the world leaves it: the others are told
	private void LeaveWorld(ServerLink link)
	{
		if (link.Phase == ServerLink.PHASE_IN_GAME)
		{
			ServerGameData.LeaveOthers(this, link.Role, OthersInWorld(link));
			ServerTeam.LineChanged(this, link.Role, 0);
		}
	}

	public override void OnRecvProtocol(Session session, Protocol protocol)
	{
		lock (mLocker)
		{
			ServerLink link;
			if (!mLinks.TryGetValue(session, out link))
			{
				return;
			}
			switch (protocol.getProtocolType())
			{
				case KeepAlive.PROTOCOL_TYPE:
				case PingCounter.PROTOCOL_TYPE:
					// echoed once the output key is set; before that the server sends nothing
					if (link.Phase >= ServerLink.PHASE_SELECT_ROLE)
					{
						Send(session, protocol);
					}
					break;
				case Response.PROTOCOL_TYPE:
					OnResponse(link, (Response)protocol);
					break;
				case KeyExchange.PROTOCOL_TYPE:
					OnKeyExchange(link, (KeyExchange)protocol);
					break;
				case RoleList.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_SELECT_ROLE)
					{
						OnRoleList(link);
					}
					break;
				case CreateRole.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_SELECT_ROLE)
					{
						OnCreateRole(link, (CreateRole)protocol);
					}
					break;
				case DeleteRole.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_SELECT_ROLE)
					{
						OnDeleteRole(link, (DeleteRole)protocol);
					}
					break;
				case UndoDeleteRole.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_SELECT_ROLE)
					{
						OnUndoDeleteRole(link, (UndoDeleteRole)protocol);
					}
					break;
				case SelectRole.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_SELECT_ROLE)
					{
						OnSelectRole(link, (SelectRole)protocol);
					}
					break;
				case PlayerLogout.PROTOCOL_TYPE:
					if (link.Phase >= ServerLink.PHASE_SELECT_ROLE)
					{
						OnPlayerLogout(link, (PlayerLogout)protocol);
					}
					break;
				case LineData.PROTOCOL_TYPE:
					if (link.Phase == ServerLink.PHASE_IN_GAME)
					{
						ServerGameData.OnLineData(this, link, ((LineData)protocol).command_data);
					}
					break;
				default:
					if (link.Phase != ServerLink.PHASE_IN_GAME || !OnPartProtocol(link, protocol))
					{
						BelraVex.UELogMan.LogWarning("GameServer: protocol " + protocol.getProtocolType() + " not answered");
					}
					break;
			}
		}
	}

	// the delivery protocols of the feature parts in the game, each answered by its own Server<Part> file; true when one took it
	private bool OnPartProtocol(ServerLink link, Protocol protocol)
	{
		return ServerEcon.OnProtocol(this, link, protocol)
			|| ServerHud.OnProtocol(this, link, protocol)
			|| ServerSocial.OnProtocol(this, link, protocol)
			|| ServerTeam.OnProtocol(this, link, protocol)
			|| ServerLeague.OnProtocol(this, link, protocol)
			|| ServerMap.OnProtocol(this, link, protocol)
			|| ServerPvp.OnProtocol(this, link, protocol)
			|| ServerMisc.OnProtocol(this, link, protocol)
			|| ServerWelfare.OnProtocol(this, link, protocol)
			|| ServerDungeon.OnProtocol(this, link, protocol)
			|| ServerHome.OnProtocol(this, link, protocol)
			|| ServerProg.OnProtocol(this, link, protocol);
	}

	/// <summary>
	/// Sends one game command ([ushort id][fields], little-endian) to the link's client.
	/// </summary>
	public void SendGameData(ServerLink link, OctetsStreamLE command)
	{
		LineData data = new LineData();
		data.command_data = command;
		Send(link.Session, data);
	}

	// Any account and password sign in here, but the Response must be an HMAC-MD5 for a named account.
	private void OnResponse(ServerLink link, Response response)
	{
		string account = response.accountname.getString("UTF8");
		if (link.Phase != ServerLink.PHASE_CHALLENGED || account.Length == 0 || response.response.size() != RESPONSE_SIZE)
		{
			BelraVex.UELogMan.LogWarning("GameServer: bad Response from " + link.Session.getPeerAddress());
			CloseSession(link.Session);
			return;
		}
		if (!mAccounts.TryGetValue(account, out link.Account))
		{
			link.Account = new ServerAccount(account);
			mAccounts.Add(account, link.Account);
		}
		link.Response = new Octets(response.response);
		KeyExchange exchange = new KeyExchange();
		exchange.nonce = MakeNonce();
		Send(link.Session, exchange);
		SetISecurity(link.Session, Security.ARCFOURSECURITY, Hmac(link.Response, exchange.nonce));
		link.Phase = ServerLink.PHASE_KEY_SENT;
	}

	// the client's nonce keys everything the server sends from now on
	private void OnKeyExchange(ServerLink link, KeyExchange exchange)
	{
		if (link.Phase != ServerLink.PHASE_KEY_SENT || exchange.nonce.size() == 0)
		{
			CloseSession(link.Session);
			return;
		}
		SetOSecurity(link.Session, Security.COMPRESSARCFOURSECURITY, Hmac(link.Response, exchange.nonce));
		link.Phase = ServerLink.PHASE_SELECT_ROLE;
	}

	private void OnRoleList(ServerLink link)
	{
		link.Account.RemoveGoneRoles(Now());
		RoleList_Re re = new RoleList_Re();
		for (int i = 0; i < link.Account.Roles.Count; i++)
		{
			re.roles.Add(link.Account.Roles[i].ToNetRoleInfo());
		}
		Send(link.Session, re);
	}

	public bool IsNameTaken(string name, int now)
	{
		foreach (ServerAccount account in mAccounts.Values)
		{
			for (int i = 0; i < account.Roles.Count; i++)
			{
				if (!account.Roles[i].IsGone(now) && string.Equals(account.Roles[i].Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
		}
		return false;
	}

	private void OnCreateRole(ServerLink link, CreateRole create)
	{
		int now = Now();
		string name = create.name.getString("UNICODE").Trim();
		link.Account.RemoveGoneRoles(now);
		CreateRole_Re re = new CreateRole_Re();
		if (name.Length == 0)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NAME_INVALID;
		}
		else if (IsNameTaken(name, now))
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NAME_USED;
		}
		else if (link.Account.Roles.Count >= ServerRole.MAX_ROLES)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_FULL;
		}
		else
		{
			ServerRole role = new ServerRole();
			role.Id = ((long)mNextRoleSeq++ << 16) | (long)(mSettings.Cluster & 0xFFFF);
			role.Name = name;
			role.Gender = create.roleinfo.gender;
			role.Prof = create.roleinfo.prof;
			role.Level = 1;
			role.CreateTime = now;
			role.InstanceId = mSettings.StartInstance;
			role.PosX = mSettings.StartX;
			role.PosY = mSettings.StartY;
			role.PosZ = mSettings.StartZ;
			ServerItem.NewRole(role, mSettings);
			ServerHud.NewRole(role, mSettings);
			ServerEcon.NewRole(role, mSettings);
			ServerWelfare.NewRole(role, mSettings);
			link.Account.Roles.Add(role);
			re.roleinfo = role.ToNetRoleInfo();
		}
		Send(link.Session, re);
	}

	// the role waits ServerRole.DELETE_WAIT from delete_time, then is gone
	private void OnDeleteRole(ServerLink link, DeleteRole delete)
	{
		ServerRole role = link.Account.FindRole(delete.roleid);
		DeleteRole_Re re = new DeleteRole_Re();
		re.roleid = delete.roleid;
		if (role == null || role.Status != ServerRole.STATUS_NORMAL)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
		}
		else
		{
			role.Status = ServerRole.STATUS_DELETING;
			role.DeleteTime = Now();
			re.delete_time = role.DeleteTime;
		}
		Send(link.Session, re);
	}

	private void OnUndoDeleteRole(ServerLink link, UndoDeleteRole undo)
	{
		link.Account.RemoveGoneRoles(Now());
		ServerRole role = link.Account.FindRole(undo.roleid);
		UndoDeleteRole_Re re = new UndoDeleteRole_Re();
		re.roleid = undo.roleid;
		if (role == null || role.Status != ServerRole.STATUS_DELETING)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
		}
		else
		{
			role.Status = ServerRole.STATUS_NORMAL;
			role.DeleteTime = 0;
		}
		Send(link.Session, re);
	}

	// the reply, then the commands that put the role in its world
	private void OnSelectRole(ServerLink link, SelectRole select)
	{
		ServerRole role = link.Account.FindRole(select.roleid);
		SelectRole_Re re = new SelectRole_Re();
		re.roleid = select.roleid;
		if (role == null || role.Status != ServerRole.STATUS_NORMAL)
		{
			re.retcode = (int)NET_ERROR.ERR_ROLE_NOT_FOUND;
			Send(link.Session, re);
			return;
		}
		link.Role = role;
		role.Line = mSettings.Lines.Contains(select.lineid) ? select.lineid : mSettings.Lines[0];	// a line the server lacks: its first
		link.Phase = ServerLink.PHASE_IN_GAME;
		Send(link.Session, re);
		ServerGameData.EnterWorld(this, link);
		ServerGameData.MeetOthers(this, link, OthersInWorld(link));
	}

	// FULL ends the link, HALF goes back to role select
	private void OnPlayerLogout(ServerLink link, PlayerLogout logout)
	{
		PlayerLogout_Re re = new PlayerLogout_Re();
		re.type = logout.type;
		LeaveWorld(link);
		link.Role = null;
		link.Phase = ServerLink.PHASE_SELECT_ROLE;
		Send(link.Session, re);
		if (logout.type == LogoutType.FULL)
		{
			CloseSession(link.Session);
		}
	}
}
