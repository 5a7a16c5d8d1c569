/*
 * A yellow point for achievements with pending awards. It is shown when any ID in the host task
 * manager's award achievement list passes IsAchieveIdInXML. It goes on the main button, the main
 * menu adventure button and the adventure dialog's achievement tab.
 */
using System.Collections.Generic;

public class UERedPointFinishedAchievement : UERedPointBase
{
    public UERedPointFinishedAchievement()
    {

    }
    public override bool CanShow()
    {
        UEHostTask HostTask = UEGlobal.GetHostTaskMan();
        if (HostTask == null)
            return false;
        // A null or empty list hides the point before any ID is checked.
        if (HostTask.GetAwardAchievementList() == null || HostTask.GetAwardAchievementList().Count < 1)
        {
            return false;
        }
        for (int i = 0; i < HostTask.GetAwardAchievementList().Count; i++)
        {
            // Only IDs that IsAchieveIdInXML accepts count; the first one accepted shows the
            // point.
            if (HostTask.IsAchieveIdInXML(HostTask.GetAwardAchievementList()[i]))
            {
                return true;
            }
        }
        return false;
    }
    
    protected override void SetRedPointBtns()
    {
        UEHostTask HostTask = UEGlobal.GetHostTaskMan();
        if (HostTask == null)
            return;
        List<uint> lMessageTipUserData = HostTask.GetAwardAchievementList();
        // No buttons are collected when the award list is null, even if every dialog is open.
        if (lMessageTipUserData == null)
            return;

        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }

        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg._adventureButton);
        }

        DlgAdventureMain dlgadv = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
        if (dlgadv != null)
        {
            AddBtn(dlgadv.GetTab(DlgAdventureMain.TabType.ACHIEVEMENT));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
