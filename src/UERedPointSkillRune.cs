/*
 * Marks the main-menu skill button and the active skill tab when skill_limit is lifted and the
 * skill rune manager reports a rune that can be unlocked or upgraded.
 */
using System.Collections.Generic;

public class UERedPointSkillRune : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].skill_limit))
		{
			return false;
		}
		if (UEGlobal.GetSkillRuneMan() != null)
		{
			return UEGlobal.GetSkillRuneMan().CanUnlockOrUpgradeRune();
		}
		// With no rune manager, the dot is shown.
		return true;
	}

	protected override void SetRedPointBtns()
	{
		DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if (_dlgMainMenu != null)
		{
			this.AddBtn(_dlgMainMenu._skillButton);
		}
		DlgSkillMain _dlgSkillMain = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
		if (_dlgSkillMain != null)
		{
			this.AddBtn(_dlgSkillMain.GetActiveSkillTab());
		}
	}
}
