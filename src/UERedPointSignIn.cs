/*
 * Drives the yellow dot for the accumulated sign-in activity, which is marked on the main toggle,
 * the welfare menu button and the sign-in tab of the welfare dialog.
 */
using System.Collections.Generic;

public class UERedPointSignIn : UERedPointBase
{
	public override bool CanShow()
	{
		List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
		// The limit is read from the first row of the red-point level table; when a host player
		// exists and sign-in is still limited, the dot is hidden before any activity is looked at.
		if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].welfare_sign_in))
		{
			return false;
		}
		if (UEGlobal.GetWelfareMan() != null)
		{
			UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetAccSignInActivity();
			if (activity != null)
			{
				// Either condition is enough: today's sign-in is still available, or an earned
				// award has not been collected.
				return UEGlobal.GetWelfareMan().CanSignInToday() || activity.HasUngetedAward();
			}
		}
		return false;
	}
	
	protected override void SetRedPointBtns()
	{
		DlgMain _dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
		if (_dlgMain != null)
		{
			this.AddBtn(_dlgMain._openMainButtons);
		}
		DlgMainMenu _dlgMainMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if (_dlgMainMenu != null)
		{
			this.AddBtn(_dlgMainMenu._welfareButton);
		}
		DlgWelfare _dlgWelfareBtn = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
		if (_dlgWelfareBtn != null)
		{
			this.AddBtn(_dlgWelfareBtn.GetSignInTab());
		}
	}

	/// <summary>
	/// 获取红点类型
	/// </summary>
	/// <returns></returns>
	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
