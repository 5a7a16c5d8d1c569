/*
 * Scratch-card panel built on the cash-buy panel: buying grants a card, scratching reveals the
 * award, and the prize is claimed when scratching finishes. The DlgTextureEraser reports
 * ShowUnderlay, ClearBegin and ClearFinish through EraserEventCallback. OnInitActivity rebuilds
 * the display from the activity's first ungotten award, its remaining buys and whether the eraser
 * already fired its finish callback. A buy clears the award cell's name, and the pay hook then
 * shows the after-buy objects with their tween.
 */
using UnityEngine;
/// <summary>
/// 刮刮卡面板
/// </summary>
public class DlgWelfareEraser : DlgWelfareCashBuy
{
    #region 逻辑参数
    /// <summary>
    /// Tween IDs passed to UEUITools.PlayTween for finish, buy and no-buys-left.
    /// </summary>
    public int PlayTweenIDOnFinish = 1;
    public int PlayTweenIDOnBuy = 2;
    public int PlayTweenIDOnNoTimeLeft = 3;
    public UILabel LeftTimes;
	public DlgWelfareBatchAwardCell CurVipBatchAwardCell;
    public DlgTextureEraser dlgEraser;
    public GameObject[] FinishObjs;
    public GameObject[] UnfinishObjs;
    public GameObject ShowAwardObj;
    public GameObject AfterBuyObj;
    public GameObject BuyTipObj;
    public UILabel BuyLabel;
    /// <summary>
    /// Zero or less claims the prize at once on finish; a positive value delays the claim by that
    /// many seconds.
    /// </summary>
    public float GetPrizeDelayTimeOnFinish = 0f;
    public Transform EffectNodeOnFinish;
    public string EffectPathOnFinish;

    /// <summary>
    /// The activity's first ungotten award, set by OnInitActivity; null means nothing is left to
    /// scratch.
    /// </summary>
    UEWelfare.BatchAward mCurAward;
    #endregion

    #region 生命期函数

    public override void OnInit()
    {
        base.OnInit();
        if (CurVipBatchAwardCell != null)
        {
            // The award stays hidden until the eraser reports that its underlay is shown.
            CurVipBatchAwardCell.Show(false);
        }
        if (dlgEraser != null)
        {
            dlgEraser.Init(EraserEventCallback);
        }
        ShowBuyAgain(false);
    }
    #endregion

    #region 事件委托处理

    void EraserEventCallback(DlgTextureEraser.EraserEvent eraserEvent)
    {
        switch (eraserEvent)
        {
            case DlgTextureEraser.EraserEvent.ShowUnderlay:
                {
                    if (CurVipBatchAwardCell != null)
                    {
                        CurVipBatchAwardCell.Show(true);
                    }
                    break;
                }
            case DlgTextureEraser.EraserEvent.ClearFinish:
                {
                    HandleClearFinish();
                    break;
                }
            case DlgTextureEraser.EraserEvent.ClearBegin:
                {
                    ShowAfterBuy(false);
                    break;
                }
            default:
                break;
        }
    }
    
    void HandleClearFinish()
    {
        if (GetPrizeDelayTimeOnFinish <= 0 )
        {
            GetPrize();
        }
        else
        {
            // Unity's Invoke finds the method by name, so renaming GetPrize would silently stop
            // the delayed claim.
            Invoke("GetPrize", GetPrizeDelayTimeOnFinish);
        }
        ShowAward(true);
        
        UEUITools.PlayTween(this, PlayTweenIDOnFinish, true);

        if (EffectNodeOnFinish != null && !string.IsNullOrEmpty(EffectPathOnFinish))
        {
            // Old effects are removed first so that repeated finishes do not stack them.
            UEMonoTools.DestroyAllChildren(EffectNodeOnFinish.gameObject);
            UEGlobal.GetUIMan().AddEffect(EffectPathOnFinish, EffectNodeOnFinish, null, null);
        }

        int leftTimes = mActivity.GetRandomBuyLeftTimes ();
        // Once the last buy is used, the finish objects replace the unfinished ones and the
        // no-time tween plays.
        if (leftTimes <= 0)
        {
            ShowFinishObjs(true, false);
            UEUITools.PlayTween(this, PlayTweenIDOnNoTimeLeft, true);
        }
	}

    void GetPrize()
    {
        // Reads mCurAward when it runs, so a delayed call sees any value set by a later
        // OnInitActivity.
        if (CurVipBatchAwardCell != null && mCurAward != null)
        {
            CurVipBatchAwardCell.RequestGetPrize();
        }
    }
    #endregion

