/*
 * Shows a monthly sign-in calendar. The scroll view holds one blank cell for each weekday before
 * the server month's first day, followed by one cell per day, each filled from the activity's
 * award list. Its buttons sign in for today, buy a make-up sign-in for the first unclaimed day
 * after a cash check and a confirmation box, and open the accumulated sign-in dialog.
 * OnInitActivity refreshes the texts and the sign-in button, and Tick keeps the make-up button,
 * the cost colour and a red point current. The top background is loaded on init and released on
 * close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DlgWelfareSignIn : DlgWelfareBase
{
    public string TopBgPath = "Interface&Atlas&Textures&Texture_BG&Rename_Bg";

    public DlgScrollView SignInScrollView;

    public UILabel MonthTitle;
    public UILabel SignInTotalDay;

    public DlgButton AddUpBtn;

    public UILabel AddUpCost;
    public DlgButton PatchBtn;

    public DlgButton SignInBtn;

    public UITexture TopBg;

    /// <summary>
    /// Number of blank cells before day 1, taken from the weekday of the month's first day (Sunday
    /// gives 0, Saturday gives 6).
    /// </summary>
    private int mEmptyCount = 0;

    public override void OnInit()
    {
        base.OnInit();

        if (AddUpBtn != null)
        {
            AddUpBtn.SetOnClickCallback(AddUpBtnOnClick);
        }

        if (PatchBtn != null)
        {
            PatchBtn.SetOnClickCallback(PatchBtnOnClick);
        }

        if (SignInBtn != null)
        {
            SignInBtn.SetOnClickCallback(SignInBtnOnClick);
        }

        mEmptyCount = (int)UETimeUtil.GetServFirstDayInMonth(true).DayOfWeek;
        if (SignInScrollView != null)
        {
            // Total cells are blanks plus days: a 31-day month starting on a Wednesday gives 3 +
            // 31 = 34.
            SignInScrollView.Init(mEmptyCount + UETimeUtil.GetServDaysInMonth(true), OnCreateSignInCell);
            SignInScrollView.UpdateView();

            // Cell index of today: on day 5 with 3 blanks it is 5 - 1 + 3 = 7. ShowSignInCell
            // scrolls that cell into view if it is off screen.
            int index = UETimeUtil.GetServDay(true) - 1 + mEmptyCount;

            DlgWelfareSignInCell cell = SignInScrollView.GetCell(index) as DlgWelfareSignInCell;
            if (cell != null)
            {
                cell.ShowSignInCell();
            }
        }

        // The top background is requested only while no texture is set.
        if (null != TopBg && null == TopBg.mainTexture)
        {
            UEGlobal.GetUIAsset(TopBgPath, MapTextureLoaded);
        }
    }

    private void AddUpBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgWelfareSignInAccumulate>();
    }

    private void PatchBtnOnClick()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (mActivity != null && hostTreasure != null)
        {
            long lack = 0;
            // The cash is checked before the confirmation box opens and checked again in
            // SureCallBack once OK is pressed.
            if (hostTreasure.CheckCash(GetAddUpCostCash(), ref lack, false, true))
            {
                // The activity and the cost travel through the box as info1 and info2, which
                // SureCallBack reads back.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, String.Format(UEGlobal.GetString("WELFARE_PATCH_SIGN_IN_SURE"), GetAddUpCostCash()), null, SureCallBack, mActivity, GetAddUpCostCash());
            }
            
        }
    }

    void SureCallBack(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            UEWelfareActivity activity = info1 as UEWelfareActivity;
            // Unboxes the cost passed from PatchBtnOnClick, so info2 must hold an int.
            int cost = (int)info2;
            if (activity != null && hostTreasure != null)
            {
                long lack = 0;
                if (hostTreasure.CheckCash(cost, ref lack, false, true))
                {
                    // Claims the earliest unclaimed award index, which is the day being made up.
                    UEC2SCmd.CmdAcceptActivityAward(activity.GetID(), new int[] { activity.GetFirstUngetedAwardIndex() });
                }
            }
        }
    }

    private void SignInBtnOnClick()
    {
        if (mActivity != null)
        {
            // Award indices are zero-based days of the month, so on day 5 this claims index 4.
            UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), new int[] { UETimeUtil.GetServDay(true) - 1 });
        }
    }

    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        if (SignInScrollView != null)
        {
            SignInScrollView.UpdateViewOnly();
        }

        if (MonthTitle != null)
        {
            // The month title's string key ends in the server month number.
            MonthTitle.text = UEGlobal.GetString("WELFARE_SIGN_IN_MONTH_" + UETimeUtil.GetServMonth(true));
        }

        if (AddUpCost != null)
        {
            AddUpCost.text = GetAddUpCostCash().ToString();
        }

        if (SignInBtn != null && UEGlobal.GetWelfareMan() != null)
        {
            bool haveUngeted = UEGlobal.GetWelfareMan().CanSignInToday();

            SignInBtn.SetEnable(haveUngeted);
            SignInBtn.ShowRedPoint(haveUngeted, DlgButton.RedPointType.Yellow);
        }

        if (SignInTotalDay != null)
        {
            SignInTotalDay.text =String.Format(UEGlobal.GetString("WELFARE_TOTAL_SIGN_IN"), GetSignInTotolCount());
        }
    }

    void OnCreateSignInCell(DlgGridCell cell, int index)
    {
        // Without an activity, cells are left as they are.
        if (mActivity == null)
        {
            return;
        }

        DlgWelfareSignInCell signInCell = cell as DlgWelfareSignInCell;
        if (signInCell != null)
        {
            // Leading blanks get a null award and a hidden award cell.
            if (index < mEmptyCount)
            {
                signInCell.Init(null);
                if (signInCell.AwardCell != null)
                {
                    signInCell.AwardCell.Hide();
                }
            }
            else
            {
                if (signInCell.AwardCell != null)
                {
                    signInCell.AwardCell.Show();
                }

                // This is zero only for today's cell: on day 5 with 3 blanks, index 7 gives 5 - 1
                // - 4 = 0.
                int date = UETimeUtil.GetServDay(true) - 1 - (index - mEmptyCount);

                signInCell.ShowTodayMark(date == 0);

                List<UEWelfare.BatchAward> awards = mActivity.GetAwards();
                // Offset into the award list; days past the end of the list are not given an
                // award.
                int tempIndex = index - mEmptyCount;
                if (tempIndex >= 0 && tempIndex < awards.Count)
                {
                    signInCell.Init(awards[tempIndex]);
                }
            }
        }
    }

    /// <summary>
    /// The make-up cost is the activity's first parameter, or 0 without an activity.
    /// </summary>
    int GetAddUpCostCash()
    {
        if (mActivity != null)
        {
            return mActivity.GetParam1();
        }

        return 0;
    }

    protected override void Tick()
    {
        base.Tick();

        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        if (PatchBtn != null && UEGlobal.GetHostTreasure() != null && mActivity != null)
        {
            // Make-up is enabled only when an unclaimed day lies before today: on day 5 (today's
            // index 4), a first unclaimed index of 2 enables it.
            PatchBtn.SetEnable(mActivity.GetFirstUngetedAwardIndex() >= 0 && (mActivity.GetFirstUngetedAwardIndex() < UETimeUtil.GetServDay(true) - 1));
        }

         if (AddUpCost != null && UEGlobal.GetHostTreasure() != null)
         {
             long lack = 0;
             // The cost label turns red when the host cannot afford it.
             UIUtility.SetLabelRed(AddUpCost, !UEGlobal.GetHostTreasure().CheckCash(GetAddUpCostCash(), ref lack, true, false));
         }

         if (AddUpBtn != null) 
         {
             // The red point follows the separate accumulated sign-in activity, not this one.
             UEWelfareActivity curSigninActivity = UEGlobal.GetWelfareMan().GetAccSignInActivity();
             if (curSigninActivity != null)
             {
                 AddUpBtn.ShowRedPoint(curSigninActivity.HasUngetedAward(), DlgButton.RedPointType.Yellow);
             }
         }
    }

    public int GetSignInTotolCount()
    {
        if (mActivity != null)
        {
            // Days already signed are counted as awards in the Geted state.
            return mActivity.GetAwardCountByState(UEWelfare.BatchAwardState.Geted);
        }

        return 0;
    }

    /// <summary>
    /// Cells use this to turn their index into a day number.
    /// </summary>
    public int GetEmptyCount()
    {
        return mEmptyCount;
    }

    private void MapTextureLoaded(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        TopBg.mainTexture = obj as Texture;
    }

    public override void OnClose()
    {
        base.OnClose();

        if (TopBg != null)
        {
            TopBg.mainTexture = null;
            // The texture is released with the same callback it was requested with.
            UEUITools.ReleaseAsset(TopBgPath, MapTextureLoaded, true);
        }
    }
}
