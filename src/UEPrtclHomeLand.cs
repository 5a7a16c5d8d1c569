/*
 * Routes home-related replies to the dialog or to the home manager that shows them, and keeps no
 * state of its own. Replies for access, announcement queries and maintenance pass CheckRetcode
 * first, so a nonzero code shows an error notice and no dialog sees the reply. The other replies
 * are handed on whatever their retcode. Each dialog is fetched with GetDialog and only checked for
 * null, so a hidden but existing dialog still receives the data. RegisterPrtclHomeLand maps each
 * protocol type to its handler for the GAME state.
 */
using GNET;

/// <summary>
/// Handlers for home (housing) protocols; each reply is handed to the home dialog or manager that
/// shows it.
/// </summary>
public class UEPrtclHomeLand
{
    /// <summary>
    /// Zero returns true. Any other code is shown as an error notice through its NET_ERROR message,
    /// and false is returned.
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

    //访问权限
    private static int On_Protocol_HomeAccessUpdate_Re(GNET.Protocol protocol)
    {
        HomeAccessUpdate_Re p = protocol as HomeAccessUpdate_Re;
        // On failure the error notice is the only effect, and the dialog keeps its old visit
        // setting.
        if (!CheckRetcode(p.retcode))
        {
            return 0;
        }
        DlgHomeInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeInfo>();
        if (dlg != null)
        {
            dlg.OnVisitSettingMsgReceive(p);
        }
        return 0;
    }

    //留言板
    private static int On_Protocol_HomeAnnouncementQuery_Re(GNET.Protocol protocol)
    {
        HomeAnnouncementQuery_Re p = protocol as HomeAnnouncementQuery_Re;
        if (!CheckRetcode(p.retcode))
        {
            return 0;
        }
        // The same reply goes to both DlgHomeInfo and DlgHomeNew, each only when it exists.
        DlgHomeInfo dlgInfo = UEGlobal.GetUIMan().GetDialog<DlgHomeInfo>();
        if (dlgInfo != null)
        {
            dlgInfo.OnQueryMsgReceive(p);
        }
        DlgHomeNew dlgNew = UEGlobal.GetUIMan().GetDialog<DlgHomeNew>();
        if (dlgNew != null)
        {
            dlgNew.OnQueryMsgReceive(p);
        }
        return 0;
    }

    /// <summary>
    /// No CheckRetcode here, so this handler shows no error notice of its own.
    /// </summary>
    private static int On_Protocol_HomeAnnouncementUpdate_Re(GNET.Protocol protocol)
    {
        // the dialog reads the retcode itself: nonzero, the announcement was stored
        HomeAnnouncementUpdate_Re p = protocol as HomeAnnouncementUpdate_Re;
        DlgHomeInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeInfo>();
        if (dlg != null)
        {
            dlg.OnUpdateMsgReceive(p);
        }
        return 0;
    }

    //访客留言
    private static int On_Protocol_HomeGetVisitorMessage_Re(GNET.Protocol protocol)
    {
        HomeGetVisitorMessage_Re p = protocol as HomeGetVisitorMessage_Re;
        // The reply goes to the board dialog with no retcode check in this handler.
        DlgHomeBoard dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeBoard>();
        if (dlg != null)
        {
            dlg.Refresh(p);
        }
        return 0;
    }

    //维护信息
    private static int On_Protocol_HomeMaintainQuery_Re(GNET.Protocol protocol)
    {
        HomeMaintainQuery_Re p = protocol as HomeMaintainQuery_Re;
        if (!CheckRetcode(p.retcode))
        {
            return 0;
        }
        DlgHomeInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeInfo>();
        if (dlg != null)
        {
            dlg.OnMainTainInfoUpdate(p);
        }
        return 0;
    }

    //开放的家园世界
    private static int On_Protocol_HomeOpenWorldListGet_Re(GNET.Protocol protocol)
    {
        HomeOpenWorldListGet_Re p = protocol as HomeOpenWorldListGet_Re;
        // The reply is handed to the home manager rather than to a dialog, so it is passed on even
        // when no home dialog exists.
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if (homeMan != null)
        {
            homeMan.RefreshHomeOpenWorld(p);
        }
        return 0;
    }

    //家园世界开放倒计时
    private static int On_Protocol_HomeWorldOpenCountDown_Re(GNET.Protocol protocol)
    {
        HomeWorldOpenCountDown_Re p = protocol as HomeWorldOpenCountDown_Re;
        // The countdown goes only to the auction filter dialog, which is fetched here, not opened.
        DlgHomeAuctionFilter dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeAuctionFilter>();
        if (dlg != null)
        {
            dlg.ReFreshWorldOpenCountDown(p);
        }
        return 0;
    }

    //普通房屋列表
    private static int On_Protocol_NormalHouseListGet_Re(GNET.Protocol protocol)
    {
        NormalHouseListGet_Re p = protocol as NormalHouseListGet_Re;
        DlgHomeVisitmain dlg = UEGlobal.GetUIMan().GetDialog<DlgHomeVisitmain>();
        if (dlg != null)
        {
            dlg.UpdateData(p);
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclHomeLand(GNET.ProtocolHandler handler)
    {
        // A null handler registers nothing.
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(HomeAccessUpdate_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeAccessUpdate_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeAnnouncementQuery_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeAnnouncementQuery_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeAnnouncementUpdate_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeAnnouncementUpdate_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeGetVisitorMessage_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeGetVisitorMessage_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeMaintainQuery_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeMaintainQuery_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeOpenWorldListGet_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeOpenWorldListGet_Re, PrtclState.GAME));
        handler.RegisterHandler(HomeWorldOpenCountDown_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_HomeWorldOpenCountDown_Re, PrtclState.GAME));
        handler.RegisterHandler(NormalHouseListGet_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_NormalHouseListGet_Re, PrtclState.GAME));
    }
}
