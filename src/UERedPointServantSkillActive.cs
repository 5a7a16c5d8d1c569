/// <summary>
/// Drives the servant shape-unlock red point. CanShow asks the host servant whether a shape can be
/// unlocked, and SetRedPointBtns marks the main toggle, the minion button, the servant tab and the
/// shape tab, so the dot appears along the whole path to that screen.
/// </summary>
public class UERedPointServantSkillActive : UERedPointBase
{
	public override bool CanShow()
	{
		if (UEGlobal.GetHostServant() != null)
		{
			return UEGlobal.GetHostServant().CanUnlockServantShape();
		}
		// With no host servant, the dot is still reported as shown.
		return true;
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
		DlgServantPropertyMain _dlgServantPropertyMain = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
		if (_dlgServantPropertyMain != null)
		{
			this.AddBtn(_dlgServantPropertyMain.GetShapeTab());
		}
	}
}
