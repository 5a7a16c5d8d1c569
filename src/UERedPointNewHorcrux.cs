using UnityEngine;

/// <summary>
/// A flag-driven New point placed on the main and minion buttons and on the minion dialog's tab at
/// index 3.
/// </summary>
public class UERedPointNewHorcrux : UERedPointNewBase
{
    public UERedPointNewHorcrux()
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
            AddBtn(dlg._minionButton);
        }
        DlgMinionMain pro = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (pro != null)
        {
            // The tab index 3 is fixed here rather than taken from an enum.
            AddBtn(pro._gridViewTab.GetCell(3));
        }
    }
}
