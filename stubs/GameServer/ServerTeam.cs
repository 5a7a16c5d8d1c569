// Stand-in for the game server: teams (invite, answer, leave, kick, dismiss, hand over),
// kept in memory for the roles in it and sent to each member as it changes.
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

public class ServerTeam
{
	// server to client (src/UEGSCmdTeam.cs)
	public const ushort S2C_PLAYER_IN_TEAM = 80;			// [i64 id][i32 state: UEElsePlayer.ELSEPLAYER_TEAMSTATE]
	public const ushort S2C_TEAM_POS = 81;					// [i64 roleid][i32 world_tid][f32 x][f32 y][f32 z]

	// the client's TEAMERRO (src/AnimationOrTween/DefineName.cs)
	private const int ERROR_TEAM_FULL = 450;
	private const int ERROR_TEAM_PLAYERINTEAM = 451;
	private const int ERROR_TEAM_REFUSED = 452;
	private const int ERROR_TEAM_NOTFOUND = 453;
	private const int ERROR_TEAM_PRIVILEDGE = 458;

	private const int TEAM_TYPE_ONE_ROLE = 1;		// TEAMTYPE: a team formed by invites
	private const int MAX_MEMBERS = 5;				// DlgTeamMate: a full team is the host and four cells

	public class Team
	{
		public long Id;
		public long Leader;
		public List<long> Members = new List<long>();
	}

	private static Dictionary<long, Team> sTeams = new Dictionary<long, Team>();
	private static long sNextTeamId = 1;

	public static bool OnProtocol(GameServer server, ServerLink link, Protocol protocol)
	{
		switch (protocol.getProtocolType())
		{
			case TeamInvite.PROTOCOL_TYPE:
				OnInvite(server, link, ((TeamInvite)protocol).target_roleid);
				return true;
			case TeamInvite_Re.PROTOCOL_TYPE:
				OnInviteAnswer(server, link, (TeamInvite_Re)protocol);
				return true;
			case TeamLeave.PROTOCOL_TYPE:
				Remove(server, Find(link.Role), link.Role.Id);
				return true;
			case TeamKickOut.PROTOCOL_TYPE:
				OnKickOut(server, link, ((TeamKickOut)protocol).target_roleid);
				return true;
			case TeamDismiss.PROTOCOL_TYPE:
				OnDismiss(server, link);
				return true;
			case TeamAbdicate.PROTOCOL_TYPE:
				OnAbdicate(server, link, ((TeamAbdicate)protocol).target_roleid);
				return true;
		}
		return false;
	}

	private static Team Find(ServerRole role)
	{
		Team team;
		return sTeams.TryGetValue(role.TeamId, out team) ? team : null;
	}

	// the link of the role in the world, in any instance, or null
	private static ServerLink InGame(GameServer server, long roleId)
	{
		foreach (ServerLink link in server.InGame())
		{
			if (link.Role.Id == roleId)
			{
				return link;
			}
		}
		return null;
	}

	/// <summary>
	/// An invite reaches a role in the world (TeamInvite, which the client answers in its message
	/// centre) when it is in no team and the inviter is in none or leads one with room; else the
	/// inviter gets TeamInvite_Re with the reason.
	/// </summary>
	private static void OnInvite(GameServer server, ServerLink link, long targetId)
	{
		ServerLink target = InGame(server, targetId);
		if (target == link)
		{
			return;
		}
		int retcode = target == null ? ERROR_TEAM_NOTFOUND : CanJoin(link.Role, target.Role);
		if (retcode != 0)
		{
			server.Send(link.Session, InviteRe(link.Role.Id, targetId, retcode));
			return;
		}
		if (!target.Role.TeamInvites.Contains(link.Role.Id))
		{
			target.Role.TeamInvites.Add(link.Role.Id);
		}
		TeamInvite invite = new TeamInvite();
		invite.roleid = link.Role.Id;
		invite.target_roleid = targetId;
		server.Send(target.Session, invite);
	}

	// 0 when the invited role may join the inviter's team, else the TEAMERRO
	private static int CanJoin(ServerRole inviter, ServerRole target)
	{
		Team team = Find(inviter);
		if (team != null && team.Leader != inviter.Id)
		{
			return ERROR_TEAM_PRIVILEDGE;
		}
		if (target.TeamId != 0)
		{
			return ERROR_TEAM_PLAYERINTEAM;
		}
		return team != null && team.Members.Count >= MAX_MEMBERS ? ERROR_TEAM_FULL : 0;
	}

	private static TeamInvite_Re InviteRe(long inviterId, long targetId, int retcode)
	{
		TeamInvite_Re re = new TeamInvite_Re();
		re.roleid = inviterId;
		re.target_roleid = targetId;
		re.retcode = retcode;
		return re;
	}

