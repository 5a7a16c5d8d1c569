using UnityEngine;
using UEngine;

//A dialog which shows the reward choices for vision 3v3
public class DlgVision3V3Win : DlgPanel
{
    //The tween group id of panel
    private const int tweenGroupID = 1;
    //The label of count down time
    public UILabel timeLeft_Label;
    /// <summary>
    /// Holder of tween group tweenGroupID, which is replayed on every SetInfo.
    /// </summary>
    public GameObject tween_Node;
    //The commond that dlg display
    private UEGSS2CBloodArenaBuffChoose cmdinfo;

    //Is counting down
    private bool isCountingDown;
    //Count down time
    private uint countdowntime;
    //Start time
    private uint starttime;
    //The time that last display
    private int displayedTime;

    public override void OnInit()
    {
        base.OnInit();
        isCountingDown = false;
        countdowntime = 0;
        starttime = 0;
        displayedTime = 0;
    }

    //Refresh the dialog information
    public void SetInfo(UEGSS2CBloodArenaBuffChoose info, uint time)
    {
        cmdinfo = info;
        isCountingDown = true;
        countdowntime = time;
        // Milliseconds as uint; the elapsed-time subtraction in Tick wraps correctly across
        // counter overflow.
        starttime = UETimeUtil.GetMilliSecond();

        //Tween panel to show
        if (tween_Node != null)
        {
            UEUITools.ResetTween(tween_Node, tweenGroupID, true, false);
            UEUITools.PlayTween(tween_Node, tweenGroupID, true, false);
        }
    }
    protected override void Tick()
    {
        base.Tick();
        //Calculate the count down time
        if (isCountingDown)
        {
            float passedtime = (float)(UETimeUtil.GetMilliSecond() - starttime) / 1000.0f;
            // time is in seconds, compared against elapsed seconds as a float.
            if (passedtime >= countdowntime)
            {
                DisplayTime(0);
                FinishAction();
            }
            else
            {
                // Whole seconds left, rounded up by the int cast on the elapsed time; for example
                // 10 - 3.7 gives 10 - 3 = 7.
                int passedtimei = (int)countdowntime - (int)passedtime;
                DisplayTime(passedtimei);
            }
        }
    }
    //Additional actions and clean panel data
    private void FinishAction()
    {
        isCountingDown = false;
        countdowntime = 0;
        starttime = 0;
        displayedTime = 0;

        // Hands the same buff message to the buff dialog before this one closes; FinishAction runs
        // once because isCountingDown is cleared first.
        DlgVision3V3Buff panel = UIManager.Instance.OpenDialog<DlgVision3V3Buff>(false);
        if (panel != null)
        {
            panel.UpdateBuff(cmdinfo);
        }
        Close();
    }
    //Show count down time
    private void DisplayTime(int timeleft)
    {
        // Sets the label text only when the shown second changes.
        if (timeleft != displayedTime)
        {
            displayedTime = timeleft;
            if (timeLeft_Label != null && timeleft >= 0)
            {
                timeLeft_Label.text = timeleft.ToString();
            }
        }
    }
}
