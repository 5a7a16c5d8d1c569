/*
 * Base for dialogs that page through an activity's awards one at a time in a single cell. When the
 * activity is set it picks a starting index, then UpdateCurAward loads that award into the cell.
 * Tick shows a countdown to when the selected award opens, or, on the first award during the delay
 * state, the remaining delay.
 */
using UnityEngine;
using System;

public class DlgWelfareSingleOper : DlgWelfareBase
{
    public DlgWelfareBatchAwardCellBase BatchAwardCell;
    public UILabel LeftTimeLabel;

    /// <summary>
    /// Index of the award shown; subclasses change it and then call UpdateCurAward.
    /// </summary>
    protected int mCurSelectIndex = 0;

    public override void OnInit()
    {
        base.OnInit();

        if (BatchAwardCell != null)
        {
            BatchAwardCell.OnInit();
        }
    }

    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (mActivity != null)
        {
            // The order of choice is the current award if still unclaimed, otherwise the first
            // unclaimed one, otherwise the award after the current one. If none of these applies,
            // the old index is kept.
            int lastIndex = mActivity.GetAwardIndex();
            if (mActivity.GetAwardStateByIndex(lastIndex) == UEWelfare.BatchAwardState.Ungeted)
            {
                mCurSelectIndex = lastIndex;
            }
            else if (mActivity.HasUngetedAward())
            {
                mCurSelectIndex = mActivity.GetFirstUngetedAwardIndex();
            }
            else 
            {
                if (lastIndex + 1 < mActivity.GetAwardCount())
                {
                    mCurSelectIndex = lastIndex + 1;
                }
            }
        }
        else
        {
            mCurSelectIndex = 0;
        }

        UpdateCurAward();
    }

    protected virtual void UpdateCurAward()
    {
        if (mActivity == null)
        {
            return;
        }

        if (BatchAwardCell != null && mActivity.GetAwards() != null)
        {
            // An index out of range leaves the cell showing its previous award.
            if (mCurSelectIndex >= 0 && mCurSelectIndex < mActivity.GetAwards().Count)
            {
                BatchAwardCell.Index = mCurSelectIndex;
                BatchAwardCell.Init(mActivity.GetAwards()[mCurSelectIndex]);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (LeftTimeLabel != null && mActivity != null)
        {
            int iLeftTime = -1;
            if (mCurSelectIndex == 0 && mActivity.GetState() == UEWelfareActivity.ActivityState.Delay)
            {
                iLeftTime = mActivity.GetDelayLeftSeconds();
            }
            else
            {
                // One day per index ahead of the current award, minus today's elapsed seconds: one
                // index ahead at 20:00 gives 86400 − 72000 = 14400.
                iLeftTime = (mCurSelectIndex - mActivity.GetAwardIndex()) * UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds(true);
            }

            // Awards that are already open give zero or less, which clears the label.
            if (iLeftTime > 0)
            {
                LeftTimeLabel.text = UIUtility.TimeToString(iLeftTime);
            }
            else
            {
                LeftTimeLabel.text = string.Empty;
            }
        }
    }
}
