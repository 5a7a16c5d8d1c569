/*
 * Shows one award of an activity in a standalone cell. Once the activity is set, it takes the
 * activity's single award, hides the cell if there is none, and initialises the cell with it.
 */
using UnityEngine;

public class DlgWelfareSingleAward : DlgWelfareBase
{
    public DlgWelfareBatchAwardCell BatchAwardCell;

    protected UEWelfare.BatchAward mBatchAward;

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

        if (UEGlobal.GetWelfareMan() == null || mActivity == null || mActivity.GetAwards() == null)
        {
            return;
        }

        mBatchAward = mActivity.GetSingleAward();

        if (BatchAwardCell != null)
        {
            // the cell stands alone, in no grid: its index is the award's, which its claim names
            BatchAwardCell.Index = mActivity.GetAwards().IndexOf(mBatchAward);
            // IndexOf gives -1 when the award is null or not in the list.
            BatchAwardCell.Show(mBatchAward != null);
            BatchAwardCell.Init(mBatchAward);
        }
    }
}
