/*
 * Lists the welfare activities that are currently in date in a scroll view, one cell per activity,
 * each cell initialised with the activity at its index. An activity can be selected by id, either
 * directly or through OperateCall with a numeric string. On close, every cell's referenced panels
 * are closed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BelraVex;
using UEUserWelfareMan;
using UEWelfareDef;

public class DlgWelfare : DlgPanel
{
    public DlgScrollView WelfareScrollView;

    private List<UEWelfareActivity> mActivitys;

    public override void OnInit()
    {
        base.OnInit();

        // Returning here leaves mActivitys null, so the scroll view is never filled and
        // GetActivityIndex returns -1.
        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        mActivitys = UEGlobal.GetWelfareMan().GetNormalActivitysInDate();

        if (mActivitys != null && WelfareScrollView != null)
        {
            WelfareScrollView.Init(mActivitys.Count, OnCreateWelfareCell);
            WelfareScrollView.UpdateView(0);
        }
    }

    private void OnCreateWelfareCell(DlgGridCell cell, int index)
    {
        var welfareCell = cell as DlgWelfareCell;
        if (welfareCell != null)
        {
            // The index comes from the scroll view, which was sized to mActivitys.Count, so it
            // stays within the list.
            welfareCell.Init(mActivitys[index]);
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        if (WelfareScrollView != null)
        {
            // Walks every created cell so that panels opened from any activity close with this
            // dialog.
            for(int iter = 0; iter < WelfareScrollView.GetCellCount(); ++iter)
            {
                var welfareCell = WelfareScrollView.GetCell(iter) as DlgWelfareCell;
                if (welfareCell != null)
                {
                    welfareCell.CloseAllRefPanel();
                }
            }
        }
    }

    /// <summary>
    /// Returns a cell by fixed position without consulting mActivitys, and relies on the list order
    /// placing that activity there.
    /// </summary>
    public DlgButton GetSignInTab()
    {
        if (WelfareScrollView != null)
        {
            // 0 is the sign in cell
            return WelfareScrollView.GetCell(0);
        }

        return null;
    }

    public DlgButton GetContiLoginTab()
    {
        if (WelfareScrollView != null)
        {
            // 1 is the contiLogin cell
            return WelfareScrollView.GetCell(1);
        }

        return null;
    }

    public DlgButton GetLevelGiftTab()
    {
        if (WelfareScrollView != null)
        {
            // 2 is the levelGift cell
            return WelfareScrollView.GetCell(2);
        }

        return null;
    }

    public void SelectActivity(int activityID)
    {
        int index = GetActivityIndex(activityID);
        if (index >= 0 && WelfareScrollView != null)
        {
            WelfareScrollView.SelectAndScrollToCell(index);
        }
    }

    /// <summary>
    /// Linear scan returning the first matching index; null entries are skipped, and -1 means no
    /// match or no list.
    /// </summary>
    private int GetActivityIndex(int activityID)
    {
        if (mActivitys != null)
        {
            for (int iter = 0; iter < mActivitys.Count; ++iter )
            {
                if (mActivitys[iter] != null && mActivitys[iter].GetID() == activityID)
                {
                    return iter;
                }
            }
        }

        return -1;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mActivitys = null;
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (WelfareScrollView == null)
        {
            return;
        }

        int actID;
        // Strings that are not integers are ignored; for example "12" selects activity 12, while
        // "abc" does nothing.
        if (int.TryParse(str, out actID))
        {
            SelectActivity(actID);
        }
    }
}
