using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// A team: its members (as the server lists them), its leader and kind, and what the host knows
/// of each member: online state, map and last position. A member in sight gives its own
/// position.
/// </summary>
public class UETeam
{
    // What is known of a member beyond the roster
    public class MemberInfo
    {
        public UETeamMan.MEMBERSTATE state;
        public int mapId;
        public Vector3 pos;
    }

    private long mLeaderId;
    private Dictionary<long, MemberInfo> mMemberInfos = new Dictionary<long, MemberInfo>();

    public UETeam(long teamId, long leaderId, TEAMTYPE type)
    {
        TeamId = teamId;
        mLeaderId = leaderId;
        TeamType = type;
        memberList = new List<TeamMember>();
    }

    public long TeamId { get; private set; }
    public TEAMTYPE TeamType { get; set; }
    public List<TeamMember> memberList { get; private set; }

    public long GetLeaderId()
    {
        return mLeaderId;
    }

    public void SetLeaderId(long leaderId)
    {
        mLeaderId = leaderId;
    }

    public TeamMember GetMemberById(long roleid)
    {
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].roleid == roleid)
            {
                return memberList[i];
            }
        }
        return null;
    }

    public bool IsContainMember(long roleid)
    {
        return GetMemberById(roleid) != null;
    }

    // The member's state, map and position as the server last told
    public void SetMemberInfo(long roleid, UETeamMan.MEMBERSTATE state, int mapId, Vector3 pos)
    {
        MemberInfo info;
        if (!mMemberInfos.TryGetValue(roleid, out info))
        {
            info = new MemberInfo();
            mMemberInfos.Add(roleid, info);
        }
        info.state = state;
        info.mapId = mapId;
        info.pos = pos;
    }

    // The member came on a line, changed it or went off line (0): its state, where it was last told
    public void SetMemberLine(long roleid, int lineId)
    {
        MemberInfo info;
        mMemberInfos.TryGetValue(roleid, out info);
        SetMemberInfo(roleid, UETeamMan.GetLineState(lineId), info != null ? info.mapId : 0, info != null ? info.pos : Vector3.zero);
    }

    public UETeamMan.MEMBERSTATE GetTeamMemberStatu(long roleid)
    {
        MemberInfo info;
        return mMemberInfos.TryGetValue(roleid, out info) ? info.state : UETeamMan.MEMBERSTATE.OFF_LINE;
    }

    public int GetTeamMembeMapId(long roleid)
    {
        MemberInfo info;
        return mMemberInfos.TryGetValue(roleid, out info) ? info.mapId : 0;
    }

    // Where the member is (its own position when in sight) and whether it leads
    public bool GetTeamMemberPosInfo(long roleid, out Vector3 pos, out UEElsePlayer.ELSEPLAYER_TEAMSTATE state)
    {
        state = roleid == mLeaderId ? UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER : UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_MEMBER;
        UEElsePlayer player = UEGlobal.GetElsePlayer(roleid);
        if (player != null)
        {
            pos = player.GetPos();
            return true;
        }
        MemberInfo info;
        if (mMemberInfos.TryGetValue(roleid, out info))
        {
            pos = info.pos;
            return true;
        }
        pos = Vector3.zero;
        return false;
    }

    // Online somewhere in the world
    public bool MemberShowInWorld(long roleid)
    {
        return IsContainMember(roleid) && GetTeamMemberStatu(roleid) != UETeamMan.MEMBERSTATE.OFF_LINE;
    }

    // Online on the host's line and map
    public bool MemberShowInMap(long roleid)
    {
        UETeamMan.MEMBERSTATE state = GetTeamMemberStatu(roleid);
        if (!IsContainMember(roleid) || state == UETeamMan.MEMBERSTATE.OFF_LINE || state == UETeamMan.MEMBERSTATE.OHTER_LINE)
        {
            return false;
        }
        UEWorld world = UEGlobal.GetCurWorld();
        return world != null && GetTeamMembeMapId(roleid) == world.InstanceID;
    }
}
