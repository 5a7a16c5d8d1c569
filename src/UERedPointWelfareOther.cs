/*
 * Drives the yellow dot for the remaining welfare activities. It is hidden while welfare_other is
 * limited; otherwise the welfare manager's CheckYellowActivity decides. It is marked on the main
 * toggle, the welfare menu button and the welfare tab of the charge dialog.
 */
using System.Collections.Generic;

public class UERedPointWelfareOther : UERedPointBase
{
	public override bool CanShow()
	{
        List<UIDataRedPointLevel> _lst = UIDataUtil.GetLstRedPointLevel();
        if (_lst != null && _lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_lst[0].welfare_other))
        {
            return false;
        }
		if (UEGlobal.GetWelfareMan() != null)
		{
			return UEGlobal.GetWelfareMan().CheckYellowActivity();
		}
		// With no welfare manager, there is no dot.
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
		
		DlgChargeMain _dlgChargeMain = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
		if (_dlgChargeMain != null)
		{
			// The welfare cell is fetched from the charge dialog by the WELFARE tab value.
			this.AddBtn(_dlgChargeMain.GetCell(DlgChargeMain.ChargeTab.WELFARE));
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
