/*
 * Shows the welfare package's activities as pages of a scroll view, with one activity per cell, a
 * tab grid and previous/next buttons. The buttons change mCurrentIndex and then scroll to it. When
 * the scroll view's auto-align finishes, OnScrollActivityFinished commits the index and
 * UpdateCurrentShow sets button visibility and the tab selection. A tab click only scrolls and
 * lets the same callback update the index. The no-more-pop check box writes a static flag in
 * UEWelfareUtil.
 */
using UnityEngine;

public class DlgWelfarePackage : DlgPanel
{
    #region UI

    // 前一个按钮
    public DlgButton PreBtn;

    // 后一个按钮
    public DlgButton NextBtn;

    public DlgCheckBox NoMorePopBtn;
    public DlgScrollView ActivityScrollView;

    public DlgGridView CurTabScrollview;
    #endregion

    #region 数据

    // 大礼包里的活动
    private UEWelfareActivity[] mActivities;

    // 活动的个数
    private int mActivityCount;

    // 当前显示活动的索引
    private int mCurrentIndex;
    #endregion

    #region 生命期函数

    public override void OnInit()
    {
        base.OnInit();
        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(PreBtnOnClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(NextBtnOnClick);
        }
        if (NoMorePopBtn != null)
        {
            NoMorePopBtn.SetOnCheckCallback(NoMorePopBtnOnCheck);
            // The checked state starts as the inverse of IsAlwaysPopWelfarePackage.
            NoMorePopBtn.SetChecked(!UEWelfareUtil.IsAlwaysPopWelfarePackage(), true);
        }
        if (ActivityScrollView != null)
        {
            ActivityScrollView.SetAutoAlignFinishCallback(OnScrollActivityFinished);
        }

        if (UEGlobal.GetWelfareMan() != null)
        {
            UEWelfareActivity[] actArray = UEGlobal.GetWelfareMan().GetWelfarePackage();
            InitActivities(actArray);
        }
    }

    /// <summary>
    /// A null or empty array hides the panel and leaves the count and index as they were.
    /// </summary>
    public void InitActivities(UEWelfareActivity[] activities)
    {
        mActivities = activities;
        if (mActivities == null || mActivities.Length == 0)
        {
            Hide();
            return;
        }

        mActivityCount = mActivities.Length;
        mCurrentIndex = 0;

        OnInitActivities();
    }

    private void OnInitActivities()
    {
        if (UEGlobal.GetWelfareMan() == null || mActivities == null || mActivities.Length == 0)
        {
            return;
        }

        if (ActivityScrollView != null)
        {
            ActivityScrollView.Init(mActivityCount, OnCreateActivityCell);
            ActivityScrollView.UpdateView();
        }
        if (CurTabScrollview != null)
        {
            CurTabScrollview.Init(mActivityCount, OnCreateTabCell, OnSelectTabCell);
            CurTabScrollview.UpdateView();
        }
        // Starts at index 0, as set by InitActivities.
        Scroll2CurrentActivity();
    }
    #endregion

    #region 活动切换
    private void Scroll2CurrentActivity()
    {
        // Out-of-range indexes are ignored, so an empty package never scrolls.
        if (mCurrentIndex < 0 || mCurrentIndex >= mActivityCount)
        {
            return;
        }
        if (ActivityScrollView != null)
        {
            ActivityScrollView.ScrollToCell(mCurrentIndex);
        }
    }

    private void UpdateCurrentShow()
    {
        if (mActivities == null || mActivities.Length == 0)
        {
            return;
        }
        if (mCurrentIndex < 0 || mCurrentIndex >= mActivityCount)
        {
            return;
        }
        if (PreBtn != null)
        {
            PreBtn.Show(mCurrentIndex > 0);
        }
        if (NextBtn != null)
        {
            // The buttons hide at the ends: with 3 activities, index 0 hides previous and index 2
            // hides next.
            NextBtn.Show(mCurrentIndex < mActivityCount - 1);
        }
        if (CurTabScrollview != null)
        {
            CurTabScrollview.SelectCell(mCurrentIndex);
        }
    }
    #endregion

    #region 按钮相应
    void PreBtnOnClick()
    {
        if (mActivityCount == 0)
        {
            return;
        }
        // Wraps around: with 3 activities, index 0 goes to 2.
        mCurrentIndex = (mCurrentIndex - 1 + mActivityCount) % mActivityCount;
        Scroll2CurrentActivity();
    }

    void NextBtnOnClick()
    {
        if (mActivityCount == 0)
        {
            return;
        }
        // Wraps around: with 3 activities, index 2 goes to 0.
        mCurrentIndex = (mCurrentIndex + 1) % mActivityCount;
        Scroll2CurrentActivity();
    }

    void NoMorePopBtnOnCheck(bool isChecked)
    {
        if (isChecked)
        {
            // Checking the box stops the package from popping again; unchecking turns popping back
            // on.
            UEWelfareUtil.IsNeedPopWelfarePackage = false;
        }
        else
        {
            UEWelfareUtil.IsNeedPopWelfarePackage = true;
        }

    }
    #endregion

    #region GridView 管理函数

    void OnCreateActivityCell(DlgGridCell cell, int index)
    {
        DlgWelfarePackageCell welfarePackagecell = cell as DlgWelfarePackageCell;
        if (welfarePackagecell != null)
        {
            welfarePackagecell.Init(mActivities[index]);
        }
    }

    void OnScrollActivityFinished(int index)
    {
        // Only in-range indexes update the current page.
        if (index >= 0 && index < mActivityCount)
        {
            mCurrentIndex = index;
            UpdateCurrentShow();
        }
    }

    void OnCreateTabCell(DlgGridCell cell, int index)
    {
    }

    void OnSelectTabCell(DlgGridCell cell, int index)
    {
        ActivityScrollView.ScrollToCell(index);
    }

    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public UEWelfareActivity[] GetActivityArray()
    {
        return mActivities;
    }
    #endregion
}
