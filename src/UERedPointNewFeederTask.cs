using UnityEngine;

/// <summary>
/// A flag-driven New point for feeder tasks. It is placed on the main button, the main menu daily
/// task button and the task dialog's FeederTask tab.
/// </summary>
public class UERedPointNewFeederTask : UERedPointNewBase
{
    public UERedPointNewFeederTask()
    {
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu uidlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (uidlg != null)
        {
            AddBtn(uidlg._dailyTaskButton);
        }

        DlgTaskMain task = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
        if (task != null)
        {
            // The tab index is the TaskTab.FeederTask value cast to int.
            AddBtn(task._gridViewTab.GetCell((int)DlgTaskMain.TaskTab.FeederTask));
        }
    }
}
