/// <summary>
/// Handlers for commands about world objects (hits and buffs); the host player applies those
/// aimed at it.
/// </summary>
public class UEGSCmdObject
{
    //对象被攻击
    public static int On_GSCmd_OBJECT_BE_ATTACKED(UEGSCmd gsCmd)
    {
        UEGSS2CObjBeAttacked cmd = gsCmd as UEGSS2CObjBeAttacked;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && cmd.victim == hostPlayer.CID)
        {
            hostPlayer.OnCmd_ObjectBeAttacked(cmd);
        }
        return 0;
    }

    //对象buff列表
    public static int On_GSCmd_OBJECT_BUFF_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CObjectBuffNotify cmd = gsCmd as UEGSS2CObjectBuffNotify;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && cmd.idObj == hostPlayer.CID)
        {
            hostPlayer.SetBuff(cmd);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdObject(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_BE_ATTACKED, On_GSCmd_OBJECT_BE_ATTACKED);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_BUFF_NOTIFY, On_GSCmd_OBJECT_BUFF_NOTIFY);
    }
}
