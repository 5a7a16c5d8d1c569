/*
 * A flag-driven "New" point placed on the main button and the main menu activity button, whichever
 * are currently found.
 */
using UnityEngine;

public class UERedPointNewActivity : UERedPointNewBase
{
    public UERedPointNewActivity()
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
            AddBtn(dlg._activeButton);
        }
    }
}
