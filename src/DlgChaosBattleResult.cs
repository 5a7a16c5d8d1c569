using UnityEngine;

/// <summary>
/// The end of the chaos war: the rewards still to be won today and the countdown before the
/// host is taken out (SetCounterInfo); leaving takes the host out at once.
/// </summary>
public class DlgChaosBattleResult : DlgPanel
{
    public UILabel RemainLabel;
    public UILabel CountDownLabel;
    public DlgButton LeaveBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (LeaveBtn != null)
        {
            LeaveBtn.SetOnClickCallback(OnLeaveClick);
        }
    }

    public void Init(UEGSS2CChaosWarResult result)
    {
        if (RemainLabel != null && result != null)
        {
            RemainLabel.text = result.item_remain_num1.ToString();
        }
    }

    public void SetCounterInfo(string info)
    {
        if (CountDownLabel != null)
        {
            CountDownLabel.text = info;
        }
    }

    void OnLeaveClick()
    {
        UEC2SCmd.CmdLeaveInstance();
        Close();
    }
}
