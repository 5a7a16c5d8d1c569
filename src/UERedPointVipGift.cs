/// <summary>
/// Puts a yellow dot on the VIP tab of the charge dialog and the first VIP scroll cell while any
/// VIP level the user has reached still has an unclaimed gift.
/// </summary>
public class UERedPointVipGift : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetHostPlayer() != null)
		{
			if (UEGlobal.GetHostUser() == null)
			{
				return false;
			}
			UEHostVip _hostVip = UEGlobal.GetHostUser().VipInfo;
			if (_hostVip == null)
			{
				return false;
			}
			int _nVipLvl = _hostVip.VipLevel;
			for (int i = 1; i <= _nVipLvl; ++i)
			{
				// VipGiftReceived is a bit mask with bit i for level i, and level 0 is never
				// checked. For example, at level 3 with mask 0b0110, bit 3 is clear, so the dot
				// shows.
				if ((_hostVip.VipGiftReceived & (1<<i)) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgChargeMain _dlgChargeMain = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
		if (_dlgChargeMain != null && _dlgChargeMain._gridViewTab != null)
		{
			this.AddBtn(_dlgChargeMain._gridViewTab.GetCell((int)DlgChargeMain.ChargeTab.VIP));
		}
		DlgChargeVIP _dlgChargeVIP = UEGlobal.GetUIMan().GetDialog<DlgChargeVIP>();
		// Both the dialog and its ScrollView must exist before cell 0 is fetched.
		if (_dlgChargeVIP != null && _dlgChargeVIP.ScrollView != null)
		{
			this.AddBtn(_dlgChargeVIP.ScrollView.GetCell(0));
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
