using GNET;

/// <summary>
/// Handlers for the new-mail announcement (its unread count, and the mail list is fetched again)
/// and for the mail list.
/// </summary>
public class UEPrtclMail
{
    //新邮件通知
    private static int On_Protocol_AnnounceNewMail(GNET.Protocol protocol)
    {
        AnnounceNewMail p = protocol as AnnounceNewMail;
        UEMailMan mailMan = UEGlobal.GetMailMan();
        if (mailMan != null && p.unread_count > 0)
        {
            mailMan.SetNewMailNum(p.unread_count);
            mailMan.RequestMailList();
        }
        return 0;
    }

    // the mail list and the friends: the mail man and the friend man hold them and the open list shows the mails
    private static int On_Protocol_GetMailAndFriendData_Re(GNET.Protocol protocol)
    {
        GetMailAndFriendData_Re p = protocol as GetMailAndFriendData_Re;
        UEMailMan mailMan = UEGlobal.GetMailMan();
        if (mailMan != null)
        {
            mailMan.SetMailList(p.mails);
        }
        if (UEGlobal.GetFriendMan() != null)
        {
            UEGlobal.GetFriendMan().SetFriends(p.friends);
        }
        DlgChatMail dlg = UEGlobal.GetUIMan().GetDialog<DlgChatMail>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.Refresh();
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclMail(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(AnnounceNewMail.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AnnounceNewMail, PrtclState.GAME));
        handler.RegisterHandler(GetMailAndFriendData_Re.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetMailAndFriendData_Re, PrtclState.GAME));
    }
}
