/*
 * Puts a dot on the skill tab of the league info dialog. It is gated first by league_skill_limit
 * from the first red-point level row, then by the skill league manager's unlock-or-upgrade check.
 */
using System.Collections.Generic;

public class UERedPointSkillBlood : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].league_skill_limit))
		{
			return false;
		}
		if (UEGlobal.GetSkillLeagueMan() != null)
		{
			return UEGlobal.GetSkillLeagueMan().CanUnlockOrUpgrade();
		}
		// Without a skill league manager, the dot defaults to shown.
		return true;
	}

	protected override void SetRedPointBtns()
	{
		DlgLeagueInfoMain _dlgLeagueInfoMain = UEGlobal.GetUIMan().GetDialog<DlgLeagueInfoMain>();
		if (_dlgLeagueInfoMain != null)
		{
			this.AddBtn(_dlgLeagueInfoMain.GetSkillTab());
		}
	}
}
