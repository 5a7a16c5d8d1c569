/// <summary>
/// Handlers for commands about matters: mines, drops and money coming into sight; at altars
/// (sacrifice matters) the offerings are kept and a helper's arrival is announced.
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

    //祭坛数据: 每个祭坛今天的供奉和是否已供奉
    public static int On_GSCmd_SACRIFICE_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CSacrifiteData cmd = gsCmd as UEGSS2CSacrifiteData;
        UESacrificeMan man = UEGlobal.GetSacrificeMan();
        if (man == null)
        {
            return 0;
        }
        for (int i = 0; i < cmd.Infos.Length; i++)
        {
            // an altar with no offering today is left out
            if (cmd.Infos[i].sacrificeCfgId != 0)
            {
                man.SetAltarInfo(i, cmd.Infos[i].sacrificeCfgId, 0, cmd.Infos[i].status != 0);
            }
        }
        DlgLeagueSacrifice dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueSacrifice>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.Refresh();
        }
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

        handler.RegisterCmdHandler(178, On_GSCmd_SACRIFICE_DATA);
        handler.RegisterCmdHandler(179, On_GSCmd_SACRIFICE_RE);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_MATTER_ENTER_SLICE, On_GSCmd_MATTER_ENTER_SLICE);
    }
}
