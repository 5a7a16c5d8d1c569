/*
 * Turns the server's friend and black-list replies into changes on the friend manager, notices to
 * the player, and redraws of the chat friend and black-list dialogs. Each handler is static and is
 * reached only through RegisterPrtclFriend, which maps protocol types to handlers for the GAME
 * state. Replies with a retcode go through CheckRetcode first, so a nonzero code shows the error
 * notice and leaves the manager untouched. Black-list changes update the manager before
 * RefreshBlackList runs, so an open dialog reads the new list. Player base info is cached for
 * every entry and copied onto players already present.
 */
using GNET;
using GNET.Rpcdata;

/// <summary>
/// Handlers for friend protocols: the results of adding a friend or a black-list entry, the black
/// list and its removals, being added by someone, account friend invites and other players'
/// names.
/// </summary>
public class UEPrtclFriend
{
    /// <summary>
    /// Zero is success and returns true. Any other value is cast to NET_ERROR, its message is shown
    /// as an error notice, and false is returned so callers skip their success path.
    /// </summary>
    private static bool CheckRetcode(int retcode)
    {
        if (retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)retcode), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    //加好友结果
    private static int On_Protocol_AddFriend_Re(GNET.Protocol protocol)
    {
        AddFriend_Re p = protocol as AddFriend_Re;
        // Needs both a zero retcode and a friendinfo. A success reply without friendinfo adds
        // nothing and shows no notice.
        if (CheckRetcode(p.retcode) && p.friendinfo != null)
        {
            // The name is read only for the notice; the manager receives the whole friendinfo.
            string name = UEDataUtil.UnmarshalString(p.friendinfo.name);
            UEGlobal.GetFriendMan().AddFriend(p.friendinfo);
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FRIEND_ADD_SUCCESS"), name), DlgTipMan.MessageType.SUCCES);
        }
        return 0;
    }

    //被他人加为好友
    private static int On_Protocol_AddFriendResponse(GNET.Protocol protocol)
    {
        AddFriendResponse p = protocol as AddFriendResponse;
        string name = UEGlobal.GetPlayerName(p.src_roleid, false);
        // With no name yet, the notice is not shown. Brief info for the sender is requested
        // instead, and the handler returns 2 rather than 0.
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(p.src_roleid);
            return 2;
        }
        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("FRIEND_ADDED_BY"), name), DlgTipMan.MessageType.SPECIAL);
        return 0;
    }

    //加黑名单结果
    private static int On_Protocol_AddToBlackList_Re(GNET.Protocol protocol)
    {
        AddToBlackList_Re p = protocol as AddToBlackList_Re;
        // Same rule as adding a friend: the retcode must be zero and blackinfo non-null, otherwise
        // nothing changes.
        if (CheckRetcode(p.retcode) && p.blackinfo != null)
        {
            string name = UEDataUtil.UnmarshalString(p.blackinfo.name);
            UEGlobal.GetFriendMan().AddBlack(p.blackinfo);
            // Refreshes after AddBlack, so an open black-list dialog already contains the new
            // entry.
            RefreshBlackList();
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BLACKLIST_ADD_SUCCESS"), name), DlgTipMan.MessageType.SUCCES);
        }
        return 0;
    }

    // the black list the server keeps
    private static int On_Protocol_GetBlackList_Re(GNET.Protocol protocol)
    {
        GetBlackList_Re p = protocol as GetBlackList_Re;
        // No retcode is read here. The whole list from the reply replaces the manager's black
        // list, and then an open dialog is redrawn.
        UEGlobal.GetFriendMan().SetBlackList(p.blacklist);
        RefreshBlackList();
        return 0;
    }

    // the temporary friends the server keeps: an open friend window lists them
    private static int On_Protocol_GetTempFriends_Re(GNET.Protocol protocol)
    {
        GetTempFriends_Re p = protocol as GetTempFriends_Re;
        if (CheckRetcode(p.retcode))
        {
            UEGlobal.GetFriendMan().SetTempFriends(p.value);
            // Only a shown dialog is refreshed; a hidden one is left as it is.
            DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.RefreshFriends();
            }
        }
        return 0;
    }

    // a role taken off the black list: its row goes
    private static int On_Protocol_DelFromBlackList_Re(GNET.Protocol protocol)
    {
        DelFromBlackList_Re p = protocol as DelFromBlackList_Re;
        if (CheckRetcode(p.retcode))
        {
            // The entry is removed by dst_roleid only after a zero retcode. On failure the manager
            // and the dialog keep the row.
            UEGlobal.GetFriendMan().RemoveBlack(p.dst_roleid);
            RefreshBlackList();
        }
        return 0;
    }

    // an open black list shows the list as it is now
    private static void RefreshBlackList()
    {
        DlgChatBlack dlg = UEGlobal.GetUIMan().GetDialog<DlgChatBlack>();
        // A missing dialog and a hidden one both skip the update, so only a visible list is
        // redrawn.
        if (dlg != null && dlg.IsShow())
        {
            dlg.UpdateView();
        }
    }

    //邀请账号好友结果
    private static int On_Protocol_InviteAccountFriend_Re(GNET.Protocol protocol)
    {
        InviteAccountFriend_Re p = protocol as InviteAccountFriend_Re;
        if (CheckRetcode(p.retcode))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ACCOUNT_FRIEND_INVITE_SENT"), DlgTipMan.MessageType.SUCCES);
        }
        return 0;
    }

    // other players' base info, of those seen or asked by id (GetPlayerBriefInfo_Re): their names (on their heads, in the target, menus and chat) and what the cache keeps
    private static int On_Protocol_GetPlayerBaseInfo_Re(GNET.Protocol protocol)
    {
        GetPlayerBaseInfo_Re p = protocol as GetPlayerBaseInfo_Re;
        // Every entry is cached, whether or not that player is present. An empty list changes
        // nothing.
        for (int i = 0; i < p.playerlist.Count; i++)
        {
            ElsePlayerBaseInfo info = p.playerlist[i];
            UEGlobal.GetPlayerInfoCache().CachePlayerInfo(info);
            UEElsePlayer player = UEGlobal.GetElsePlayer(info.id);
            // Only players present as UEElsePlayer objects get the fields. BaseInfoReady is set
            // last, after the name and rename time are in place.
            if (player != null)
            {
                player.Name = UEDataUtil.UnmarshalString(info.name);
                player.RenameTime = info.rename_time;
                player.BaseInfoReady = true;
            }
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclFriend(GNET.ProtocolHandler handler)
    {
        // A null handler registers nothing and returns without error.
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(GetPlayerBaseInfo_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetPlayerBaseInfo_Re, PrtclState.GAME));
        handler.RegisterHandler(AddFriend_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AddFriend_Re, PrtclState.GAME));
        handler.RegisterHandler(AddFriendResponse.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AddFriendResponse, PrtclState.GAME));
        // Brief-info replies share the base-info handler, so both kinds fill the cache and update
        // present players the same way.
        handler.RegisterHandler(GetPlayerBriefInfo_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetPlayerBaseInfo_Re, PrtclState.GAME));
        handler.RegisterHandler(AddToBlackList_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AddToBlackList_Re, PrtclState.GAME));
        handler.RegisterHandler(GetBlackList_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetBlackList_Re, PrtclState.GAME));
        handler.RegisterHandler(GetTempFriends_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetTempFriends_Re, PrtclState.GAME));
        handler.RegisterHandler(DelFromBlackList_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_DelFromBlackList_Re, PrtclState.GAME));
        handler.RegisterHandler(InviteAccountFriend_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_InviteAccountFriend_Re, PrtclState.GAME));
    }
}
