using UnityEngine;

/// <summary>
/// A flag-driven New point placed on the main and league buttons. It also goes on the tab at index
/// 1 of both the league dialog and the league member dialog.
/// </summary>
public class UERedPointNewLeagueApply : UERedPointNewBase
{
    public UERedPointNewLeagueApply()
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
            AddBtn(dlg.ButtonLeague);
        }
        DlgLeagueMain leg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
        if (leg != null)
        {
            AddBtn(leg._gridViewTab.GetCell(1));
        }

        // The member dialog is checked separately, so the point can appear on both dialogs' tab 1
        // when both are open.
        DlgLeagueMemberMain mem = UEGlobal.GetUIMan().GetDialog<DlgLeagueMemberMain>();
        if (mem != null)
        {
            AddBtn(mem._gridViewTab.GetCell(1));
        }
    }
}
