using UnityEngine;

/// <summary>
/// A limited-time activity: its name and task description, and a go button that traces its
/// active task and walks to the task's help place.
/// </summary>
public class DlgActivityTimeLimit : DlgPanel
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public DlgButton GoBtn;

    private UEActivity mActivity;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(OnGoClick);
        }
    }

    public void SetCurTaskData(UEActivity activity)
    {
        mActivity = activity;
        if (activity == null)
        {
            return;
        }
        if (NameLabel != null)
        {
            NameLabel.text = activity.GetActivityName();
        }
        if (DescLabel != null)
        {
            DescLabel.text = activity.GetMainTaskDes();
        }
        if (GoBtn != null)
        {
            GoBtn.Show(activity.GetActiveTaskID(0) != 0);
        }
    }

    void OnGoClick()
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (mActivity == null || hostTask == null)
        {
            return;
        }
        uint taskID = mActivity.GetActiveTaskID(0);
        hostTask.SetTraceBountyTask(taskID);
        UETaskUtil.HandleTaskHelpOperation(taskID);
        Close();
    }
}
