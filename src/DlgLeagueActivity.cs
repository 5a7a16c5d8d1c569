/*
 * Lists the child tasks of the league activity in a scroll view, one cell per task.
 * RefreshActivity looks up the activity, caches its child task list and initializes the view with
 * cell callbacks. OnCreateCell then binds each cell, by index, to that list.
 */
using System;
using GNET;
using System.Collections.Generic;
using UnityEngine;
using DashFire;

public class DlgLeagueActivity : DlgChild
{
    public const int SHOW_LEAGUE_ACTIVITY_NUM = 2;

    public DlgScrollView ActivityView;
    private UEActivity mActivity = null;
    private List<UInt32> mChildTasks;

    public override void OnInit()
    {
        base.OnInit();
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        if (ActivityView != null)
        {
            if (UEGlobal.GetActivityMan () != null) {
                mActivity = UEGlobal.GetActivityMan().GetActivity(UEActivity.GetLeagueActivityID());
            }
        	// If the activity manager is missing or has no guild activity, mActivity is null here
        	// and there is nothing to show.
        	if (mActivity == null)
        	    return;
        	mChildTasks = mActivity.GetRelateChildTasks();
            // The cell count equals the number of child tasks. OnCreateCell indexes mChildTasks,
            // so the list must stay set while cells are created.
            ActivityView.Init(mChildTasks.Count, OnCreateCell, OnSelectCell);
            ActivityView.UpdateView();
            
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgLeagueActivityCell activityCell = cell as DlgLeagueActivityCell;
        if (activityCell != null)
        {
            // Cells that are not DlgLeagueActivityCell are left unbound.
            activityCell.Init(mActivity, mChildTasks[index]);
        }
    }
    void OnSelectCell(DlgGridCell cell, int index)
    {

    }

    public UEActivity GetActivity()
    {
        return mActivity;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The cached list is released when the dialog is destroyed.
        mChildTasks = null;
    }
}
