/*
 * Shows a red point while any servant can be activated or upgraded, unless the first red-point
 * level row marks the feature as limited. The point is attached to whichever of the main, main
 * menu, minion and servant property dialogs are found at the time.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointActiveServant : UERedPointBase
{
    public UERedPointActiveServant()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lst = UIDataUtil.GetLstRedPointLevel();
        // Only the first config row is read; a null or empty list skips the limit check.
        if (lst != null && lst.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lst[0].active_servant_limit))
        {
            return false;
        }

        // The upgrade check runs only when no servant can be activated, because || short-circuits.
        return UEServantUitl.CheckCanActiveServant() || UEServantUitl.CheckCanUpgradeServant();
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
            AddBtn(pro.GetServantTab());
        }
        DlgServantPropertyMain spm = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
        if (spm != null)
        {
            AddBtn(spm.GetCollectTab());
        }
    }
}
