/// <summary>
/// Puts a dot on the first tab of the servant property dialog when any summoned servant reports
/// that an upgrade is available.
/// </summary>
public class UERedPointServantUpgradeLevel : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetHostServant() != null)
		{
			// Checks summon slots 0 to GetCurSummonNum()-1, skips null slots, and stops at the
			// first servant that can be upgraded.
			for (int i = 0; i < UEGlobal.GetHostServant().GetCurSummonNum(); ++i)
			{
				UEHostServant.ServantItem _item = UEGlobal.GetHostServant().GetSummonServant(i);
				if (_item != null && _item.CanShowUpgradeRedPoint())
				{
					return true;
				}
			}
			return false;
		}
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgServantPropertyMain _dlgServantPropertyMain = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
		if (_dlgServantPropertyMain != null)
		{
			this.AddBtn(_dlgServantPropertyMain.GetFirstTab());
		}
	}
}