	/// <summary>
	/// The invited role's answer to an invite waiting: refused, the inviter is told
	/// (ERROR_TEAM_REFUSED); agreed, it joins the inviter's team (a new one led by the inviter when
	/// it has none) when the rules still allow, else it is told why. An answer to no invite is not
	/// answered.
	/// </summary>
	private static void OnInviteAnswer(GameServer server, ServerLink link, TeamInvite_Re p)
	{
		if (!link.Role.TeamInvites.Remove(p.roleid))
		{
			return;
		}
		ServerLink inviter = InGame(server, p.roleid);
		if (inviter == null)
		{
			server.Send(link.Session, InviteRe(p.roleid, link.Role.Id, ERROR_TEAM_NOTFOUND));
			return;
		}
		if (p.retcode != 0)
		{
			server.Send(inviter.Session, InviteRe(p.roleid, link.Role.Id, ERROR_TEAM_REFUSED));
			return;
		}
		int retcode = CanJoin(inviter.Role, link.Role);
		if (retcode != 0)
		{
			server.Send(link.Session, InviteRe(p.roleid, link.Role.Id, retcode));
			return;
		}
		Team team = Find(inviter.Role);
		if (team == null)
		{
			team = new Team();
			team.Id = sNextTeamId++;
			team.Leader = inviter.Role.Id;
			team.Members.Add(inviter.Role.Id);
			inviter.Role.TeamId = team.Id;
			sTeams.Add(team.Id, team);
		}
		team.Members.Add(link.Role.Id);
		link.Role.TeamId = team.Id;
		SendTeam(server, team);
	}

	// the leader removes a member
	private static void OnKickOut(GameServer server, ServerLink link, long targetId)
	{
		Team team = Find(link.Role);
		if (team != null && team.Leader == link.Role.Id && targetId != link.Role.Id)
		{
			Remove(server, team, targetId);
		}
	}

	// the leader ends the team: every member leaves it
	private static void OnDismiss(GameServer server, ServerLink link)
	{
		Team team = Find(link.Role);
		if (team == null || team.Leader != link.Role.Id)
		{
			return;
		}
		List<long> members = new List<long>(team.Members);
		team.Members.Clear();
		Gone(server, team, members);
	}

	/// <summary>
	/// A member leaves the team: the others get it without the member, the member gets it without
	/// itself (its team is gone); a leader who leaves hands the lead to the next member. A team of
	/// one is no team: its last member leaves it too.
	/// </summary>
	private static void Remove(GameServer server, Team team, long roleId)
	{
		if (team == null || !team.Members.Remove(roleId))
		{
			return;
		}
		List<long> gone = new List<long>();
		gone.Add(roleId);
		if (team.Members.Count == 1)
		{
			gone.Add(team.Members[0]);
			team.Members.Clear();
		}
		else if (team.Leader == roleId)
		{
			team.Leader = team.Members[0];
		}
		Gone(server, team, gone);
		if (team.Members.Count > 0)
		{
			SendTeam(server, team);
		}
	}

	// the roles out of the team: the team without them tells each so, and the others in sight see it
	private static void Gone(GameServer server, Team team, List<long> gone)
	{
		foreach (long roleId in gone)
		{
			ServerRole role = server.FindRole(roleId);
			if (role != null)
			{
				role.TeamId = 0;
			}
			ServerLink link = InGame(server, roleId);
			if (link != null)
			{
				server.Send(link.Session, Notify(server, team, roleId));
				SendInTeam(server, link, 0);
			}
		}
		if (team.Members.Count == 0)
		{
			sTeams.Remove(team.Id);
		}
	}

	// the leader hands the lead to a member on line: each member in the world is told (TeamAbdicate)
	private static void OnAbdicate(GameServer server, ServerLink link, long targetId)
	{
		Team team = Find(link.Role);
		if (team == null || team.Leader != link.Role.Id || targetId == link.Role.Id || !team.Members.Contains(targetId)
			|| InGame(server, targetId) == null)
		{
			return;
		}
		team.Leader = targetId;
		TeamAbdicate abdicate = new TeamAbdicate();
		abdicate.roleid = link.Role.Id;
		abdicate.target_roleid = targetId;
		foreach (long member in team.Members)
		{
			ServerLink other = InGame(server, member);
			if (other != null)
			{
				server.Send(other.Session, abdicate);
				SendInTeam(server, other, member == targetId ? 2 : 1);
			}
		}
	}

	// the team as it stands to each member in the world, with the others' state and place, and each one's team state to those in its sight
	private static void SendTeam(GameServer server, Team team)
	{
		foreach (long member in team.Members)
		{
			ServerLink link = InGame(server, member);
			if (link != null)
			{
				server.Send(link.Session, Notify(server, team, member));
				foreach (ServerLink other in OtherMembers(server, link.Role))
				{
					ShowTo(server, link, other.Role);
				}
				SendInTeam(server, link, member == team.Leader ? 2 : 1);
			}
		}
	}

