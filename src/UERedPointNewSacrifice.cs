using UnityEngine;

/// <summary>
/// A flag-driven point for sacrifice that shows as Red. It is placed on the main and league buttons
/// and on the league dialog's tab at index 3.
/// </summary>
public class UERedPointNewSacrifice : UERedPointNewBase
{
    public UERedPointNewSacrifice()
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
            // The tab index 3 is fixed here rather than taken from an enum.
            AddBtn(leg._gridViewTab.GetCell(3));
        }
    }
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Red;
    }
}
