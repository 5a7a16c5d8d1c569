/*
 * Applies horcrux messages from the server to the host's horcrux manager, to player objects and to
 * DlgHorcrux when it is open. All of these handlers except On_GSCmd_Horcrux_Active use direct
 * casts, so a command of the wrong type throws InvalidCastException instead of being skipped.
 * RegistGSCmdHost binds the five handlers to their protocol ids.
 */
using GNET;
using BelraVex;
public class UEGSCmdHorcrux
{
    public static int On_GSCmd_Horcrux_Info(UEGSCmd gsCmd)
    {
        UEGSS2CHorcruxInfo info = (UEGSS2CHorcruxInfo)gsCmd;
        UEHostHorcrux hostHorcrux = UEGlobal.GetHostHorcruxMan();
        if(info.attrs != null && hostHorcrux != null)
        {
            for(int i = 0; i < info.attrs.Length; ++i)
            {
                // Each entry is fetched or, when not yet known, created through UnlockHorcrux; its
                // four fields are then overwritten, so the server's values replace local ones for
                // each listed horcrux.
                UnlockHorInfo horInfo = hostHorcrux.GetUnlockHorInfoById(info.attrs[i].HorcruxID);
                if(horInfo == null)
                {
                    horInfo = hostHorcrux.UnlockHorcrux(info.attrs[i].HorcruxID);
                }
                horInfo.HorcruxId = info.attrs[i].HorcruxID;
                horInfo.HorcruxStage = info.attrs[i].HorcruxLevel;
                horInfo.HorcruxStars = info.attrs[i].HorcruxStar;
                horInfo.breakPro = info.attrs[i].breakPro;
            }
        }
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // tid becomes the host's active horcrux id even when attrs is null.
            player.HorcruxId = info.tid;
        }
        return 0;
    }

    public static int On_GSCmd_Horcrux_Unlock_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHorcruxUnlockRe info = (UEGSS2CHorcruxUnlockRe)gsCmd;
        UEHostHorcrux hostHorcrux = UEGlobal.GetHostHorcruxMan();
        if(info != null && hostHorcrux != null)
        {
            hostHorcrux.UnlockHorcrux(info.horcruxId);
            DlgHorcrux dlgHor = UEGlobal.GetUIMan().GetDialog<DlgHorcrux>();
            if(dlgHor != null)
            {
                dlgHor.UnlockHorcrux(info.horcruxId);
            }
        }
        // The unlock notice shows even when the manager is unavailable.
        UEGlobal.ShowNotify(UEGlobal.GetString("HORCRUX_UNLOCK"), DlgTipMan.MessageType.SPECIAL);
        return 0;
    }

    public static int On_GSCmd_Horcrux_Upgrade(UEGSCmd gsCmd)
    {
        UEGSS2CHorcruxUpgrade info = (UEGSS2CHorcruxUpgrade)gsCmd;
        UEHostHorcrux hostHorcrux = UEGlobal.GetHostHorcruxMan();
        if(hostHorcrux != null)
        {
            // An upgrade changes only the star count; stage and break progress keep their values.
            UnlockHorInfo horInfo = hostHorcrux.GetUnlockHorInfoById(info.horcruxId);
            horInfo.HorcruxStars = info.horcruxStar;
        }
        DlgHorcrux dlgHor = UEGlobal.GetUIMan().GetDialog<DlgHorcrux>();
        if (dlgHor != null)
        {
            dlgHor.HorcruxUpgradeRe(info.horcruxId, info.slot);
        }
        return 0;
    }

    public static int On_GSCmd_Horcrux_Break(UEGSCmd gsCmd)
    {
        UEGSS2CHorcruxBreak info = (UEGSS2CHorcruxBreak)gsCmd;
        UEHostHorcrux hostHorcrux = UEGlobal.GetHostHorcruxMan();
        if (hostHorcrux != null)
        {
            UnlockHorInfo horInfo = hostHorcrux.GetUnlockHorInfoById(info.horcruxId);
            // Progress, stars and stage are written before result is checked, so a failed break
            // still applies whatever values the server sent.
            horInfo.breakPro = info.bless;
            horInfo.HorcruxStars = info.horcruxStar;
            horInfo.HorcruxStage = info.level;
        }
        // A result of 0 counts as success, and the same flag drives both the notice and the
        // dialog.
        bool succ = info.result == 0;
        if (!succ)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HORCRUX_BREAK_FAIL"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HORCRUX_BREAK_SUC"), DlgTipMan.MessageType.SPECIAL);
        }
        DlgHorcrux dlgHor = UEGlobal.GetUIMan().GetDialog<DlgHorcrux>();
        if (dlgHor != null)
        {
            dlgHor.HorcruxBreakRe(info.horcruxId, succ);
        }
        return 0;
    }

    public static int On_GSCmd_Horcrux_Active(UEGSCmd gsCmd)
    {
        UEGSS2CHorcruxActiveRe info = gsCmd as UEGSS2CHorcruxActiveRe;
        // oldId stays 0 when the player is not found; otherwise it holds the id from before the
        // change, so the dialog can compare the old and new ids.
        uint oldId = 0;
        UEPlayer player = UEGlobal.GetPlayer(info.playerId);
        if (player != null)
        {
            oldId = player.HorcruxId;
            // activeType 1 equips horcruxId; any other value unequips by setting 0.
            if (info.activeType == 1)
            {
                player.HorcruxId = info.horcruxId;
            }
            else
            {
                player.HorcruxId = 0;
            }
        }
        // Only the host's own change reaches the dialog; for other players only their id is
        // updated.
        if (info.playerId == UEGlobal.GetHostPlayerID())
        {
            DlgHorcrux dlgHor = UEGlobal.GetUIMan().GetDialog<DlgHorcrux>();
            if (dlgHor != null)
            {
                dlgHor.ActiveWeaponRe(oldId, player.HorcruxId);
            }
        }
        return 0;
    }
    public static void RegistGSCmdHost(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_INFO, On_GSCmd_Horcrux_Info);
        handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_UNLOCK_RE, On_GSCmd_Horcrux_Unlock_Re);
        handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_UPGRADE, On_GSCmd_Horcrux_Upgrade);
        handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_BREAK, On_GSCmd_Horcrux_Break);
        handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_ACTIVE_RE, On_GSCmd_Horcrux_Active);
    }
}
