/*
 * Keeps the host league in step with the server: LeagueGet_Re is the one full update, and most
 * other league replies answer with a new request for it through UEC2SDlv.GetLeague. LeagueGet_Re
 * feeds the league manager and the boss manager, then redraws whichever league dialogs are shown.
 * An invite to the host becomes a message-center entry whose callback answers through the league
 * manager. Other handlers show notices, post broadcasts to league chat, fill the game run's
 * map-owner table, or store other leagues' brief info.
 */
using GNET;
using GNET.Rpcdata;

/// <summary>
/// Handlers for league protocols. The host league's full data comes with LeagueGet_Re; the other
/// replies report an error or ask for that data again, so the league views show the server state.
/// </summary>
public class UEPrtclLeague
{
    // A failed reply shows the server's error; true means it succeeded.
    private static bool CheckRetcode(long retcode)
    {
        // The retcode is a long here and is cast to NET_ERROR for the message. Only zero counts as
        // success.
        if (retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)retcode), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    //本帮派数据
    private static int On_Protocol_LeagueGet_Re(GNET.Protocol protocol)
    {
        LeagueGet_Re p = protocol as LeagueGet_Re;
        // A failed reply leaves the managers and all dialogs untouched.
        if (!CheckRetcode(p.retcode))
        {
            return 0;
        }
        UELeagueMan leagueMan = UEGlobal.GetLeagueMan();
        if (leagueMan != null && p.league_info != null)
        {
            // The page total is set only after OnLeagueDataReceived has taken the info, and before
            // the update event fires. Listeners of that event therefore see one member page.
            leagueMan.OnLeagueDataReceived(p.league_info);
            leagueMan.GetLeague(p.league_info.league_id).MemberPageTotal = 1;     // the members come whole, one page
            leagueMan.FireHostLeagueUpdateEvent();
        }
        // The boss info is set from the same league_info, independently of the league manager
        // check.
        if (UEGlobal.GetLeagueBossMan() != null && p.league_info != null)
        {
            UEGlobal.GetLeagueBossMan().SetLeagueBossInfo(p.league_info.boss_infos);
        }
        // the league's pages that are open show the new state
        DlgLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
        // Each dialog is redrawn only when it exists and is shown; hidden ones are skipped.
        if (dlgLeague != null && dlgLeague.IsShow())
        {
            dlgLeague.SetData();
        }
        DlgLeagueMember dlgMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgMember != null && dlgMember.IsShow())
        {
            dlgMember.SetData();
        }
        DlgLeagueApplyList dlgApply = UEGlobal.GetUIMan().GetDialog<DlgLeagueApplyList>();
        if (dlgApply != null && dlgApply.IsShow())
        {
            dlgApply.SetData();
        }
        DlgLeagueBoss dlgBoss = UEGlobal.GetUIMan().GetDialog<DlgLeagueBoss>();
        if (dlgBoss != null && dlgBoss.IsShow())
        {
            dlgBoss.SetData();
        }
        return 0;
    }

    // 操作回复: 成功后重新获取本帮派数据
    private static int On_Protocol_LeagueOperation_Re(GNET.Protocol protocol)
    {
        // Starts at 0, so a protocol matching none of the listed types passes CheckRetcode and
        // still triggers a refetch.
        long retcode = 0;
        if (protocol is LeagueAuditApply_Re) retcode = ((LeagueAuditApply_Re)protocol).retcode;
        else if (protocol is LeagueCommission_Re) retcode = ((LeagueCommission_Re)protocol).retcode;
        else if (protocol is LeagueDemise_Re) retcode = ((LeagueDemise_Re)protocol).retcode;
        else if (protocol is LeagueExpel_Re) retcode = ((LeagueExpel_Re)protocol).retcode;
        else if (protocol is LeagueInvite_Re) retcode = ((LeagueInvite_Re)protocol).retcode;
        else if (protocol is LeagueModifyCasteName_Re) retcode = ((LeagueModifyCasteName_Re)protocol).retcode;
        else if (protocol is LeagueModifyRights_Re) retcode = ((LeagueModifyRights_Re)protocol).retcode;
        else if (protocol is LeagueRefuseAllApply_Re) retcode = ((LeagueRefuseAllApply_Re)protocol).retcode;
        else if (protocol is LeagueRename_Re) retcode = ((LeagueRename_Re)protocol).retcode;
        else if (protocol is LeagueResign_Re) retcode = ((LeagueResign_Re)protocol).retcode;

        // Example: LeagueExpel_Re with retcode 0 sends a new league request. A nonzero retcode
        // only shows the error notice.
        if (CheckRetcode(retcode))
        {
            UEC2SDlv.GetLeague();
        }
        return 0;
    }

    // 帮派邀请: 发给被邀请者的在消息中心回答(同意或拒绝), 发给邀请者的是操作回复
    private static int On_Protocol_LeagueInvite_Re(GNET.Protocol protocol)
    {
        LeagueInvite_Re p = protocol as LeagueInvite_Re;
        // LeagueInvite_Re reaches both sides. When the target is not the host, the reply goes
        // through the shared operation path, whose type chain includes LeagueInvite_Re.
        if (p.target_player_id != UEGlobal.GetHostPlayerID())
        {
            return On_Protocol_LeagueOperation_Re(protocol);
        }
        string name = UEGlobal.GetPlayerName(p.roleid, false);
        UEMessageCenterMan msgMan = UEGlobal.GetMessageCenter();
        // Without the inviter's name, brief info is requested and the handler returns 2. No
        // message is added.
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(p.roleid);
            return 2;
        }
        if (msgMan != null)
        {
            // the inviter's league, which the server told with the invite
            UEPlayer inviter = UEGlobal.GetPlayer(p.roleid);
            // The league id is read from the inviter's player object when the client has one,
            // otherwise it is 0. It is captured now and used when the player answers.
            long leagueID = inviter != null ? inviter.GetLeagueID() : 0;
            UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
            info.Roleid = p.roleid;
            info.Name = name;
            info.Desc = string.Format(UEGlobal.GetString("LEAGUE_INVITE_MSG"), name);
            info.time = UETimeUtil.GetTime();
            info.InvType = UEMessageCenterMan.InviteType.LeagueInvite;
            // Level and profession stay unset when the inviter's player object is not found.
            if (inviter != null)
            {
                info.Level = inviter.Level;
                info.Profession = inviter.Profession;
            }
            // The callback answers with the captured league id and the inviter's role id, passing
            // accept as given.
            msgMan.AddMessage(info.Desc, UEMessageCenterMan.MessageType.Invite, delegate(bool accept, object obj)
            {
                UEGlobal.GetLeagueMan().RequestAgreeJoinLeague(leagueID, info.Roleid, accept);
            }, info);
        }
        return 0;
    }

    // 入帮邀请的回答: 自己的回答的结果, 或者邀请者得知被拒绝
    private static int On_Protocol_AgreeJoinLeague_Re(GNET.Protocol protocol)
    {
        AgreeJoinLeague_Re p = protocol as AgreeJoinLeague_Re;
        // A reply about another role is shown as a refusal by that role. Neither agree nor retcode
        // is read on this path.
        if (p.roleid != UEGlobal.GetHostPlayerID())
        {
            string name = UEGlobal.GetPlayerName(p.roleid, false);
            // With no name known, brief info is requested and 2 is returned instead of showing the
            // notice.
            if (string.IsNullOrEmpty(name))
            {
                UEGlobal.GetSession().RequestPlayerBriefInfo(p.roleid);
                return 2;
            }
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_INVITE_REFUSED"), name), DlgTipMan.MessageType.ERROR);
        }
        else if (CheckRetcode(p.retcode) && p.agree != 0)
        {
            // The host's own answer refreshes the league only with a zero retcode and a nonzero
            // agree. A refusal does nothing further.
            UEC2SDlv.GetLeague();
        }
        return 0;
    }

    // 成员变化通知: 重新获取本帮派数据
    private static int On_Protocol_LeagueMemberChange(GNET.Protocol protocol)
    {
        // The change itself is not read; any added or synced member triggers a full league
        // request.
        UEC2SDlv.GetLeague();
        return 0;
    }

    //帮派列表: 打开搜索界面并显示这一页
    private static int On_Protocol_LeagueListGet_Re(GNET.Protocol protocol)
    {
        LeagueListGet_Re p = protocol as LeagueListGet_Re;
        // Unlike the other handlers, this one opens the join dialog, so a list reply shows it even
        // when it was closed.
        DlgLeagueJoin dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueJoin>(false);
        if (dlg != null)
        {
            dlg.Init(p.leagues, p.page, p.page_total);
        }
        return 0;
    }

    //入帮申请结果
    private static int On_Protocol_JoinLeagueResult(GNET.Protocol protocol)
    {
        JoinLeagueResult p = protocol as JoinLeagueResult;
        // Any nonzero bAgree counts as accepted and refetches the league.
        if (p.bAgree != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_AGREED"), DlgTipMan.MessageType.SUCCES);
            UEC2SDlv.GetLeague();
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_REFUSED"), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    //帮派广播
    private static int On_Protocol_LeagueBroadcast(GNET.Protocol protocol)
    {
        LeagueBroadcast p = protocol as LeagueBroadcast;
        string msg = UELeagueUtils.FormatLeagueMessage(p.msginfo);
        // A null or empty formatted message is not posted to league chat.
        if (!string.IsNullOrEmpty(msg))
        {
            UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.LEAGUE, -1L, null);
        }
        return 0;
    }

    //弹劾信息
    private static int On_Protocol_LeagueImpeachApply_Re(GNET.Protocol protocol)
    {
        LeagueImpeachApply_Re p = protocol as LeagueImpeachApply_Re;
        if (!CheckRetcode(p.retcode))
        {
            return 0;
        }
        // The reply goes to both the member dialog and the league dialog if they exist, shown or
        // not.
        DlgLeagueMember dlgMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgMember != null)
        {
            dlgMember.OnAccuseDataRe(p);
        }
        DlgLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
        if (dlgLeague != null)
        {
            dlgLeague.OnAccuseDataRe(p);
        }
        return 0;
    }

    //各地图的占领联盟: 按地图id记下
    private static int On_Protocol_GetMapOwnerLeague_Re(GNET.Protocol protocol)
    {
        GetMapOwnerLeague_Re p = protocol as GetMapOwnerLeague_Re;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        // Nothing is stored when the game run or its table is missing.
        if (gameRun != null && gameRun.MapIDLeagugeOccupationID != null)
        {
            // The table is cleared first, so maps absent from the reply lose their owner. If one
            // map_id appears twice, the later entry stays: owners for maps 5, 7, 5 leave two keys,
            // holding the second map 5 entry.
            gameRun.MapIDLeagugeOccupationID.Clear();
            for (int i = 0; i < p.owners.Count; i++)
            {
                MapOwnerLeague owner = p.owners[i];
                gameRun.MapIDLeagugeOccupationID[owner.map_id] = owner;
            }
        }
        return 0;
    }

    //其他帮派的简要信息
    private static int On_Protocol_LeagueBriefInfoGet_Re(GNET.Protocol protocol)
    {
        LeagueBriefInfoGet_Re p = protocol as LeagueBriefInfoGet_Re;
        UELeagueMan leagueMan = UEGlobal.GetLeagueMan();
        // A nonzero retcode is dropped silently here, with no notice, unlike the host league
        // reply.
        if (p.retcode == 0 && leagueMan != null && p.league_info != null)
        {
            leagueMan.OnLeagueDataReceived(p.league_info);
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclLeague(GNET.ProtocolHandler handler)
    {
        // A null handler registers nothing.
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(LeagueGet_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueGet_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueAuditApply_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueCommission_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueDemise_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueExpel_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        // Invite replies have their own handler, which falls back to the operation handler on the
        // inviter's side.
        handler.RegisterHandler(LeagueInvite_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueInvite_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueModifyCasteName_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueModifyRights_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueRefuseAllApply_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueRename_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueResign_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueOperation_Re, PrtclState.GAME));
        handler.RegisterHandler(AgreeJoinLeague_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AgreeJoinLeague_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueAddMember.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueMemberChange, PrtclState.GAME));
        handler.RegisterHandler(LeagueSyncMember.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueMemberChange, PrtclState.GAME));
        handler.RegisterHandler(LeagueListGet_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueListGet_Re, PrtclState.GAME));
        handler.RegisterHandler(JoinLeagueResult.PROTOCOL_TYPE, new HandlerStub(On_Protocol_JoinLeagueResult, PrtclState.GAME));
        handler.RegisterHandler(LeagueBroadcast.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueBroadcast, PrtclState.GAME));
        handler.RegisterHandler(LeagueImpeachApply_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueImpeachApply_Re, PrtclState.GAME));
        handler.RegisterHandler(GetMapOwnerLeague_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetMapOwnerLeague_Re, PrtclState.GAME));
        handler.RegisterHandler(LeagueBriefInfoGet_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LeagueBriefInfoGet_Re, PrtclState.GAME));
    }
}
