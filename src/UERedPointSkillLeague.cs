/*
 * Gates on skill_limit from the first red-point level row, then asks the skill blood manager
 * whether anything can be unlocked or upgraded. The dot goes on the blood skill tab of both the
 * skill main dialog and the perfusion dialog.
 */
using System.Collections.Generic;

public class UERedPointSkillLeague : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].skill_limit))
		{
			return false;
		}
		if (UEGlobal.GetSkillBloodMan() != null)
		{
			return UEGlobal.GetSkillBloodMan().CanUnlockOrUpgrade();
		}
		// A missing skill blood manager leaves the dot shown.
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
			this.AddBtn(_dlgSkillPerfusionTab.GetBloodSkillTab());
		}
	}
}
