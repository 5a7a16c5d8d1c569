/*
 * Calendar cell for the sign-in dialog. It labels itself with the server month and its day, can
 * show a today mark, and scrolls its scroll view to itself when asked or when its award becomes
 * claimed.
 */
using UnityEngine;
using System;

public class DlgWelfareSignInCell : DlgWelfareBatchAwardCellSingle
{
    public UILabel DateLabel;
    public GameObject TodayMarkObj;

    protected override void OnInitAward()
    {
        base.OnInitAward();

        if (DateLabel != null)
        {
            DlgWelfareSignIn signIn = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
            if (signIn != null)
            {
                // The dialog's blank cells are subtracted, so index 7 with 3 blanks is day 5.
                int day = Index + 1 - signIn.GetEmptyCount();
                DateLabel.text = string.Format(UEGlobal.GetString("STRING_DATE_MONTH_DAY"), UETimeUtil.GetServMonth(true), day);
            }
        }
    }

    protected override void OnStateChanged(UEWelfare.BatchAwardState newState)
    {
        base.OnStateChanged(newState);

        if (newState == UEWelfare.BatchAwardState.Geted)
        {
            ShowSignInCell();
        }
    }

    public void ShowSignInCell()
    {
        // Scrolls only when the cell is off screen.
        if (!IsInView())
        {
            DlgScrollView parentScrollView = ParentView as DlgScrollView;
            if (parentScrollView != null)
            {
                parentScrollView.ScrollToCell(Index);
            }
        }
    }

    public void ShowTodayMark(bool isShow)
    {
        if (TodayMarkObj != null)
        {
            TodayMarkObj.SetActive(isShow);
        }
    }
}
