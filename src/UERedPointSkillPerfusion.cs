/// <summary>
/// Drives the skill perfusion dot. It is hidden while limit 74 applies; otherwise the skill blood
/// manager's CanDoSkillPerfusion decides, and the dot is placed on the blood skill tab and the
/// perfusion tab.
/// </summary>
public class UERedPointSkillPerfusion : UERedPointBase
{
	public override bool CanShow()
	{
        // This check uses a fixed limit id rather than the red-point level table, and it does not
        // require a host player.
        if (UEGlobal.IsLimited(74))
        {
            return false;
        }
        if (UEGlobal.GetSkillBloodMan() != null)
        {
            return UEGlobal.GetSkillBloodMan().CanDoSkillPerfusion();
        }
		return true;
	}

    protected override void SetRedPointBtns()
    {
        DlgSkillMain _dlgSkillMain = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
        if (_dlgSkillMain != null)
        {
            this.AddBtn(_dlgSkillMain.GetBloodSkillTab());
        }

        DlgSkillPerfusionTab _dlgSkillPerfusionTab = UEGlobal.GetUIMan().GetDialog<DlgSkillPerfusionTab>();
        if (_dlgSkillPerfusionTab != null)
        {
            this.AddBtn(_dlgSkillPerfusionTab.GetSkillPerfusionTab());
        }
    }
}
