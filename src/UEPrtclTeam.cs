/*
 * Applies the server's team messages to the host and the team dialog. An invite is refused at once
 * when the refuse-invite setting is on; otherwise it becomes a message-centre entry whose callback
 * sends the reply. TeamNotify rebuilds the team through UETeamMan and uses the host's membership
 * to decide between attaching the team and showing DlgTeamMate, or dropping it and closing the
 * dialog. Leader handovers and line changes edit host.Team in place, so they are ignored until a
 * TeamNotify has given the host a team. Handlers that lack a needed player name request brief info
 * and return 2.
 */
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// Handler for team protocols: an invite is answered in the message centre, the team's data fills
/// UETeamMan and the host's Team, and the members' state is shown in the team dialog.
/// </summary>
public class UEPrtclTeam
{
    //队员信息
    private static int On_Protocol_TeamMemberInfoNotify(GNET.Protocol protocol)
    {
        TeamMemberInfoNotify p = protocol as TeamMemberInfoNotify;
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        // Member infos go to the dialog even when it is hidden; null infos are skipped.
        if (dlg != null && p.infos != null)
        {
            dlg.RefreshMemberInfo(p.infos);
        }
        return 0;
    }

    // 组队邀请: 在消息中心回答, 设置了拒绝组队邀请时直接拒绝
    private static int On_Protocol_TeamInvite(GNET.Protocol protocol)
    {
        TeamInvite p = protocol as TeamInvite;
        // The refusal goes out before any name lookup, so a refused invite never triggers a brief
        // info request.
        if (UEGlobal.GetConfig().GameSet.teamInvited)
        {
            UEC2SDlv.TeamInviteReply(p.roleid, false);
            return 0;
        }
        string name = UEGlobal.GetPlayerName(p.roleid, false);
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(p.roleid);
            // Returns 2 without adding a message once the brief info request is sent.
            return 2;
        }
        UEMessageCenterMan msgMan = UEGlobal.GetMessageCenter();
        if (msgMan != null)
        {
            UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
            info.Roleid = p.roleid;
            info.Name = name;
            info.Desc = string.Format(UEGlobal.GetString("TEAM_INVITE_MSG"), name);
            info.time = UETimeUtil.GetTime();
            info.InvType = UEMessageCenterMan.InviteType.TeamInvite;
            UEPlayer inviter = UEGlobal.GetPlayer(p.roleid);
            // Level and Profession are filled only when GetPlayer finds the inviter; otherwise
            // they keep InviteInfo's defaults.
            if (inviter != null)
            {
                info.Level = inviter.Level;
                info.Profession = inviter.Profession;
            }
            // Without a message centre the invite is dropped and no reply is sent.
            msgMan.AddMessage(info.Desc, UEMessageCenterMan.MessageType.Invite, TeamInviteCallback, info);
        }
        return 0;
    }

    /// <summary>
    /// b becomes the accept flag of the reply sent to Roleid; an obj that is not an InviteInfo
    /// sends nothing.
    /// </summary>
    public static void TeamInviteCallback(bool b, object obj)
    {
        UEMessageCenterMan.InviteInfo info = obj as UEMessageCenterMan.InviteInfo;
        if (info != null)
        {
            UEC2SDlv.TeamInviteReply(info.Roleid, b);
        }
    }

    // 邀请失败: 被拒绝, 对方已有队伍, 不是队长, 队伍已满
    private static int On_Protocol_TeamInvite_Re(GNET.Protocol protocol)
    {
        TeamInvite_Re p = protocol as TeamInvite_Re;
        // The name shown is the other side: target_roleid when the host is roleid, otherwise
        // roleid.
        long other = p.roleid == UEGlobal.GetHostPlayerID() ? p.target_roleid : p.roleid;
        string name = UEGlobal.GetPlayerName(other, false);
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(other);
            return 2;
        }
        // The TEAMERRO name of retcode is used as the string key, with the other player's name as
        // {0}.
        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString(((TEAMERRO)p.retcode).ToString()), name), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    // 队伍数据: 在队员中则更新队伍并打开组队界面, 否则离开了队伍
    private static int On_Protocol_TeamNotify(GNET.Protocol protocol)
    {
        TeamNotify p = protocol as TeamNotify;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UETeamMan teamMan = UEGlobal.GetTeamMan();
        if (host == null || teamMan == null)
        {
            return 0;
        }
        List<TeamMember> members = new List<TeamMember>(p.members);
        // The team returned by UpdateTeam then gets each member's line from that member's line_id.
        UETeam team = teamMan.UpdateTeam(p.team_id, p.leader_id, (TEAMTYPE)p.team_type, members);
        for (int i = 0; i < members.Count; i++)
        {
            team.SetMemberLine(members[i].roleid, members[i].line_id);
        }
        // Membership is judged by the host's CID; a TeamNotify that lacks the host both removes
        // that team from the manager and clears the host's team.
        if (team.IsContainMember(host.CID))
        {
            host.Team = team;
            host.UpdateHeadTeamFlag();
            DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.UpdateTeamList();
            }
            else
            {
                // A hidden dialog is opened instead of refreshed.
                UEGlobal.GetUIMan().OpenDialog<DlgTeamMate>();
            }
        }
        else
        {
            teamMan.RemoveTeam(p.team_id);
            host.ClearTeam();
            DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
            if (dlg != null)
            {
                // The dialog's data is cleared before it is closed.
                dlg.Clear();
                UEGlobal.GetUIMan().CloseDialog<DlgTeamMate>();
            }
        }
        return 0;
    }

    // 移交队长
    private static int On_Protocol_TeamAbdicate(GNET.Protocol protocol)
    {
        TeamAbdicate p = protocol as TeamAbdicate;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Without a team on the host the handover is ignored.
        if (host == null || host.Team == null)
        {
            return 0;
        }
        host.Team.SetLeaderId(p.target_roleid);
        host.UpdateHeadTeamFlag();
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null)
        {
            // The leader is refreshed in the dialog whether or not it is shown.
            dlg.RefreshLeader(p.target_roleid);
        }
        return 0;
    }

    // 队员上线, 下线或换线
    private static int On_Protocol_TeamMemberLineNotify(GNET.Protocol protocol)
    {
        TeamMemberLineNotify p = protocol as TeamMemberLineNotify;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Only members of the host's own team are updated; any other roleid is ignored.
        TeamMember member = host != null && host.Team != null ? host.Team.GetMemberById(p.roleid) : null;
        if (member == null)
        {
            return 0;
        }
        // The line is written both to the member object and through SetMemberLine, keeping both in
        // step.
        member.line_id = p.line_id;
        host.Team.SetMemberLine(p.roleid, p.line_id);
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null)
        {
            dlg.OnOffLine(p.roleid, p.line_id);
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclTeam(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(TeamMemberInfoNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamMemberInfoNotify, PrtclState.GAME));
        handler.RegisterHandler(TeamInvite.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamInvite, PrtclState.GAME));
        handler.RegisterHandler(TeamInvite_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamInvite_Re, PrtclState.GAME));
        handler.RegisterHandler(TeamNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamNotify, PrtclState.GAME));
        handler.RegisterHandler(TeamAbdicate.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamAbdicate, PrtclState.GAME));
        handler.RegisterHandler(TeamMemberLineNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_TeamMemberLineNotify, PrtclState.GAME));
    }
}
