/*
 * Lists the accumulated sign-in rewards. It finds the open sign-in dialog and reads an activity ID
 * from the second parameter of that dialog's activity. It loads that activity through the
 * multi-award base and writes each reward's required count on the cell's first label.
 */
using UnityEngine;

public class DlgWelfareSignInAccumulate : DlgWelfareMultiAward
{
    private UEWelfareActivity mSignInActivity;

    public override void OnInit()
    {
        base.OnInit();

        DlgWelfareSignIn signIn = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
        if (signIn != null)
        {
            mSignInActivity = signIn.GetActivity();
        }

        // A second parameter of 0 or less means there is no linked activity, and the dialog is
        // left without one.
        if (UEGlobal.GetWelfareMan() != null && mSignInActivity != null && mSignInActivity.GetParam2() > 0)
        {
            InitActivity(UEGlobal.GetWelfareMan().GetActivityByID(mSignInActivity.GetParam2()));
        }
    }

    protected override void OnCreateWelfareCell(DlgGridCell cell, int index)
    {
        base.OnCreateWelfareCell(cell, index);

        DlgWelfareBatchAwardCell weflareCell = cell as DlgWelfareBatchAwardCell;
        if (weflareCell != null)
        {
            UILabel label = weflareCell.GetCellComponent<UILabel>(0);
            if (label != null)
            {
                if (weflareCell.GetBatchAward() != null)
                {
                    DlgWelfareSignIn signIn = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
                    if (signIn != null)
                    {
                        label.text = weflareCell.GetBatchAward().GetCondNeedValue().ToString();
                    }
                }
            }
        }
    }
}
