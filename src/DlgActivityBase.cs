/*
 * Lists the activities of the parent type held in mParentType in a scroll view, opens an activity
 * when its cell is clicked, and refreshes the red points of the visible cells on a timer. OnInit
 * creates the red-point counter and caches the activity manager. OnShow uses that manager to fetch
 * the list and sizes the view from the list's count. The cell callbacks index into that same list.
 * Tick feeds frame time in milliseconds to the counter and, about every 500 ms, copies the
 * manager's red-point flags onto the cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动界面基类
/// </summary>
public class DlgActivityBase : DlgPanel
{
    public DlgScrollView ActivityView;//活动列表

    UEActivityMan mActivityMan;//活动管理器
    UECounter mCounterForRedPoint;//刷新红点

    List<UEActivity> mShowActivityLst;//显示的活动列表
    /// <summary>
    /// Protected. OnShow passes its current value to GetActivitysByParentType, so it must hold the
    /// wanted type before the panel is shown.
    /// </summary>
    protected ACTIVITY_PARENT_TYPE mParentType;//父类活动的类型
    //---------------init
    public override void OnInit()
    {
        base.OnInit();

        mCounterForRedPoint = new UECounter();
        // The period is in milliseconds, matching Tick's deltaTime * 1000. At about 16 ms per
        // frame, the red points refresh roughly every 31 frames.
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;

	    mActivityMan = UEGlobal.GetActivityMan();
    }

    public override void OnShow()
    {
        base.OnShow();
        
        mShowActivityLst = mActivityMan.GetActivitysByParentType(mParentType);

        if (ActivityView != null)
        {
            // The view is sized from the list, so each cellIndex in OnInitGridCell is a valid
            // index into mShowActivityLst. An empty list gives an empty view.
            ActivityView.Init(mShowActivityLst.Count, OnInitGridCell, OnSelectGridCell);
            ActivityView.UpdateView();       
        }      
    }

    private void OnInitGridCell(DlgGridCell cell, int cellIndex)
    {
        DlgActivityCell activityCell = cell as DlgActivityCell;
	    if (activityCell != null && mActivityMan != null)
        {
            activityCell.SetActivity(mShowActivityLst[cellIndex]);
        }
    }

    //点击活动进入界面
	private void OnSelectGridCell(DlgGridCell cell, int cellIndex){
		DlgActivityCell activityCell = cell as DlgActivityCell;
		if (activityCell != null) {
			UEActivity activity = activityCell.GetActivity ();
            if (activity != null)
            {
                activity.CheckShowRedPointNew();

				// The cell keeps the state it last drew. A FINISH cell is rechecked with false and
				// any other cell with true. If the fresh state differs, the cell is redrawn before
				// the lock check, so the button is corrected even when nothing opens.
				ACTIVITY_OPEN_STATE oldOperState = activityCell.GetTempOpenState();
				ACTIVITY_OPEN_STATE newState;
                if(oldOperState == ACTIVITY_OPEN_STATE.FINISH){
					newState = activity.GetActivityOpenState(false);
                }else{
                    newState = activity.GetActivityOpenState(true);
                }

                if (oldOperState != newState)
                {
                    activityCell.Refresh();
                }

                // A locked activity stops here. The cell may have been refreshed, but nothing is
                // opened.
                if (ACTIVITY_OPEN_STATE.LOCK == newState)
                {
                    return;
                }
                UEActivityMan activityMan = UEGlobal.GetActivityMan();
                if (activityMan != null)
                {
                    activityMan.OpenByActivity(activity);
                }
            }
		}
	}

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // int.Parse throws on text that is not an integer. An ID that is not in the list selects
        // nothing, and only the first match is selected.
        int activityId = int.Parse(str);
        if (null != mShowActivityLst &&null != ActivityView)
        {
            for (int i = 0; i < mShowActivityLst.Count; i++)
            {
                if (mShowActivityLst[i].ActivityID == activityId)
                {
                    ActivityView.SelectCell(i);
                    break;
                }
            }
        }

    }

    //------------------tick
    void CheckRedPoint()
    {
        // Only cells currently held by the view are updated. A cell whose activity ID is missing
        // from RedPointActivity keeps its current red point.
        if (UEGlobal.GetActivityMan() == null || ActivityView == null)
            return;

        Dictionary<int, bool> redpointDic = UEGlobal.GetActivityMan().RedPointActivity;
        List<DlgGridCell> showedCellList = ActivityView.GetCellList();

        DlgActivityCell activeCell;
        int activityId = 0;
        bool showRedPoint = false;
        for (int i = 0; i < showedCellList.Count; i++)
        {
            activeCell = showedCellList[i] as DlgActivityCell;
            if (activeCell != null)
            {
                activityId = activeCell.GetActivityId();
                if (redpointDic.TryGetValue(activityId, out showRedPoint))
                {
                    activeCell.ShowRedPoint(showRedPoint, DlgButton.RedPointType.New);
                }
            }
        }
    }

    public DlgActivityCell GetActivityCellByID(int activityId)
    {
        // This is a linear search that returns the first match or null. A cell with no activity
        // reports -1, so searching for -1 can match an empty cell.
        List<DlgGridCell> showedCellList = ActivityView.GetCellList();

        DlgActivityCell activeCell;
        for (int i = 0; i < showedCellList.Count; i++)
        {
            activeCell = showedCellList[i] as DlgActivityCell;
            if (activeCell != null)
            {
                if (activityId == activeCell.GetActivityId())
                {
                    return activeCell;
                }        
            }
        }
        return null;
    }

    public DlgActivityCell GetActivityCellByOpenType(ACTIVITY_TYPE activityType)
    {
        // This search is keyed by open type. An empty cell reports ACTIVITY_TYPE.NONE, so
        // searching for NONE can return such a cell.
        List<DlgGridCell> showedCellList = ActivityView.GetCellList();

        DlgActivityCell activeCell;
        for (int i = 0; i < showedCellList.Count; i++)
        {
            activeCell = showedCellList[i] as DlgActivityCell;
            if (activeCell != null)
            {
                if (activityType == activeCell.GetActivityOpenType())
                {
                    return activeCell;
                }
            }
        }
        return null;
    }

    // tick时刷新小红点
    protected override void Tick()
    {
        base.Tick();
        // The counter gets the frame time in milliseconds against its 500 period. After a check,
        // Reset(false) restarts the count. For example, with 20 ms frames the check runs about
        // every 25 ticks.
        if(mCounterForRedPoint != null && mCounterForRedPoint.IncCounter((uint)(UnityEngine.Time.deltaTime * 1000)))
        {
            CheckRedPoint();
            mCounterForRedPoint.Reset(false);
        }
    }
}
