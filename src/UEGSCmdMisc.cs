/// <summary>
/// Handlers for miscellaneous commands: the two-player bind (carry) invite and its start and
/// stop, and the transport result.
/// </summary>
public class UEGSCmdMisc
{
    //被邀请绑定
    public static int On_GSCmd_PLAYER_BIND_INVITE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindInvite cmd = gsCmd as UEGSS2CPlayerBindInvite;
        string name = UEGlobal.GetPlayerName(cmd.inviter, false);
        // Like the ride invite, an inviter with no known name is asked for and the command waits.
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.inviter);
            return 2;
        }
        string tip = string.Format(UEGlobal.GetString("PLAYER_BIND_INVITE"), name);
        // The inviter's ID is passed as the first info argument, and BindInviteCallback reads it
        // back to address its reply.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, tip, string.Empty, BindInviteCallback, cmd.inviter);
        return 0;
    }

    // agree is 0, refuse 1, as for the ride invite
    public static void BindInviteCallback(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
    {
        // A reply is sent only when info1 holds a boxed long; any other value sends nothing. Only
        // the OK button counts as agreement, so cancel or any other button is sent as a refusal.
        if (info1 is long)
        {
            UEC2SCmd.CmdBindPlayerInviteReply((long)info1, whichBtn == DlgMsgBox.MB_BUTTON.OK ? 0 : 1);
        }
    }

    //绑定邀请回复
    public static int On_GSCmd_PLAYER_BIND_INVITE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindInviteRe cmd = gsCmd as UEGSS2CPlayerBindInviteRe;
        string name = UEGlobal.GetPlayerName(cmd.invitee, false);
        // Only a param of 0 is reported as agreement, with a success tip. Every other value is
        // shown as a refusal with an error tip.
        if (cmd.param == 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("PLAYER_BIND_AGREE"), name), DlgTipMan.MessageType.SUCCES);
        }
        else
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("PLAYER_BIND_REFUSE"), name), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    //开始绑定
    public static int On_GSCmd_PLAYER_BIND_START(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindStart cmd = gsCmd as UEGSS2CPlayerBindStart;
        // The bind starts on the mover's own object, with both IDs passed to it. If the mover is
        // not known locally, nothing happens.
        UEPlayer mover = UEGlobal.GetPlayer(cmd.mover);
        if (mover != null)
        {
            mover.StartHug(cmd.mover, cmd.follower);
        }
        return 0;
    }

    //结束绑定
    public static int On_GSCmd_PLAYER_BIND_STOP(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBindStop cmd = gsCmd as UEGSS2CPlayerBindStop;
        // Only the player named by who is told to stop. An unknown player is ignored.
        UEPlayer player = UEGlobal.GetPlayer(cmd.who);
        if (player != null)
        {
            player.StopHug();
        }
        return 0;
    }

    //传送结果
    public static int On_GSCmd_TRANSPORT_RE(UEGSCmd gsCmd)
    {
        UEGSS2CTransport_RE cmd = gsCmd as UEGSS2CTransport_RE;
        // Only a nonzero ret produces a message; a successful transport shows nothing here.
        if (cmd.ret != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TRANSPORT_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdMisc(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // Opcodes 232 to 235 cover the bind invite, its reply, start and stop; 159 is the
        // transport result.
        handler.RegisterCmdHandler(232, On_GSCmd_PLAYER_BIND_INVITE);
        handler.RegisterCmdHandler(233, On_GSCmd_PLAYER_BIND_INVITE_RE);
        handler.RegisterCmdHandler(234, On_GSCmd_PLAYER_BIND_START);
        handler.RegisterCmdHandler(235, On_GSCmd_PLAYER_BIND_STOP);
        handler.RegisterCmdHandler(159, On_GSCmd_TRANSPORT_RE);
    }
}