	// the other members of the role's team in the world
	private static List<ServerLink> OtherMembers(GameServer server, ServerRole role)
	{
		List<ServerLink> others = new List<ServerLink>();
		Team team = Find(role);
		for (int i = 0; team != null && i < team.Members.Count; i++)
		{
			ServerLink other = InGame(server, team.Members[i]);
			if (other != null && other.Role != role)
			{
				others.Add(other);
			}
		}
		return others;
	}

	// a member's level, HP, line and map (TeamMemberInfoNotify) and where it stands (TEAM_POS) to another member
	private static void ShowTo(GameServer server, ServerLink link, ServerRole member)
	{
		server.Send(link.Session, InfoNotify(link.Role, member, member.Line));
		server.SendGameData(link, TeamPos(member));
	}

	private static OctetsStreamLE TeamPos(ServerRole member)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_TEAM_POS);
		os.marshal(member.Id);
		os.marshal(member.InstanceId);
		os.marshal(member.PosX);
		os.marshal(member.PosY);
		os.marshal(member.PosZ);
		return os;
	}

	private static TeamMemberInfoNotify InfoNotify(ServerRole to, ServerRole member, int line)
	{
		TeamMemberInfoNotify notify = new TeamMemberInfoNotify();
		notify.roleid = to.Id;
		TeamMemberInfo info = new TeamMemberInfo();
		info.roleid = member.Id;
		info.level = member.Level;
		info.hp = member.Hp;
		info.max_hp = member.MaxHp;
		info.line_id = line;
		info.map_id = member.InstanceId;
		notify.infos.Add(info);
		return notify;
	}

	// a member moved: the other members in the world get its place
	public static void MemberMoved(GameServer server, ServerLink link)
	{
		foreach (ServerLink other in OtherMembers(server, link.Role))
		{
			server.SendGameData(other, TeamPos(link.Role));
		}
	}

	/// <summary>
	/// A member changed map or line, or its HP or level changed: the other members in the
	/// world get its state and place; one that came into a map (entering the world, another instance
	/// or line) gets theirs too.
	/// </summary>
	public static void MemberChanged(GameServer server, ServerLink link, bool arrived)
	{
		foreach (ServerLink other in OtherMembers(server, link.Role))
		{
			ShowTo(server, other, link.Role);
			if (arrived)
			{
				ShowTo(server, link, other.Role);
			}
		}
	}

	private static TeamNotify Notify(GameServer server, Team team, long roleId)
	{
		TeamNotify notify = new TeamNotify();
		notify.roleid = roleId;
		notify.team_id = team.Id;
		notify.leader_id = team.Leader;
		notify.team_type = TEAM_TYPE_ONE_ROLE;
		foreach (long member in team.Members)
		{
			ServerRole role = server.FindRole(member);
			ServerLink link = InGame(server, member);
			TeamMember m = new TeamMember();
			m.roleid = member;
			m.name = Octets.wrap(role.Name, "UNICODE");
			m.level = role.Level;
			m.prof = role.Prof;
			m.gender = role.Gender;
			m.line_id = link != null ? role.Line : 0;
			notify.members.Add(m);
		}
		return notify;
	}

	// PLAYER_IN_TEAM (80) of the role to the others in its sight: 0 in no team, 1 a member, 2 the leader
	private static void SendInTeam(GameServer server, ServerLink link, int state)
	{
		OctetsStreamLE os = ServerGameData.Command(S2C_PLAYER_IN_TEAM);
		os.marshal(link.Role.Id);
		os.marshal(state);
		foreach (ServerLink other in server.OthersInWorld(link))
		{
			server.SendGameData(other, os);
		}
	}

	/// <summary>
	/// A member in a team enters the world: it gets its team; the other members are told its line.
	/// </summary>
	public static void EnterWorld(GameServer server, ServerLink link)
	{
		Team team = Find(link.Role);
		if (team != null)
		{
			server.Send(link.Session, Notify(server, team, link.Role.Id));
			LineChanged(server, link.Role, link.Role.Line);
		}
	}

	/// <summary>
	/// A member comes on a line, changes it, or goes off line (0): the other members in the world
	/// are told (TeamMemberLineNotify, TeamMemberInfoNotify).
	/// </summary>
	public static void LineChanged(GameServer server, ServerRole role, int line)
	{
		TeamMemberLineNotify notify = new TeamMemberLineNotify();
		notify.roleid = role.Id;
		notify.line_id = line;
		foreach (ServerLink other in OtherMembers(server, role))
		{
			server.Send(other.Session, notify);
			server.Send(other.Session, InfoNotify(other.Role, role, line));
		}
	}
}
