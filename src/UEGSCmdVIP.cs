/// <summary>
/// Registers and handles the VIP and Midas game-server replies. VIP info updates the stored VIP
/// data and refreshes two dialogs, Midas info sets today's count on its dialog, and a Midas payout
/// adds money and then refreshes the Midas and strength-point dialogs. Unlike the team and trade
/// handlers, these use direct casts, so a command of the wrong type throws rather than becoming
/// null.
/// </summary>
public class UEGSCmdVIP
{
    // 注册
    public static void RegistGSCmdVIP(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        //注册VIP信息回应处理
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.S2C_CMD_VIPINFO, On_GSCmd_VIPINFO);

        //注册点金石礼包信息回复处理
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.S2C_CMD_MIDASINFO, On_GSCmd_MIDASINFO);

        //注册点金石领取法币回应处理
        handler.RegisterCmdHandler((int)UENetDef.GS_CMD.S2C_CMD_GET_MONEY, On_GSCmd_GET_MONEY);
    }

    //VIP信息回应处理
    public static int On_GSCmd_VIPINFO(UEGSCmd gsCmd)
    {
        // 0. 获取cmd server_to_client
        UEGSS2CVIPInfo cmd = (UEGSS2CVIPInfo)gsCmd;

        UEHostVip vipInfo = UEGlobal.GetVipInfo();
        if (vipInfo != null)
        {
            // The stored VIP data is updated before the dialogs below are refreshed, so their
            // refresh happens after the new values are in place.
            vipInfo.UpdateInfo(cmd.viplevel, cmd.cash_add, cmd.vip_gift_received);
        }

        // 1. 界面显示
        DlgVIPGift _DlgVIP = UEGlobal.GetUIMan().GetDialog<DlgVIPGift>();
        if (_DlgVIP != null)
        {
            _DlgVIP.UpDateUI();
        }

        //界面信息更新
        DlgHostPlayer dlgHostPlayer = UEGlobal.GetUIMan().GetDialog<DlgHostPlayer>();
        if (dlgHostPlayer != null)
        {
            dlgHostPlayer.UpdateVip();
        }

        return 0;
    }

    //点金石礼包回应处理
    public static int On_GSCmd_MIDASINFO(UEGSCmd gsCmd)
    {
        // 0. 获取cmd server_to_client
        UEGSS2CMidasInfo cmd = (UEGSS2CMidasInfo)gsCmd;

        DlgMidas _DlgMidas = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
        if (_DlgMidas != null)
        {
            // Only the dialog is updated; no stored state keeps today's count here.
            _DlgMidas.SetTimes(cmd.times_today);
        }

        return 0;
    }

    //点金石法币 领取回应处理
    public static int On_GSCmd_GET_MONEY(UEGSCmd gsCmd)
    {
        // 0. 获取cmd server_to_client
        UEGSS2CMidasGetMoney cmd = (UEGSS2CMidasGetMoney)gsCmd;

        //更新钱币信息
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure != null)
        {
            // get_money is added as a positive change; the dialog then also receives the cash and
            // bound cash used and today's count.
            hostTreasure.MoneyDeal(cmd.get_money);
        }

        //改变界面状态
        DlgMidas _DlgMidas = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
        if (_DlgMidas != null)
        {
            _DlgMidas.SetGetMoney(cmd.use_cash,cmd.use_bindcash,cmd.get_money,cmd.times_today);
        }
        //界面信息更新
        DlgStrengthPoint dlgMount = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
        if (dlgMount != null)
        {
            // Runs after the treasury change above, so the displayed money is redrawn after the
            // new amount is applied.
            dlgMount.DisplayMoney();
        }

        return 0;
    }
}
