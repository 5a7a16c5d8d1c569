/// <summary>
/// Same button chain as the shape rule, but it ends on the summon tab and asks the host servant's
/// CanShowSlotRedPoint instead.
/// </summary>
public class UERedPointServantSummonSlot : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetHostServant() != null)
		{
			return UEGlobal.GetHostServant().CanShowSlotRedPoint();
		}
		// Unlike the shape rule, a missing host servant hides the dot.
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
			this.AddBtn(_dlgMainMenu._minionButton);
		}
		DlgMinionMain _dlgMinionMain = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
		if (_dlgMinionMain != null)
		{
			this.AddBtn(_dlgMinionMain.GetServantTab());
		}
		// Each dialog is skipped when GetDialog returns null, so only the dialogs that are found
		// get the button.
		DlgServantPropertyMain _dlgServantPropertyMain = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
		if (_dlgServantPropertyMain != null)
		{
			this.AddBtn(_dlgServantPropertyMain.GetSummonTab());
		}
	}
}
