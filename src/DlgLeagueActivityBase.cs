/*
 * Shows the current league activity as a grid of ranking entries with experience and time
 * progress, plus a help panel that stays visible only while the help button is held down. OnInit
 * creates a slow-tick counter and calls Refresh. Refresh fetches the activity from the activity
 * manager, hides the dialog if there is none, rebuilds the grid from the activity's info list and
 * then updates the bars. Tick feeds frame time into the counter and calls SlowRefresh each time
 * the counter fills, so labels and sliders keep up with the activity between full refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using GNET.Common;
using GNET.Rpcdata;
using GNET.GameLeagueCS2;


public class DlgLeagueActivityBase : DlgPanel
{
    /// <summary>
    /// Counter period in milliseconds: Tick adds frame time times 1000, so a period of 1000 gives a
    /// SlowRefresh about once per second.
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 1000;

    public DlgGridView LeagueView;
	public UILabel TimeLabel;
    public UISlider TimeProgress;
    public UILabel ExpLabel;
    public UISlider ExpProgress;
    public DlgButton HelpBtn;
    public GameObject HelpInfoObj;
    public GameObject NoInfoTip;

    protected UELeagueActivityBase mLeagueActivity;
    protected List<UELeagueActivityBase.ActivityInfoBase> mInfos;
    private UECounter mSlowTickCounter = null;

    public override void OnInit()
    {
        base.OnInit();
        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        if (HelpBtn != null)
        {
            HelpBtn.SetOnPressDownCallback(HelpBtnOnPressDown);
            HelpBtn.SetOnPressUpCallback(HelpBtnOnPressUp);
        }
        ShowHelp(false);
        Refresh();
    }

    void HelpBtnOnPressDown()
    {
        ShowHelp(true);
    }

    void HelpBtnOnPressUp()
    {
        ShowHelp(false);
    }

    void ShowHelp(bool isShow)
    {
        if (HelpInfoObj != null)
        {
            HelpInfoObj.SetActive(isShow);
        }
    }

    public virtual void Refresh()
    {
        // Returning before SlowRefresh matters because SlowRefresh reads mLeagueActivity directly.
        mLeagueActivity = UEGlobal.GetLeagueActivityMan().GetCurActivity();

        if (mLeagueActivity == null)
        {
            BelraVex.UELogMan.LogError("mLeagueActivity == null", LoggerFile.LF_DEFAULT);
            Hide();
            return;
        }

        // update grid
        if (LeagueView != null)
        {
            mInfos = mLeagueActivity.GetActivityInfos();
            // Only a null list shows NoInfoTip; a non-null list hides it even when it holds zero
            // entries.
            if (mInfos != null)
            {
                LeagueView.Init(mInfos.Count, OnCreateCell, OnSelectCell);
                if (NoInfoTip != null)
                {
                    NoInfoTip.SetActive(false);
                }

            }
            else
            {
                LeagueView.Init(0, null, null);
                if (NoInfoTip != null)
                {
                    NoInfoTip.SetActive(true);
                }

            }
            LeagueView.UpdateView();
        }

        // update progress
        SlowRefresh();
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgLeagueActivityCellBase rankCell = cell as DlgLeagueActivityCellBase;
        if (rankCell != null)
        {
            // Cells of other types are left untouched; index comes from the grid and addresses
            // mInfos as built by the last Refresh.
            rankCell.Init(mInfos[index]);
        }
    }

    /// <summary>
    /// Empty hook for subclasses that react to a selected entry.
    /// </summary>
    protected virtual void OnSelectCell(DlgGridCell cell, int index)
    {

    }

    protected override void Tick()
    {
        base.Tick();

        if (mSlowTickCounter != null)
        {
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000));
            if (mSlowTickCounter.IsFull())
            {
                // reset
                mSlowTickCounter.Reset(false);
                SlowRefresh();
            }
        }

    }
    void SlowRefresh()
    {
        // update label
        if (ExpLabel != null)
        {
            ExpLabel.text = mLeagueActivity.GetRalateTaskExp().ToString();
        }

        // update progress
        if (ExpProgress != null)
        {
            ExpProgress.value = mLeagueActivity.GetRalateTaskProgress();

        }

        if (TimeLabel != null)
        {
            // int.MaxValue is shown as an empty time label instead of a formatted countdown.
            if (mLeagueActivity.GetLeftSecond() == int.MaxValue)
            {
                TimeLabel.text = string.Empty;
            }
            else
            {
                TimeLabel.text = UIUtility.TimeToString(mLeagueActivity.GetLeftSecond());

            }

        }
        if (TimeProgress != null)
        {
            // Fraction of time remaining, e.g. 300 seconds left of 1200 gives 0.25.
            TimeProgress.value = mLeagueActivity.GetLeftSecond() / (float)mLeagueActivity.GetTotalSeconds();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.mInfos = null;
    }
}
