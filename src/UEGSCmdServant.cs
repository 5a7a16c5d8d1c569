/// <summary>
/// Handlers for servant commands: failed requests are reported and the servant dialogs redrawn.
/// </summary>
public class UEGSCmdServant
{
    //召唤结果
    public static int On_GSCmd_SERVANT_SUMMON_RE(UEGSCmd gsCmd)
    {
        UEGSS2CServantSummonRe cmd = gsCmd as UEGSS2CServantSummonRe;
        // On failure only the error tip is shown and the host servant is left unchanged. Both
        // branches still end in RefreshServantDialogs.
        if (cmd.ret != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_SUMMON_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        else if (cmd.summon_info != null && UEGlobal.GetHostServant() != null)
        {
            // Each summon entry gives a template ID and a location, and they are applied one by
            // one. A null list or a missing host servant skips the loop.
            for (int i = 0; i < cmd.summon_info.Length; i++)
            {
                UEGlobal.GetHostServant().OnSummonRe(cmd.summon_info[i].tid, cmd.summon_info[i].location);
            }
        }
        // The dialogs are redrawn even after a failure or when there is no host servant.
        RefreshServantDialogs();
        return 0;
    }

    //解锁召唤位结果
    public static int On_GSCmd_SERVANT_UNLOCK_SUMMON_LOCATION_RE(UEGSCmd gsCmd)
    {
        UEGSS2CServantUnlockSummonLocationRe cmd = gsCmd as UEGSS2CServantUnlockSummonLocationRe;
        if (cmd.ret != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_UNLOCK_LOCATION_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        else if (UEGlobal.GetHostServant() != null)
        {
            // The server's location count replaces the local one.
            UEGlobal.GetHostServant().SetSummonLocationNum(cmd.location_num);
        }
        RefreshServantDialogs();
        return 0;
    }

    //升星结果
    public static int On_GSCmd_SERVANT_UPGRADE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CServantUpgradeRe cmd = gsCmd as UEGSS2CServantUpgradeRe;
        if (cmd.ret != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_UPGRADE_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        else if (UEGlobal.GetHostServant() != null)
        {
            // The new star count for the servant with this tid comes from the server.
            UEGlobal.GetHostServant().OnServantUpgradeRe(cmd.tid, cmd.star_num);
        }
        RefreshServantDialogs();
        return 0;
    }

    //侍从信息变化、经验、返还、外形解锁
    public static int On_GSCmd_SERVANT_CHANGE(UEGSCmd gsCmd)
    {
        // Four opcodes share this handler, so the command's runtime type chooses the branch. A
        // type that matches none of them changes nothing, but the dialogs are still refreshed.
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant != null)
        {
            if (gsCmd is UEGSS2CServantInfoChange)
            {
                InfoServant info = ((UEGSS2CServantInfoChange)gsCmd).servant;
                UEHostServant.ServantItem item = hostServant.GetServantItem(info.tid);
                // Level, exp and star come from the server, while RateFactor is kept from the
                // existing item. It is 0 when this servant is not known yet.
                hostServant.SetServantInfo(info.tid, info.level, info.exp, info.star, item != null ? item.RateFactor : 0);
            }
            else if (gsCmd is UEGSS2CServantGainExp)
            {
                UEGSS2CServantGainExp cmd = (UEGSS2CServantGainExp)gsCmd;
                hostServant.OnServantGainExp(cmd.tid, cmd.exp_add);
            }
            else if (gsCmd is UEGSS2CServantPayback)
            {
                hostServant.OnServantPayback(((UEGSS2CServantPayback)gsCmd).servant_tid);
            }
            else if (gsCmd is UEGSS2CServantUnlockShape)
            {
                hostServant.OnUnlockShape(((UEGSS2CServantUnlockShape)gsCmd).shape_id);
            }
        }
        RefreshServantDialogs();
        return 0;
    }

    /// <summary>
    /// The summon and slot dialogs redraw whenever they exist. The info and shape dialogs redraw
    /// only while shown, and the shape dialog does so by running OnShow again.
    /// </summary>
    private static void RefreshServantDialogs()
    {
        DlgServantSummon dlgSummon = UEGlobal.GetUIMan().GetDialog<DlgServantSummon>();
        if (dlgSummon != null)
        {
            dlgSummon.UpdateView();
        }
        DlgServantSummonSlot dlgSlot = UEGlobal.GetUIMan().GetDialog<DlgServantSummonSlot>();
        if (dlgSlot != null)
        {
            dlgSlot.UpdateView();
        }
        DlgServantInfo dlgInfo = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
        if (dlgInfo != null && dlgInfo.IsShow())
        {
            dlgInfo.Refresh();
        }
        DlgServantShape dlgShape = UEGlobal.GetUIMan().GetDialog<DlgServantShape>();
        if (dlgShape != null && dlgShape.IsShow())
        {
            dlgShape.OnShow();
        }
    }

    // 注册
    public static void RegistGSCmdServant(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // Opcodes 212, 213, 214 and 218 all go to On_GSCmd_SERVANT_CHANGE, which tells them apart
        // by type.
        handler.RegisterCmdHandler(212, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(213, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(214, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(215, On_GSCmd_SERVANT_UNLOCK_SUMMON_LOCATION_RE);
        handler.RegisterCmdHandler(216, On_GSCmd_SERVANT_SUMMON_RE);
        handler.RegisterCmdHandler(217, On_GSCmd_SERVANT_UPGRADE_RE);
        handler.RegisterCmdHandler(218, On_GSCmd_SERVANT_CHANGE);
    }
}
