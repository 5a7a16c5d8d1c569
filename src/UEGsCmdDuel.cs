/*
 * Reacts to duel commands from the game server, registered by RegistGSCmdDuel. Requests become
 * message-center invitations whose answer goes back through UEC2SCmd.CmdDuelReply. Prepare and
 * start set the host player's DuelInfo state, target and countdown, while cancel, result and
 * broadcast reset duel state, pop speech over players and show dialogs or notices. When a handler
 * needs a name GetPlayerName can't supply, it calls RequestPlayerBriefInfo for that id and returns
 * 2 instead of 0, doing nothing more.
 */
using UnityEngine;
using System.Text;
using BelraVex;

public class UEGSCmdDuel
{
    public static int On_GSCmd_DUEL_RECV_REQUEST(UEGSCmd gsCmd)
    {
        // The invite carries the requester's id, name, formatted text and time; level and
        // profession are filled in only when GetPlayer finds that player.
        UEGSS2CDuelRecvRequest cmd = gsCmd as UEGSS2CDuelRecvRequest;

        string strSrcPlayerName = UEGlobal.GetPlayerName(cmd.player_id);
        if(string.IsNullOrEmpty(strSrcPlayerName) == true)
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.player_id);
            return 2;
        }
        else
        {
            UEMessageCenterMan msgMan = UEGlobal.GetMessageCenter();
            if (msgMan != null)
            {
                string msg = string.Format(UEGlobal.GetString("DUEL_REQUEST_MSG"), strSrcPlayerName);
                UEMessageCenterMan.InviteInfo info = new UEMessageCenterMan.InviteInfo();
                info.Roleid = cmd.player_id;
                info.Name = strSrcPlayerName;
                info.Desc = msg;
                info.time = UETimeUtil.GetTime();
                info.InvType = UEMessageCenterMan.InviteType.DuelInvite;
                UEPlayer player = UEGlobal.GetPlayer(cmd.player_id, 0);
                if (player != null)
                {
                    info.Level = player.Level;
                    info.Profession = player.Profession;
                }
                msgMan.AddMessage(msg, UEMessageCenterMan.MessageType.Invite, new UEMessageCenterMan.MessageDelegate(DuelInviteCallback), info);
                
            }
        }

        return 0;
    }

    /// <summary>
    /// Message-center answer: b is the accept choice, sent with the inviter's role id; objects that
    /// aren't InviteInfo are ignored.
    /// </summary>
    public static void DuelInviteCallback(bool b, object obj)
    {
        UEMessageCenterMan.InviteInfo inv = obj as UEMessageCenterMan.InviteInfo;
        if (inv != null)
        {
            UEC2SCmd.CmdDuelReply(inv.Roleid, b);
        }
    }

    public static int On_GSCmd_DUEL_REJECT_REQUEST(UEGSCmd gsCmd)
    {
        UEGSS2CDuelRejectRequest cmd = gsCmd as UEGSS2CDuelRejectRequest;

        string strSrcPlayerName = UEGlobal.GetPlayerName(cmd.player_id);
        if (string.IsNullOrEmpty(strSrcPlayerName) == true)
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.player_id);
            return 2;
        }
        else
        {
            // The notice names the player in cmd.player_id and uses the error style.
            string strNotifyMsg = string.Format(UEGlobal.GetString("DUEL_REQUEST_REJECTED"), strSrcPlayerName);
            UEGlobal.ShowNotify(strNotifyMsg, DlgTipMan.MessageType.ERROR);
        }

        return 0;
    }

    public static int On_GSCmd_DUEL_PREPARE(UEGSCmd gsCmd)
    {
        UEGSS2CDuelPrepare cmd = gsCmd as UEGSS2CDuelPrepare;

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return 0;
        }

        // Moves the host player to STATE_PREPARE. delay arrives in seconds and is stored as
        // milliseconds, so 3 becomes 3000, before the prepare dialog opens.
        hostPlayer.DuelInfo.DuelState = UEPlayer.DUEL_INFO.DUEL_STATE.STATE_PREPARE;
        hostPlayer.DuelInfo.DuelTarget = cmd.player_id;
        hostPlayer.DuelInfo.DuelTimeCnt = cmd.delay * 1000;

        UEGlobal.GetUIMan().OpenDialog<DlgDuelPrepare>(false);
        return 0;
    }

    public static int On_GSCmd_DUEL_CANCEL(UEGSCmd gsCmd)
    {
        UEGSS2CDuelCancel cmd = gsCmd as UEGSS2CDuelCancel;

        UEPlayer srcPlayer = UEGlobal.GetPlayer(cmd.player_id, 0);
        if (srcPlayer == null)
        {
            return 0;
        }

        // Resets the DuelInfo of the player named in the command, not the host's; when that player
        // isn't found, no notice is shown either.
        srcPlayer.DuelInfo.Reset();
        UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_CANNCELED"), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    public static int On_GSCmd_DUEL_START(UEGSCmd gsCmd)
    {
        UEGSS2CDuelStart cmd = gsCmd as UEGSS2CDuelStart;

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return 0;
        }

        hostPlayer.DuelInfo.DuelState = UEPlayer.DUEL_INFO.DUEL_STATE.STATE_IN_DUEL;
        hostPlayer.DuelInfo.DuelTarget = cmd.player_id;
        // The duel time limit comes from SPECIAL_ID_CONFIG in seconds, times 1000; without that
        // config, DuelTimeCnt keeps whatever it held, such as the prepare countdown.
        SPECIAL_ID_CONFIG specialId = UEDataUtil.GetSpecialIDConfig();
        if (specialId != null)
        {
            hostPlayer.DuelInfo.DuelTimeCnt = specialId.player_duel_max_time * 1000;
        }

        return 0;
    }

    public static int On_GSCmd_ELSE_DUEL_START(UEGSCmd gsCmd)
    {
        UEGSS2CElseDuelStart cmd = gsCmd as UEGSS2CElseDuelStart;

        UEPlayer srcPlayer = UEGlobal.GetPlayer(cmd.player_id, 0);
        if (srcPlayer == null)
        {
            return 0;
        }

        // Only marks another player as dueling; target and timer are left alone.
        srcPlayer.DuelInfo.DuelState = UEPlayer.DUEL_INFO.DUEL_STATE.STATE_IN_DUEL;

        return 0;
    }

    public static int On_GSCmd_DUEL_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CDuelResult cmd = gsCmd as UEGSS2CDuelResult;

        // result 1 means player_id_1 won: it gets DUEL_WIN naming player_id_2, player_id_2 gets
        // DUEL_LOSE, and the host sees WIN or LOSE by side. Any other value is a draw for both.
        UEPlayer srcPlayer = UEGlobal.GetPlayer(cmd.player_id_1, 0);
        if(srcPlayer != null)
        {
            srcPlayer.DuelInfo.Reset();
            if(cmd.result == 1)
            {
                string strDestPlayerName = UEGlobal.GetPlayerName(cmd.player_id_2);
                // When player_id_2's name is unknown, the return here comes after player_id_1's
                // DuelInfo was already reset, so player_id_2's reset and the result dialog don't
                // happen in this call.
                if (string.IsNullOrEmpty(strDestPlayerName) == true)
                {
                    UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.player_id_2);
                    return 2;
                }
                else
                {
                    srcPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_WIN, strDestPlayerName);
                }
            }
            else
            {
                srcPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_DRAW, string.Empty);
            }
        }

        UEPlayer destPlayer = UEGlobal.GetPlayer(cmd.player_id_2, 0);
        if (destPlayer != null)
        {
            destPlayer.DuelInfo.Reset();
            if (cmd.result == 1)
            {
                destPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_LOSE, string.Empty);
            }
            else
            {
                destPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_DRAW, string.Empty);
            }
        }

        
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return 0;
        }

        // The result dialog opens only when the host player took part.
        if (hostPlayer.CID == cmd.player_id_1 || hostPlayer.CID == cmd.player_id_2)
        {
            DlgDuelResult dlg = UEGlobal.GetUIMan().OpenDialog<DlgDuelResult>(false);
            if (dlg != null)
            {
                if (cmd.result == 1)
                {
                    if (hostPlayer.CID == cmd.player_id_1)
                    {
                        dlg.SetResult(DlgDuelResult.DUEL_RESULT.DUEL_WIN);
                    }
                    else
                    {
                        dlg.SetResult(DlgDuelResult.DUEL_RESULT.DUEL_LOSE);
                    }
                }
                else
                {
                    dlg.SetResult(DlgDuelResult.DUEL_RESULT.DUEL_DRAW);
                }
            }
        }
        return 0;
    }

    public static int On_GSCmd_DUEL_BROADCAST_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CDuelBroadcastInfo cmd = gsCmd as UEGSS2CDuelBroadcastInfo;

        UEPlayer srcPlayer = UEGlobal.GetPlayer(cmd.player_id_1, 0);

        // The second player's name is needed before any branch, so an unknown name returns 2 even
        // when the first player isn't visible.
        string strDestPlayerName = UEGlobal.GetPlayerName(cmd.player_id_2);
        if (string.IsNullOrEmpty(strDestPlayerName) == true)
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.player_id_2);
            return 2;
        }

        // The raw type is cast to the enum; REPLY_REJECT, REPLY_TIMEOUT and any value outside the
        // cases show nothing.
        UEGSS2CDuelBroadcastInfo.STATE type = (UEGSS2CDuelBroadcastInfo.STATE)cmd.type;
        switch (type)
        {
            case UEGSS2CDuelBroadcastInfo.STATE.REQUEST:
                {
                    if (srcPlayer != null)
                    {
                        srcPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_REQUEST, strDestPlayerName);
                    }
                    break;
                }

            case UEGSS2CDuelBroadcastInfo.STATE.REPLY_RECV:
                {
                    if (srcPlayer != null)
                    {
                        srcPlayer.PopDuelSpeakInfo(UEPlayer.DUEL_SPEAK_TYPE.DUEL_ACCEPT, strDestPlayerName);
                    }
                    break;
                }

            case UEGSS2CDuelBroadcastInfo.STATE.REPLY_REJECT:
                {

                    break;
                }

            case UEGSS2CDuelBroadcastInfo.STATE.REPLY_TIMEOUT:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// A null handler registers nothing; each GSCMD_DUEL type maps to the handler of the same name.
    /// </summary>
    public static void RegistGSCmdDuel(UEGSCmdHandler handler)
    {
            if(handler == null)
            {
                return;
            }

            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_RECV_REQUEST, On_GSCmd_DUEL_RECV_REQUEST);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_REJECT_REQUEST, On_GSCmd_DUEL_REJECT_REQUEST);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_PREPARE, On_GSCmd_DUEL_PREPARE);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_CANCEL, On_GSCmd_DUEL_CANCEL);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_START, On_GSCmd_DUEL_START);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_ELSE_DUEL_START, On_GSCmd_ELSE_DUEL_START);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_RESULT, On_GSCmd_DUEL_RESULT);
            handler.RegisterCmdHandler(UEGsCmdType.GSCMD_DUEL_BROADCAST_INFO, On_GSCmd_DUEL_BROADCAST_INFO);
    }
}
