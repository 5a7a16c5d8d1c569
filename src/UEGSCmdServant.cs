/// <summary>
/// Handlers for servant commands: failed requests are reported and the servant dialogs redrawn.
/// </summary>
public class UEGSCmdServant
{
    //召唤结果
    public static int On_GSCmd_SERVANT_SUMMON_RE(UEGSCmd gsCmd)
    {
        UEGSS2CServantSummonRe cmd = gsCmd as UEGSS2CServantSummonRe;
        if (cmd.ret != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_SUMMON_FAILED"), DlgTipMan.MessageType.ERROR);
        }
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
        RefreshServantDialogs();
        return 0;
    }

    //侍从信息变化、经验、返还、外形解锁
    public static int On_GSCmd_SERVANT_CHANGE(UEGSCmd gsCmd)
    {
        RefreshServantDialogs();
        return 0;
    }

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
    }

    // 注册
    public static void RegistGSCmdServant(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler(212, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(213, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(214, On_GSCmd_SERVANT_CHANGE);
        handler.RegisterCmdHandler(215, On_GSCmd_SERVANT_UNLOCK_SUMMON_LOCATION_RE);
        handler.RegisterCmdHandler(216, On_GSCmd_SERVANT_SUMMON_RE);
        handler.RegisterCmdHandler(217, On_GSCmd_SERVANT_UPGRADE_RE);
        handler.RegisterCmdHandler(218, On_GSCmd_SERVANT_CHANGE);
    }
}
