using UnityEngine;

/// <summary>
/// A flag-driven New point for titles, placed on the main button and the main menu title button,
/// whichever are found.
/// </summary>
public class UERedPointTitle : UERedPointNewBase
{
    public UERedPointTitle()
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
            AddBtn(dlg.ButtonTitle);
        }
    }
}
