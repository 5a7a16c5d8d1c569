/*
 * Shows a round's outcome, either victory or a defeat text built from a section index, then counts
 * 10 seconds down on a label and closes itself. ShowResult picks the node and starts the
 * countdown. Tick updates the label and closes the panel when time is up.
 */
using UnityEngine;

public class DlgVision3V3Result : DlgPanel
{
    private const float countdowntime = 10.0f;
    public UILabel timeLeftLabel;

    public GameObject victoryNode;
    public GameObject victoryTitleNode;
    public UILabel    victorylabel;

    public GameObject failNode;
    public UILabel    failTitleLable;
    public UILabel    failLable;

    private bool isCountingDown;
    private int displayedTime;
    private uint starttime;

    public DlgVision3V3Result()
    {
    }

    /// <summary>
    /// InitUI hides both result nodes but activates their labels, so ShowResult only has to toggle
    /// the parent nodes.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        displayedTime = 0;
        SetCount(false);
        InitUI();
    }

    /// <summary>
    /// Exactly one of the two nodes ends up active, and every call restarts the countdown from now.
    /// </summary>
    public void ShowResult(bool isvictroy, uint sectionindex)
    {
        if(isvictroy == true)
        {
            DisPlayFail(false);
            DisplayVictory(true);
        }
        else
        {
            DisPlayFail(true, sectionindex);
            DisplayVictory(false);
        }
        displayedTime = 10;
        starttime     = UETimeUtil.GetMilliSecond();
        DisplayTime(displayedTime);
        SetCount(true);
    }

    protected override void Tick()
    {
        base.Tick();
        if(isCountingDown == true)
        {
            // Elapsed time is counted in whole seconds by integer division, so 3700 ms gives 3 and
            // the label shows 10 - 3 = 7. At 10 seconds it shows 0, stops the countdown and closes
            // the panel.
            float timepassed = (UETimeUtil.GetMilliSecond() - starttime) / 1000;
            if (timepassed >= countdowntime)
            {
                DisplayTime(0);
                SetCount(false);
                Close();
            }
            else
            {
                displayedTime = 10 - (int)timepassed;
                DisplayTime(displayedTime);
            }
        }
    }

    /// <summary>
    /// The failure text gets pass + 1 when pass is 1 or more and 1 when pass is 0, so section 2
    /// shows 3 and section 0 shows 1. The victory path calls this with the default of 2, which only
    /// sets text on the hidden node.
    /// </summary>
    private void DisPlayFail(bool isdisplay, uint pass = 2)
    {
        if(failNode != null)
        {
            failNode.SetActive(isdisplay);
        }
        if(failLable != null)
        {
            if(pass >= 1)
            {
                failLable.text = string.Format(UEGlobal.GetString("BLOOD_FAIL1"), pass + 1);
            }
            else
            {
                failLable.text = string.Format(UEGlobal.GetString("BLOOD_FAIL1"), 1);
            }
        }
    }

    private void DisplayVictory(bool isdisplay)
    {
        if(victoryNode != null)
        {
            victoryNode.SetActive(isdisplay);
        }
        if(victorylabel != null)
        {
            victorylabel.text = UEGlobal.GetString("BLOOD_SUCCESS");
        }
    }

    private void InitUI()
    {
        if(victoryNode != null)
        {
            victoryNode.SetActive(false);
        }
        if(victoryTitleNode != null)
        {
            victoryTitleNode.SetActive(true);
        }
        if(victorylabel != null)
        {
            victorylabel.gameObject.SetActive(true);
        }
        if(failNode != null)
        {
            failNode.SetActive(false);
        }
        if(failTitleLable != null)
        {
            failTitleLable.gameObject.SetActive(true);
        }
        if(failLable != null)
        {
            failLable.gameObject.SetActive(true);
        }
        if(timeLeftLabel != null)
        {
            timeLeftLabel.gameObject.SetActive(true);
        }
    }

    private void SetCount(bool iscounting)
    {
        isCountingDown = iscounting;
    }

    /// <summary>
    /// Negative values are not shown, so the last text stays in place.
    /// </summary>
    private void DisplayTime(int timeleft)
    {
        if(timeLeftLabel != null && timeleft >= 0)
        {
            timeLeftLabel.text = timeleft.ToString();
        }
    }
}
