using UnityEngine;

/// <summary>
/// A flag-driven New point for welfare. It is placed on the main and welfare buttons and on the
/// charge dialog's WELFARE tab.
/// </summary>
public class UERedPointNewWelfare : UERedPointNewBase
{
    public UERedPointNewWelfare()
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
            AddBtn(dlg._welfareButton);
        }
        DlgChargeMain charge = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
        if (charge != null)
        {
            // The cell is chosen by the ChargeTab.WELFARE value.
            AddBtn(charge.GetCell(DlgChargeMain.ChargeTab.WELFARE));
        }
    }
}
