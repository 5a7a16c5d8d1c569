/*
 * Package page panel whose background comes from GetBgIcon(true), or an empty string without an
 * activity.
 */
using UnityEngine;

public class DlgWelfarePackageActivity : DlgWelfareSingleAward
{
    protected override string GetWelfareBg()
    {
        if (mActivity != null)
        {
            return mActivity.GetBgIcon(true);
        }
        return string.Empty;
    }
}