    #region 数据更新
    protected override void OnInitActivity()
    {
        base.OnInitActivity();
        if (mActivity != null)
        {
            if (LeftTimes != null)
            {
                LeftTimes.text = string.Format(UEGlobal.GetString("WELFARE_RANDOM_LEFT_NUMBER"), mActivity.GetRandomBuyLeftTimes());
            }
            if (CostLabel != null)
            {
                CostLabel.text = mActivity.GetPrice().ToString();
            }

            mCurAward = mActivity.GetFirstUngetedAward();
            if (CurVipBatchAwardCell != null && mCurAward != null)
			{
                CurVipBatchAwardCell.Init();
                CurVipBatchAwardCell.Index = mActivity.GetFirstUngetedAwardIndex();
                CurVipBatchAwardCell.Init(mCurAward);
			}

            //建立刮刮卡是否能进入Finish状态
            bool hasFinishLastTime = dlgEraser.HasInvokeFinishCallback();
            // There are three display states. With an award waiting, the eraser is enabled and
            // reset and the award is hidden. With nothing bought yet, the eraser is disabled and
            // the buy tip is shown. With a card already scratched, the last award stays visible
            // and the button reads buy again.
            if (mCurAward != null)
			{
                dlgEraser.SetEnable(true);
                dlgEraser.Reset();
                ShowBuyTip(false);
                ShowAward(false);
			}
            else if(!hasFinishLastTime)
			{
                dlgEraser.SetEnable(false);
                ShowBuyTip(true);
                ShowAward(false);
			}
			else 
			{
                ShowBuyTip(false);
                ShowAward(true);
                ShowBuyAgain(true);
            }
            // The second choice depends on remaining buys. For example, with 2 buys left and no
            // award pending, the unfinished objects show and the after-buy objects are hidden.
            // With no buys left and a finished card, the finish objects stay as HandleClearFinish
            // set them.
            if (mActivity.GetRandomBuyLeftTimes() <= 0)
            {
                ShowAfterBuy(false);
                if (!hasFinishLastTime)
                {
                    if (mCurAward != null)
                    {
                        ShowFinishObjs(false, false);
                    }
                    else
                    {
                        ShowFinishObjs(true, false);
                    }
                }
            }
            else
			{
                if (mCurAward != null)
                {
                    ShowFinishObjs(false, false);
                    ShowAfterBuy(true);
                }
				else 
				{
                    ShowFinishObjs(false, true);
                    ShowAfterBuy(false);
				}
            }
        }
    }

    void ShowBuyTip(bool isShow)
    {
        if (BuyTipObj != null)
        {
            BuyTipObj.SetActive(isShow);
        }
    }

    void ShowFinishObjs(bool isShowFinish, bool isShowUnfinish)
    {
        if (FinishObjs != null)
        {
            for (int i = 0; i < FinishObjs.Length; i++)
            {
                if (FinishObjs[i] != null)
                {
                    FinishObjs[i].SetActive(isShowFinish);
                }
            }
            for (int i = 0; i < UnfinishObjs.Length; i++)
            {
                if (UnfinishObjs[i] != null)
                {
                    UnfinishObjs[i].SetActive(isShowUnfinish);
                }
            }
        }
    }
    #endregion

    #region 按钮相应
    protected override void PreviewBtnOnClick()
    {
		if (mActivity != null) {
			Close();
			// Opens the preview by type rather than by the activity's award panel name.
			DlgWelfareBase panel = UEGlobal.GetUIMan().OpenDialog<DlgWelfareEraserPreview> (false);
			if (panel != null) {
				panel.InitActivity (mActivity);
			}
		}
    }

    protected override void OnPayActivityAward()
    {
        base.OnPayActivityAward();
        ShowAfterBuy(true);
    }

    void ShowAward(bool isShow)
    {
        if (ShowAwardObj != null)
        {
            ShowAwardObj.SetActive(isShow);
        }
    }
    void ShowAfterBuy(bool isShow)
    {
        if (AfterBuyObj != null)
        {
            AfterBuyObj.SetActive(isShow);
        }
        // The buy tween plays every time the after-buy objects are shown, including from
        // OnInitActivity.
        if (isShow)
        {
            UEUITools.PlayTween(this, PlayTweenIDOnBuy, true);
        }
    }

    void ShowBuyAgain(bool isBuyAgain)
    {
        if (BuyLabel != null)
        {
            if (isBuyAgain)
            {
                BuyLabel.text = UEGlobal.GetString("WELFARE_RANDOM_BUY_AGAIN");
            }
            else
            {
                BuyLabel.text = UEGlobal.GetString("WELFARE_RANDOM_BUY");
            }
        }
    }

    protected override void BuyBtnOnClick()
    {
        base.BuyBtnOnClick();
        if (CurVipBatchAwardCell != null)
        {
            // Runs after the base call returns, whether the purchase went through, failed the cash
            // check or is still awaiting confirmation.
            CurVipBatchAwardCell.ClearName();
        }
    }
    #endregion
}
