using UnityEngine;

public class DlgWelfarePackageCell : DlgScrollCell
{
    public UIPanel		ArrowPanel;
    private DlgWelfarePackageActivity ActivityPanel;

    public void Init(UEWelfareActivity activity)
    {
        if(activity == null)
        {
            BelraVex.UELogMan.LogError("activity(UEWelfareActivity) is null", BelraVex.LoggerFile.LF_DEFAULT);            
            return;
        }
        // Opens a separate panel instance and reparents it under this cell; a cell filled again (the
        // scroll view's UpdateView after its Init) keeps its panel and shows the activity on it.
        if (ActivityPanel == null)
        {
            ActivityPanel = UEGlobal.GetUIMan().OpenDialog<DlgWelfarePackageActivity>(true);
        }
        if (ActivityPanel != null)
        {
            UEMonoTools.SetChildIdentity(this.gameObject, ActivityPanel.gameObject);
            UIPanel panel = ActivityPanel.Panel;
            if (panel != null && ArrowPanel != null)
            {
                // Puts the activity panel one depth below the arrow panel so the arrows draw on
                // top. Without both panels the activity is never initialised.
                panel.depth = ArrowPanel.depth - 1;
            }
            else
            {
                BelraVex.UELogMan.LogError("parentPanel == null, " + ActivityPanel.name, BelraVex.LoggerFile.LF_DEFAULT);
                return;
            }
            ActivityPanel.InitActivity(activity);
        }
        else
        {
            BelraVex.UELogMan.LogError("DlgWelfarePackageActivity : ActivityPanel is null .", BelraVex.LoggerFile.LF_DEFAULT);
        }
    }
}
