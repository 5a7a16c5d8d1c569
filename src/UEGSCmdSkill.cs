/// <summary>
/// Handlers for skill commands: bloodline perfusion state and skill-driven moves of the host.
/// </summary>
public class UEGSCmdSkill
{
    //血脉灌注信息
    public static int On_GSCmd_BLOOD_PERFUSION_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CBloodPerfusionInfo cmd = gsCmd as UEGSS2CBloodPerfusionInfo;
        // The perfusion info is not stored by this handler; it only reaches the dialog. If that
        // dialog does not exist, the command has no effect here.
        DlgSkillPerfusion dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillPerfusion>();
        if (dlg != null)
        {
            dlg.OnBloodPerfusionCmd(cmd);
        }
        return 0;
    }

    //技能位移
    public static int On_GSCmd_SKILL_MOVE_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CSkillMoveNotify cmd = gsCmd as UEGSS2CSkillMoveNotify;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // The move applies only to the host player. With no host player, it is dropped.
        if (hostPlayer != null)
        {
            hostPlayer.OnCmdSkillMoveNotify(cmd);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdSkill(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_BLOOD_PERFUSION_INFO, On_GSCmd_BLOOD_PERFUSION_INFO);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_SKILL_MOVE_NOTIFY, On_GSCmd_SKILL_MOVE_NOTIFY);
    }
}
