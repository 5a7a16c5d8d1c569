using GNET;

/// <summary>
/// Handler for the new-mail announcement: the mail list is fetched again.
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
            mailMan.RequestMailList();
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

        handler.RegisterHandler(AnnounceNewMail.PROTOCOL_TYPE, new HandlerStub(On_Protocol_AnnounceNewMail, (int)PrtclState.GAME));
    }
}
