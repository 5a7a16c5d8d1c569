/*
 * Reacts to assorted server messages by showing notices, updating global managers and refreshing
 * dialogs that are open. Each handler casts the protocol, reads its fields and passes them to
 * UEGlobal services. A nonzero retcode is turned into an error notice through GetNetErrorMsg. The
 * welfare handler copies each award record into a ServerDataInfo, rebuilds the bought VIP gifts
 * from a bit mask, hands the whole array over and then pops the welfare package dialog. ErrorInfo,
 * GMShutDownServer and AnnounceForbidInfo are registered for both the LOGIN and GAME states, the
 * rest for GAME only.
 */
using System.Collections.Generic;
using GNET;

/// <summary>
/// Handlers for miscellaneous protocols: server errors, the GM shutdown countdown, account bans,
/// the altar-help result and the delivery server's welfare state.
/// </summary>
public class UEPrtclMisc
{
    //服务器错误
    private static int On_Protocol_ErrorInfo(GNET.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.OnPrtcErrorInfo(protocol);
        }
        return 0;
    }

    //停服倒计时
    private static int On_Protocol_GMShutDownServer(GNET.Protocol protocol)
    {
        GMShutDownServer p = protocol as GMShutDownServer;
        // left_time fills {0} of the localized text, and the same text goes both to a special
        // notice and to the system chat channel.
        string msg = string.Format(UEGlobal.GetString("GM_SHUTDOWN_SERVER"), p.left_time);
        UEGlobal.ShowNotify(msg, DlgTipMan.MessageType.SPECIAL);
        UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.SYSTEM, -1L, null);
        return 0;
    }

    //封禁通知: 需要断线时回到登录界面
    private static int On_Protocol_AnnounceForbidInfo(GNET.Protocol protocol)
    {
        AnnounceForbidInfo p = protocol as AnnounceForbidInfo;
        string msg = UEGlobal.GetString("ACCOUNT_FORBID");
        UESession session = UEGlobal.GetSession();
        // Only a nonzero disconnect together with a live session shows the blocking OK box and
        // returns to login; in every other case, including a missing session, the ban is only
        // shown as an error notice.
        if (p.disconnect != 0 && session != null)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, msg, string.Empty);
            session.DoBackToLogin();
        }
        else
        {
            UEGlobal.ShowNotify(msg, DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    //协助祭坛结果
    private static int On_Protocol_HelpSacrifice_Re(GNET.Protocol protocol)
    {
        HelpSacrifice_Re p = protocol as HelpSacrifice_Re;
        if (p.retcode != 0)
        {
            // retcode is cast straight to NET_ERROR to pick the message.
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_HELP_SUCCESS"), DlgTipMan.MessageType.SUCCES);
        }
        return 0;
    }

    //线路列表
    private static int On_Protocol_GetLineList_Re(GNET.Protocol protocol)
    {
        GetLineList_Re p = protocol as GetLineList_Re;
        DlgMap dlg = UEGlobal.GetUIMan().GetDialog<DlgMap>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshLine(p.lines);
        }
        return 0;
    }

    //仇人列表
    private static int On_Protocol_GetEnemyInfo_Re(GNET.Protocol protocol)
    {
        GetEnemyInfo_Re p = protocol as GetEnemyInfo_Re;
        DlgMap dlg = UEGlobal.GetUIMan().GetDialog<DlgMap>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshEnemy(p.enemies);
        }
        // The friend manager gets the enemy list even when the map dialog is closed; the foe chat
        // view is redrawn only if shown.
        UEGlobal.GetFriendMan().SetEnemies(p.enemies);
        DlgChatFoe foe = UEGlobal.GetUIMan().GetDialog<DlgChatFoe>();
        if (foe != null && foe.IsShow())
        {
            foe.UpdateView();
        }
        return 0;
    }

    //切线结果
    private static int On_Protocol_PlayerChangeLine_Re(GNET.Protocol protocol)
    {
        PlayerChangeLine_Re p = protocol as PlayerChangeLine_Re;
        if (p.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode), DlgTipMan.MessageType.ERROR);
            // On failure the current line id and the host are left as they were.
            return 0;
        }
        // The line id is stored first, so the host's callback runs when the server list already
        // holds the new line.
        UEGlobal.GetServerListMan().CurLineID = p.line_id;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.OnPlayerChangeLine_Re();
        }
        return 0;
    }

    //游戏设置: with none stored yet the settings held now are the role's to save
    private static int On_Protocol_LoadGameConfig_Re(GNET.Protocol protocol)
    {
        LoadGameConfig_Re p = protocol as LoadGameConfig_Re;
        UEConfig config = UEGlobal.GetConfig();
        if (p.config.size() > 0)
        {
            // A non-empty blob is read through a little-endian stream straight into the current
            // config.
            config.UnMarshalGameConfig(new GNET.Common.OctetsStreamLE(p.config));
        }
        else
        {
            config.SetDefaultState(false);
        }
        return 0;
    }

    // the delivery server's welfare activities (level, fight value, VIP, one charge): their state, then the login pack
    private static int On_Protocol_GetChargeAwardInfo_Re(GNET.Protocol protocol)
    {
        GetChargeAwardInfo_Re p = protocol as GetChargeAwardInfo_Re;
        // Without a welfare manager no record is converted and the package dialog is not popped.
        if (UEGlobal.GetWelfareMan() == null)
        {
            return 0;
        }
        // One ServerDataInfo per received record, in the same order.
        UEWelfareActivity.ServerDataInfo[] infos = new UEWelfareActivity.ServerDataInfo[p.infos.Count];
        for (int i = 0; i < infos.Length; i++)
        {
            GNET.Rpcdata.ChargeAwardInfo award = p.infos[i];
            infos[i] = new UEWelfareActivity.ServerDataInfo();
            infos[i].tid = (uint)award.tid;
            // these activities are not bought: the record carries no qualification
            infos[i].award_qualification = 1;
            infos[i].award_value = award.award_value;
            infos[i].award_idx = award.award_idx;
            infos[i].award_mask = award.award_mask;
            infos[i].last_award_time = award.last_award_time;
            // a VIP gift list's mask holds the gifts bought, each one of its award_number_list used: the count left
            // (BatchAward.GetNumber) and the Buy button follow the purchase
            UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetActivityByID(award.tid);
            if (activity != null && activity.GetCondition() == UEWelfare.WelfareCondition.COND_VIP)
            {
                List<UEWelfareActivity.ServerDataInfo.IndexInfo> bought = new List<UEWelfareActivity.ServerDataInfo.IndexInfo>();
                for (int idx = 0; idx < activity.GetAwardCount(); idx++)
                {
                    // Bit idx of award_mask marks gift idx as bought; e.g. mask 5 (binary 101)
                    // with three awards gives index entries for idx 0 and 2, each with number 1.
                    // Only the first GetAwardCount bits are read.
                    if ((award.award_mask & (1 << idx)) != 0)
                    {
                        UEWelfareActivity.ServerDataInfo.IndexInfo used = new UEWelfareActivity.ServerDataInfo.IndexInfo();
                        used.idx = idx;
                        used.number = 1;
                        bought.Add(used);
                    }
                }
                // Activities that are not VIP leave idxInfos unset here.
                infos[i].idxInfos = bought.ToArray();
            }
        }
        // The array goes over in one call after every record is converted, and only then does the
        // package dialog pop.
        UEGlobal.GetWelfareMan().OnReceiveServerData(true, infos, false);
        UEWelfareUtil.PopDlgWelfarePackage();
        return 0;
    }

    // 注册
    public static void RegisterPrtclMisc(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // The first three entries also use LOGIN, so errors, shutdown notices and bans reach the
        // player before entering the game.
        handler.RegisterHandler(ErrorInfo.PROTOCOL_TYPE, new HandlerStub(On_Protocol_ErrorInfo, PrtclState.LOGIN | PrtclState.GAME));
        handler.RegisterHandler(GMShutDownServer.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GMShutDownServer, PrtclState.LOGIN | PrtclState.GAME));
        handler.RegisterHandler(AnnounceForbidInfo.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AnnounceForbidInfo, PrtclState.LOGIN | PrtclState.GAME));
        handler.RegisterHandler(HelpSacrifice_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HelpSacrifice_Re, PrtclState.GAME));
        handler.RegisterHandler(GetLineList_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetLineList_Re, PrtclState.GAME));
        handler.RegisterHandler(GetEnemyInfo_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetEnemyInfo_Re, PrtclState.GAME));
        handler.RegisterHandler(PlayerChangeLine_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_PlayerChangeLine_Re, PrtclState.GAME));
        handler.RegisterHandler(LoadGameConfig_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_LoadGameConfig_Re, PrtclState.GAME));
        handler.RegisterHandler(GetChargeAwardInfo_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetChargeAwardInfo_Re, PrtclState.GAME));
    }
}
