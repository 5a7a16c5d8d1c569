/*
 * Shows the VIP reward for the player's current level and for the next one. Once the activity is
 * set, it shows one of four groups of objects depending on which of the two awards exist. It then
 * fills each existing award cell and binds a preview button that opens the multi-award preview for
 * the same activity.
 */
using UnityEngine;

public class DlgWelfareVipLimit : DlgWelfareBase
{
    public DlgWelfareBatchAwardCell CurVipBatchAwardCell;
    public DlgWelfareBatchAwardCell NextVipBatchAwardCell;

    public DlgButton PreviewBtn;

    public GameObject[] NoneStateObjs;
    public GameObject[] CurOnlyStateObjs;
    public GameObject[] NextOnlyStateObjs;
    public GameObject[] BothStateObjs;

    /// <summary>
    /// The four groups in AwardShowState order, so an enum value indexes its own group.
    /// </summary>
    private GameObject[][] mAwardStateObjs;

    public enum AwardShowState
    {
        None = 0,
        CurOnly,
        NextOnly,
        Both,
    }

    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (UEGlobal.GetWelfareMan() == null || mActivity == null || mActivity.GetAwards() == null)
        {
            return;
        }

        if (PreviewBtn != null)
        {
            PreviewBtn.SetOnClickCallback(PreviewBtnOnClick);
        }

        mAwardStateObjs = new GameObject[][]{NoneStateObjs, CurOnlyStateObjs, NextOnlyStateObjs, BothStateObjs};

        UEWelfare.BatchAward curVipAward = mActivity.GetCurVipAward();
        UEWelfare.BatchAward nextVipAward = mActivity.GetNextVipAward();

        if (curVipAward != null)
        {
            if (nextVipAward != null)
            {
                ShowAwardState(AwardShowState.Both);
            }
            else
            {
                ShowAwardState(AwardShowState.CurOnly);
            }
        }
        else
        {
            if (nextVipAward != null)
            {
                ShowAwardState(AwardShowState.NextOnly);
            }
            else
            {
                ShowAwardState(AwardShowState.None);
            }
        }

        if (CurVipBatchAwardCell != null && curVipAward != null)
        {
            // The cell's parameterless Init runs before the award is set on it.
            CurVipBatchAwardCell.Init();
            CurVipBatchAwardCell.Init(curVipAward);
        }

        if (NextVipBatchAwardCell != null && nextVipAward != null)
        {
            NextVipBatchAwardCell.Init();
            NextVipBatchAwardCell.Init(nextVipAward);
        }
    }

    void ShowAwardState(AwardShowState state)
    {
        if (mAwardStateObjs != null)
        {
            int iState = (int)state;
            // Every object in every group is hidden first, then only the chosen group is shown, so
            // an object shared between groups ends up visible.
            for (int i = 0; i < mAwardStateObjs.Length; ++i)
            {
                if (mAwardStateObjs[i] != null)
                {
                    for (int j = 0; j < mAwardStateObjs[i].Length; ++j)
                    {
                        if (mAwardStateObjs[i][j] != null)
                        {
                            mAwardStateObjs[i][j].SetActive(false);
                        }
                    }
                }
            }

            // A value outside the four groups leaves everything hidden.
            if (iState >= 0 && iState < mAwardStateObjs.Length)
            {
                for (int i = 0; i < mAwardStateObjs[iState].Length; ++i)
                {
                    if (mAwardStateObjs[iState][i] != null)
                    {
                        mAwardStateObjs[iState][i].SetActive(true);
                    }
                }
            }
        }
    }

    private void PreviewBtnOnClick()
    {
        DlgWelfareVipLimitPreview preview = UEGlobal.GetUIMan().OpenDialog<DlgWelfareVipLimitPreview>();
        if (preview != null)
        {
            // Gives the preview this dialog's activity.
            preview.InitActivity(mActivity);
        }
    }
}
