/// <summary>
/// Handlers for lucky-draw (lottery) commands; the lottery dialog redraws from the host's
/// lottery state.
/// </summary>
public class UEGSCmdLuckyDraw
{
    //抽奖数据
    public static int On_GSCmd_LUCKY_DRAW_DATA(UEGSCmd gsCmd)
    {
        // The lottery state is updated before the dialog is touched, so UpdateView below redraws
        // from the data this command carries. With no lottery object the dialog still redraws,
        // from whatever state it already had.
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().SetLuckyDrawData(gsCmd as UEGSS2CLuckyDrawData);
        }
        DlgLottery dlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlg != null)
        {
            dlg.UpdateView();
        }
        return 0;
    }

    //抽奖结果
    public static int On_GSCmd_LUCKY_DRAW_RESULT(UEGSCmd gsCmd)
    {
        // Same order as for the data command: the result is stored first, so that
        // ShowLotteryResult can show it.
        if (UEGlobal.GetLottery() != null)
        {
            UEGlobal.GetLottery().SetLuckyDrawResult(gsCmd as UEGSS2CLuckyDrawResult);
        }
        DlgLottery dlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlg != null)
        {
            dlg.ShowLotteryResult();
        }
        return 0;
    }

    // 注册
    public static void RegisterPrtclLuckyDraw(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // Opcode 145 goes to the data handler and 146 to the result handler. A null handler
        // registers nothing.
        handler.RegisterCmdHandler(145, On_GSCmd_LUCKY_DRAW_DATA);
        handler.RegisterCmdHandler(146, On_GSCmd_LUCKY_DRAW_RESULT);
    }
}
