/// <summary>
/// Handler for the host's branch (rune) skill data.
/// </summary>
public class UEGSCmdSkillRune
{
    //分支技能数据
    public static int On_GSCmd_BRANCH_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CBranchData cmd = gsCmd as UEGSS2CBranchData;
        UESkillRuneMan runeMan = UEGlobal.GetSkillRuneMan();
        if (runeMan != null)
        {
            // The rune manager takes the data first, so the dialog's UpdateShow reads the new
            // branch state. The dialog redraws only while it is shown.
            runeMan.OnCmdBranchData(cmd);
        }
        DlgSkillActive dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.UpdateShow();
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdSkillRune(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_BRANCH_DATA, On_GSCmd_BRANCH_DATA);
    }
}
