/*
 * Runs a seven-day welfare page on top of the single-award dialog. On init it binds the previous
 * and next buttons and loads activity 6. Every change of selection then goes through
 * UpdateCurAward, which refreshes the base award cell, the arrow buttons, the day titles and the
 * day number. It also shows a not-allowed state for days that cannot be claimed yet and loads a
 * background texture for each day. The old background is released when a new path loads, unless
 * the loading dialog currently uses it, and OnClose releases the last one.
 */
using UnityEngine;

public class DlgWelfareSevenDays : DlgWelfareSingleOper
{
    /// <summary>
    /// State index passed to ShowAwardStates for a day that cannot be claimed yet.
    /// </summary>
    public const int BTN_NOT_ALLOWED_STATE_INDEX = 3;
    private static string LOADING_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme";
    public UILabel DayLabel;
    public DlgButton PreBtn;
    public DlgButton NextBtn;
    public UnityEngine.GameObject[] Titles;
    public int TitleTweenID = 0;

    public UITexture BgTexture;
    public string[] BgTextPaths;

    private string mCurTexPath;
    /// <summary>
    /// Number of days the arrows cycle through; it stays 7 unless OnInit finds an activity and
    /// reads its award count.
    /// </summary>
    private int mBatchAwardCount = 7;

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

        if (UEGlobal.GetWelfareMan() != null)
        {
            InitActivity(UEGlobal.GetWelfareMan().GetActivityByID(6)); // kActivityIdOfSevenDays
        }

        if (mActivity != null)
        {
            mBatchAwardCount = mActivity.GetAwardCount();
        }
    }

    private void PreBtnOnClick()
    {
        // The count is added before the modulo so that stepping back from 0 wraps to the last day,
        // e.g. (0 - 1 + 7) % 7 = 6.
        mCurSelectIndex = (mCurSelectIndex - 1 + mBatchAwardCount) % mBatchAwardCount;
        UpdateCurAward();
    }

    private void NextBtnOnClick()
    {
        mCurSelectIndex = (mCurSelectIndex + 1) % mBatchAwardCount;
        UpdateCurAward();
    }

    protected override void UpdateCurAward()
    {
        // The base puts the selected award into the cell first, so any not-allowed state set below
        // is applied after the cell's Init.
        base.UpdateCurAward();

        if (mActivity == null)
        {
            return;
        }

        if (mActivity.GetState() == UEWelfareActivity.ActivityState.OutofDate)
        {
            Hide();
        }

        if (PreBtn != null)
        {
            PreBtn.Show(mCurSelectIndex > 0);
        }

        if (NextBtn != null)
        {
            NextBtn.Show(mCurSelectIndex < mActivity.GetAwardCount() - 1);
        }

        if (Titles != null)
        {
            for (int i = 0; i < Titles.Length; ++i)
            {
                if (Titles[i] != null && (i != mCurSelectIndex))
                {
                    Titles[i].SetActive(false);
                }
            }

            if ((mCurSelectIndex >= 0) && (mCurSelectIndex < Titles.Length) && (Titles[mCurSelectIndex] != null))
            {
                Titles[mCurSelectIndex].SetActive(true);
                UEUITools.PlayTween(Titles[mCurSelectIndex], TitleTweenID, true, false);
            }
        }

        if (DayLabel != null)
        {
            DayLabel.text = (mCurSelectIndex + 1).ToString();
        }

        // Seconds until the selected day opens, with an 86400-second day: if the current award
        // index is 2, selecting index 4 at 10:00 gives 2 × 86400 − 36000 = 136800, which is more
        // than a day, so the claim is shown as not allowed.
        int iDiffGetSec = GetLeftSecond(mCurSelectIndex);
        if (iDiffGetSec > UETimeUtil.GetOneDayTotalSeconds())
        {
            BatchAwardCell.ShowAwardStates(BTN_NOT_ALLOWED_STATE_INDEX);
        }
        else if (mCurSelectIndex == 1 && mActivity.GetDelayLeftSeconds() > UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds(true))
        {
            // Day index 1 is also blocked while the delay still left is longer than the seconds
            // remaining in today.
            BatchAwardCell.ShowAwardStates(BTN_NOT_ALLOWED_STATE_INDEX);
        }

        if (BgTextPaths != null && mCurSelectIndex >= 0 && mCurSelectIndex < BgTextPaths.Length)
        {
            LoadTexture(BgTextPaths[mCurSelectIndex]);
        }
    }

    /// <summary>
    /// Without an activity it returns int.MaxValue, which the caller always treats as more than a
    /// day away.
    /// </summary>
    private int GetLeftSecond(int index)
    {
        if (mActivity != null)
        {
            return (index - mActivity.GetAwardIndex()) * UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds(true);
        }

        return int.MaxValue;
    }

    private void LoadTexture(string path)
    {
        // Reloads only when the path changes. The old texture is released unless the loading
        // dialog is showing that same path, so a texture shared with it stays loaded.
        if (string.IsNullOrEmpty(mCurTexPath) || mCurTexPath != path)
        {
            if (DlgLoading.GetCurTexturePath() != mCurTexPath)
            {
                BgTexture.mainTexture = null;
                UEUITools.ReleaseAsset(mCurTexPath, OnTextureLoaded, true);
            }

            mCurTexPath = path;
            UEGlobal.GetUIAsset(mCurTexPath, OnTextureLoaded);
        }
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed load leaves the current texture in place.
        if (obj == null)
        {
            return;
        }

        if (BgTexture != null)
        {
            BgTexture.mainTexture = obj as Texture;
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        if (!string.IsNullOrEmpty(mCurTexPath) && DlgLoading.GetCurTexturePath() != mCurTexPath)
        {
            BgTexture.mainTexture = null;
            UEUITools.ReleaseAsset(mCurTexPath, OnTextureLoaded, true);
        }

        // Clearing mCurTexPath makes LoadTexture fetch the texture again after the dialog reopens.
        if (BgTexture != null)
        {
            BgTexture.mainTexture = null;
            mCurTexPath = null;
        }
    }
}
