using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// The teams the client knows (the host's and those of match platforms), by team id, as the team
/// protocols send them.
/// </summary>
public class UETeamMan
{
    // Where a member is, as the server tells.
    public enum MEMBERSTATE
    {
        ON_LINE = 0,        // on the host's line
        OFF_LINE = 1,
        OHTER_LINE = 2,     // online on another line
        IN_DUNGEON = 3,
    }

    // A member's state from its line: 0 is off line, another line than the host's is shown apart.
    public static MEMBERSTATE GetLineState(int lineId)
    {
        int hostLine = UEGlobal.GetServerListMan() != null ? UEGlobal.GetServerListMan().CurLineID : 0;
        if (lineId == 0)
        {
            return MEMBERSTATE.OFF_LINE;
        }
        return lineId != hostLine ? MEMBERSTATE.OHTER_LINE : MEMBERSTATE.ON_LINE;
    }

    Dictionary<long, UETeam> mTeams = new Dictionary<long, UETeam>();

    // A team arrived or changed: its leader, kind and roster.
    public UETeam UpdateTeam(long teamId, long leaderId, TEAMTYPE type, List<TeamMember> members)
    {
        UETeam team;
        if (!mTeams.TryGetValue(teamId, out team))
        {
            team = new UETeam(teamId, leaderId, type);
            mTeams.Add(teamId, team);
        }
        team.SetLeaderId(leaderId);
        team.TeamType = type;
        team.memberList.Clear();
        if (members != null)
        {
            team.memberList.AddRange(members);
        }
        return team;
    }

    public void RemoveTeam(long teamId)
    {
        mTeams.Remove(teamId);
    }

    public UETeam GetTeam(long teamId)
    {
        UETeam team;
        return mTeams.TryGetValue(teamId, out team) ? team : null;
    }

    // The team a player is in, if the client knows it.
    public UETeam GetTeamByPlayId(long roleid)
    {
        foreach (UETeam team in mTeams.Values)
        {
            if (team.IsContainMember(roleid))
            {
                return team;
            }
        }
        return null;
    }

    public void Release()
    {
        mTeams.Clear();
    }
}
