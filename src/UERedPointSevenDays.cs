/// <summary>
/// Puts a yellow dot on the welfare seven-days button only while the seven-day activity exists and
/// still has an award that has not been collected; a missing welfare manager or activity hides it.
/// </summary>
public class UERedPointSevenDays : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetWelfareMan() != null)
		{
			UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetSevenDayActivity();
			if (activity != null)
			{
				return activity.HasUngetedAward();
			}
		}
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgWelfareBtn _dlgWelfare = UEGlobal.GetUIMan().GetDialog<DlgWelfareBtn>();
		if (_dlgWelfare != null)
		{
			this.AddBtn(_dlgWelfare.WelfareSevenDaysBtn);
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
