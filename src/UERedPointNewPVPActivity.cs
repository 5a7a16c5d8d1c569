using UnityEngine;

/// <summary>
/// A flag-driven New point placed on the main button and the main menu PVP button, whichever are
/// currently found.
/// </summary>
public class UERedPointNewPVPActivity : UERedPointNewBase
{
    public UERedPointNewPVPActivity()
    {
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg.ButtonPVP);
        }
    }
}
