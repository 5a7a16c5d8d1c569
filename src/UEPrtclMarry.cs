/*
 * Turns engagement and marriage requests into a yes/no message box that names the requestor. It
 * also stores incoming couple data on the host's marriage record and refreshes two marriage
 * dialogs when they are open. AskTarget gives the received protocol object to the box as its first
 * info argument. OnAnswer later casts it back, writes retcode 0 for OK or 1 otherwise, and sends
 * that same object to the server. All three handlers are registered for the GAME state only.
 */
using GNET;
using GNET.Rpcdata;

/// <summary>
/// Handlers for marriage protocols: the server asks the target of an engagement or a marriage to
/// accept, and the answer goes back in the same protocol's result (retcode 0 accepts); the couple
/// record comes to the host's marriage.
/// </summary>
public class UEPrtclMarry
{
    //订婚请求
    private static int On_Protocol_GetEngagedNotify(GNET.Protocol protocol)
    {
        GetEngagedNotify p = protocol as GetEngagedNotify;
        return AskTarget(p, p.argument.requestor, "MARRY_ENGAGED_ASK");
    }

    //结婚请求
    private static int On_Protocol_GetMarriedNotify(GNET.Protocol protocol)
    {
        GetMarriedNotify p = protocol as GetMarriedNotify;
        return AskTarget(p, p.argument.requestor, "MARRY_MARRIED_ASK");
    }

    //情侣信息
    private static int On_Protocol_CoupleInfoNotify(GNET.Protocol protocol)
    {
        CoupleInfoNotify p = protocol as CoupleInfoNotify;
        // With no host marriage record the couple data is dropped and no dialog is refreshed.
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (hostMarry == null)
        {
            return 0;
        }
        hostMarry.SetCoupleInfo(p.couple);
        // Only dialogs that are currently shown are refreshed; a hidden one is left untouched.
        DlgHostMarryInfo info = UEGlobal.GetUIMan().GetDialog<DlgHostMarryInfo>();
        if (info != null && info.IsShow())
        {
            info.RefreshUI();
        }
        DlgMarriageInfoEngagedSendInvite invite = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedSendInvite>();
        if (invite != null && invite.IsShow())
        {
            invite.RefreshFirstState();
        }
        return 0;
    }

    /// <summary>
    /// When the requestor's name is not known locally, AskTarget requests the player's brief info
    /// and returns 2 without asking anything; otherwise the text of textKey is formatted with the
    /// name as {0}.
    /// </summary>
    private static int AskTarget(GNET.Protocol p, long requestor, string textKey)
    {
        string name = UEGlobal.GetPlayerName(requestor, false);
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(requestor);
            return 2;
        }
        // p travels as info1 so that OnAnswer replies on the very protocol object that asked.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString(textKey), name), string.Empty, OnAnswer, p);
        return 0;
    }

    private static void OnAnswer(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
    {
        // Any button other than OK gives retcode 1, a refusal.
        int retcode = whichBtn == DlgMsgBox.MB_BUTTON.OK ? 0 : 1;
        // Both casts are tried because one callback serves both protocols; an info1 of any other
        // type gets no reply.
        GetEngagedNotify engaged = info1 as GetEngagedNotify;
        GetMarriedNotify married = info1 as GetMarriedNotify;
        UESession session = UEGlobal.GetSession();
        // Without a session the answer is not sent at all.
        if (session == null)
        {
            return;
        }
        if (engaged != null)
        {
            engaged.result.retcode = retcode;
            session.SendNetData(engaged);
        }
        else if (married != null)
        {
            married.result.retcode = retcode;
            session.SendNetData(married);
        }
    }

    // 注册
    public static void RegisterPrtclMarry(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterHandler(GetEngagedNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetEngagedNotify, PrtclState.GAME));
        handler.RegisterHandler(GetMarriedNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_GetMarriedNotify, PrtclState.GAME));
        handler.RegisterHandler(CoupleInfoNotify.PROTOCOL_TYPE, new HandlerStub(On_Protocol_CoupleInfoNotify, PrtclState.GAME));
    }
}
