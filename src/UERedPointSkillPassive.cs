/*
 * Puts a dot on the passive skill tab of the skill main dialog once passive_skill_limit is lifted
 * and the passive skill manager reports an available upgrade.
 */
using UnityEngine;
using System.Collections.Generic;


public class UERedPointSkillPassive : UERedPointBase
{
	/// <summary>
	/// Passed as the only argument to CheckPassiveSkillUpGrade, which decides how it is used.
	/// </summary>
	private const int OFF_LV = 20;

	public override bool CanShow()
	{
        List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
        if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].passive_skill_limit))
        {
            return false;
        }
        if (UEGlobal.GetPassiveSkillMan() != null)
        {
            return UEGlobal.GetPassiveSkillMan().CheckPassiveSkillUpGrade(OFF_LV);
        }
		// Defaults to shown when there is no passive skill manager.
		return true;
	}

	protected override void SetRedPointBtns()
	{
        DlgSkillMain _dlgSkillMain = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
        if (_dlgSkillMain != null)
        {
            this.AddBtn(_dlgSkillMain.GetPassiveSkillTab());
        }
	}
}
