using UnityEngine;

/// <summary>
/// A flag-driven New point for server level. It is placed on the main and ranks buttons and on the
/// ranks dialog's tab at index 1.
/// </summary>
public class UERedPointNewServerLevel : UERedPointNewBase
{
    public UERedPointNewServerLevel()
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
            AddBtn(dlg.ButtonRanks);
        }
        
        DlgRanksMain rank = UEGlobal.GetUIMan().GetDialog<DlgRanksMain>();
        if (rank != null)
        {
            // The tab index 1 is fixed here rather than taken from an enum.
            AddBtn(rank.TabView.GetCell(1));
        }
    }
}
