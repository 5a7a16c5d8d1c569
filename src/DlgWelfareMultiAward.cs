/*
 * Lists every award of an activity in a scroll view and offers a buy button that closes this panel
 * and opens the activity's buy panel. The button is shown for VIP or random-condition activities,
 * or when the player lacks qualification.
 */
using UnityEngine;

/// <summary>
/// 多物品选择面板
/// </summary>
public class DlgWelfareMultiAward : DlgWelfareBase
{
    public DlgScrollView BatchAwardScrollView;
    public DlgButton BuyBtn;

	#region 生命期函数
    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        // Nothing is built without the welfare manager, an activity or its award list.
        if (UEGlobal.GetWelfareMan() == null || mActivity == null || mActivity.GetAwards () == null)
        {
            return;
        }

        if (BatchAwardScrollView != null)
        {
            BatchAwardScrollView.Init(mActivity.GetAwards().Count, OnCreateWelfareCell);
			BatchAwardScrollView.UpdateView ();
			// Brings the activity's default award into view after the cells exist.
			BatchAwardScrollView.ScrollToCell (mActivity.GetDefaultShowAwardIndex (), false);
        }

		if (BuyBtn != null) {
			BuyBtn.SetOnClickCallback (BuyBtnOnClick);
			BuyBtn.Show (
				mActivity.GetCondition () == UEWelfare.WelfareCondition.COND_VIP
				|| mActivity.GetCondition () == UEWelfare.WelfareCondition.COND_RAND
                || !mActivity.HasQualification());
		}
    }
	#endregion

	#region 按钮相应
    void BuyBtnOnClick()
    {
        if (mActivity != null)
        {
            Close();
		    DlgWelfareBase panel = DlgWelfareCell.OpenRefPanel (mActivity.GetRefBuyPanelName ());
            if (panel != null)
            {
                panel.InitActivity(mActivity);
            }
        }
    }

	/// <summary>
	/// Virtual so that subclasses can fill cells differently. The index comes from the scroll view,
	/// which was sized to the award count.
	/// </summary>
	virtual protected void OnCreateWelfareCell(DlgGridCell cell, int index)
	{
		DlgWelfareBatchAwardCell batchAwardCell = cell as DlgWelfareBatchAwardCell;
		if (batchAwardCell != null)
		{
			batchAwardCell.Init(mActivity.GetAwards()[index]);
		}
	}
    #endregion
}
