/// <summary>
/// Handlers for commands about matters: mines, drops and money coming into sight; at altars
/// (sacrifice matters) a helper's arrival is announced.
/// </summary>
public class UEGSCmdMatter
{
    //祭坛被协助
    public static int On_GSCmd_SACRIFICE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CSacrifiteRe cmd = gsCmd as UEGSS2CSacrifiteRe;
        // A helper id of 0 means nobody came to help.
        if (cmd.helper_id == 0)
        {
            return 0;
        }
        string name = UEGlobal.GetPlayerName(cmd.helper_id, false);
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.helper_id);
            return 2;
        }
        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("SACRIFICE_HELPER_COME"), name), DlgTipMan.MessageType.SUCCES);
        return 0;
    }

    // 物品进入视野
    public static int On_GSCmd_MATTER_ENTER_SLICE(UEGSCmd gsCmd)
    {
        UEMatterMan matterMan = UEGlobal.GetMatterMan();
        if (matterMan != null)
        {
            matterMan.MatterEnter((gsCmd as UEGSS2CMatterEnter).info);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdMatter(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler(179, On_GSCmd_SACRIFICE_RE);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_MATTER_ENTER_SLICE, On_GSCmd_MATTER_ENTER_SLICE);
    }
}
