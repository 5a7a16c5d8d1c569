/*
 * Decides once, in the constructor, whether the UI uses phone layout, from the screen's
 * width-to-height ratio and, on mobile, the screen size. IsOnMobileDevice returns true, so the
 * mobile branch is the one taken; IsPhone returns the stored result.
 */
using UnityEngine;

public class UIAdapter
{
    //=========================PAD/PHONE手机判断与适配=====================================
    private const float PAD_PHONE_SCREEN_SIZE = 6.5f;
    private const float PAD_PHONE_WH_RATIO = 1.6f;//判定为手机的宽高比阀值
    private const float PAD_PHONE_WH_RATIO_DIFF_MIN = 0.01f;//判定为手机的宽高比最小误差
    private float mWidthHeightRatio = 0f;
    private bool mIsPhone = false;
    private float mScreenSize = 0;

    public UIAdapter()
    {
        // Casting both sides avoids integer division, which would drop the fraction.
        mWidthHeightRatio = (float)Screen.width / (float)Screen.height;
        if (IsOnMobileDevice())
        {
            mScreenSize = UEUITools.GetScreenSize();
            // A size of 6.5 or more counts as a pad whatever the ratio.
            if (mScreenSize >= PAD_PHONE_SCREEN_SIZE)
            {
                mIsPhone = false;
            }
            else
            {
                // The 0.01 tolerance keeps near-1.6 screens as phones: 1599/1000 = 1.599 ≥ 1.59.
                mIsPhone = mWidthHeightRatio >= PAD_PHONE_WH_RATIO - PAD_PHONE_WH_RATIO_DIFF_MIN;
            }
        }
        else
        {
            if (UEPlatform.Platform.EnableUIAdapterOnPC)
            {
                mIsPhone = mWidthHeightRatio >= PAD_PHONE_WH_RATIO - PAD_PHONE_WH_RATIO_DIFF_MIN;
            }
            else
            {
                mIsPhone = false;
            }
        }
    }

    public bool IsPhone()
    {
        return mIsPhone;
    }

    public bool IsOnMobileDevice()
    {
        return true;
    }

}
