/*
 * Drives one row of a welfare award list. Init takes a BatchAward and pulls its parent activity.
 * It then fills the name, icon, condition text, VIP decoration, remaining-count text, prices and
 * currency icon, and finally calls the OnInitAward hook, which subclasses use to fill reward
 * cells. The award's state picks which AwardStates object is visible and which tween plays, and it
 * is stored in mState, which both button handlers read: the claim button only sends a request in
 * the Ungeted state, and the go-to button only acts in the Failed state. Buy-back activities take
 * a separate path that prices the award in effort reputation, topped up with cash.
 */
using System;
using UnityEngine;

/// <summary>
/// package类型派奖单行显示（包括单个奖励、两种奖励）
/// </summary>
public class DlgWelfareBatchAwardCellBase : DlgScrollCell
{
    /// <summary>
    /// 奖励名字
    /// </summary>
    public UILabel Name;

    /// <summary>
    /// 奖励名字集合
    /// </summary>
    public UILabel[] AwardNames;

	/// <summary>
	/// 奖励icon
	/// </summary>
	public UISprite Icon;

	/// <summary>
	/// 可以显示多个不同状态
	/// </summary>
	public GameObject[] AwardStates;
    
    /// <summary>
    /// 每个状态需要的tween序号
    /// </summary>
    public int[] AwardStatesTween;

	/// <summary>
	/// 领取奖励按钮
	/// </summary>
	public DlgButton GetPrizeBtn;

	/// <summary>
	/// 前往按钮
	/// </summary>
	public DlgButton GoToBtn;

    /// <summary>
    /// 装饰根
    /// </summary>
    public GameObject VipRoot;

    /// <summary>
    /// vip的文本
    /// </summary>
    public UILabel VipLabel;

    /// <summary>
    /// 左侧需要文本
    /// </summary>
    public UILabel NeedDesc;

    /// <summary>
    /// 按钮上文本
    /// </summary>
    public UILabel BtnLabel;

    /// <summary>
    /// 显示剩余可领取次数的文本
    /// </summary>
    public UILabel LeftNumLabel;

    /// <summary>
    /// 原价文本
    /// </summary>
    public UILabel OriPriceLabel;

    /// <summary>
    /// 现价价文本
    /// </summary>
    public UILabel PriceLabel;

    /// <summary>
    /// 货币icon
    /// </summary>
    public UISprite CashIcon;

    /// <summary>
    /// 可显示多个状态，表明该钻石是什么钻
    /// </summary>
    public GameObject[] VipStates;
    
    /// <summary>
    /// 是否允许多倍领取
    /// </summary>
    public bool AllowGetMultiPrize = false;

    /// <summary>
    /// 只有当状态发生变化时才播放tween
    /// </summary>
    public bool PlayOnlyStateChanged = true;

    /// <summary>
    /// mBatchAward
    /// </summary>
    protected UEWelfare.BatchAward mBatchAward = null;

    /// <summary>
    /// mState
    /// </summary>
    protected UEWelfare.BatchAwardState mState = UEWelfare.BatchAwardState.None;    
    
    /// <summary>
    /// 当前所属的父级活动
    /// </summary>
    protected UEWelfareActivity mActivity = null;

    /// <summary>
    /// OnInit
    /// </summary>
    public override void OnInit()
    {
        // The base setup runs first. The callbacks bound here read mState, mActivity and
        // mBatchAward, which keep their defaults until Init is called, so clicks before then send
        // no request.
        base.OnInit();

		if (GoToBtn != null)
		{
			GoToBtn.SetOnClickCallback(GoToBtnOnClick);
		}

		if (GetPrizeBtn != null)
		{
			GetPrizeBtn.SetOnClickCallback(GetPrizeBtnOnClick);
		}
    }

	/// <summary>
	/// GoToBtn被点击
	/// </summary>
	private void GoToBtnOnClick()
	{
        // The IsServerCentral check comes before any state check, so the notice shows even for
        // rows that are not in the Failed state.
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        //钻石 和 VIP领取
        if (mState == UEWelfare.BatchAwardState.Failed 
            && mActivity != null 
            && mBatchAward != null)
        {
            // Only a Failed row gets this far. VIP and open-server conditions buy the award
            // directly at its price, buy-back activities go through the reputation payment, and
            // every other condition follows the activity link for the award's charge ID.
            if (mActivity.GetCondition() == UEWelfare.WelfareCondition.COND_VIP || mActivity.GetCondition() == UEWelfare.WelfareCondition.COND_OPEN_SERVER)
            {
                DlgWelfareCashBuy.BuyWelfareByCash(mActivity, mBatchAward.GetPrice());
            }
            else if (mActivity.IsBuyBackActivity())
            {
                PayBuyBackActivity();
            }
            else
            {
                mActivity.DoLink(mBatchAward.GetChargeID());
            }
        }
	}

    /// <summary>
    /// 赎回活动
    /// </summary>
    private void PayBuyBackActivity()
    {
        // Nothing is offered when there is no treasure object, because the shortfall branch calls
        // it again inside its confirm callback.
        if (UEGlobal.GetHostTreasure() == null)
            return;

        // Passed by reference to CheckCash inside the shortfall confirm callback, which captures
        // this local.
        long unbindcost = 0;

        //赎回价
        long price = mBatchAward.GetPrice();

        int repu = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL);
        float ratio = UEDataUtil.GetSpecialIDConfig().cash_effortvalue_ratio;

        // Cash covers only the part of the price that reputation does not, rounded up. For
        // example, price 500, reputation 190 and ratio 8 give ceil(310 / 8) = ceil(38.75) = 39.
        // When reputation reaches the price, the need is 0.
        int CashNeed = (repu >= price) ? 0 : (int)Math.Ceiling( (float)((float)price - (float)repu) / ratio);

        // When reputation alone covers the price, the confirm text shows only the price, and OK
        // sends the command without any cash check.
        if(  repu >= price)
        {
            string msg = string.Format(UEGlobal.GetString("REPU_PAY_CONFIRM_WELFARE_BUY_BACK"), price);

            // The callback sends info1, cast to uint, to PayBuyBackActivity. The box is given
            // mBatchAward.GetBuyBackID() as its extra argument.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, (okay, info1, info2, info3) =>
            {
                if (DlgMsgBox.MB_BUTTON.OK == okay)
                {
                    UEC2SCmd.PayBuyBackActivity((uint)info1);
                }
            }, mBatchAward.GetBuyBackID(), null, null, false, false, false);
        }
        else
        {
            // When reputation falls short, the text shows both the price and the cash shortfall,
            // and OK sends the command only if CheckCash accepts CashNeed.
            string msg = string.Format(UEGlobal.GetString("REPU_PAY_CONFIRM_WELFARE_BUY_BACK2"), price, CashNeed);

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, (okay, info1, info2, info3) =>
            {
                if (DlgMsgBox.MB_BUTTON.OK == okay)
                {
                    //获取需要的元宝数量
                    //减去元宝数量
                    if (UEGlobal.GetHostTreasure().CheckCash(CashNeed, ref unbindcost, false, true))
                    {
                        UEC2SCmd.PayBuyBackActivity((uint)info1);
                    }
                }
            }, mBatchAward.GetBuyBackID(), null, null, false, false, false);
        }
    }

	/// <summary>
	/// GetPrizeBtn被点击
	/// </summary>
	private void GetPrizeBtnOnClick()
	{
        RequestGetPrize();
	}

    /// <summary>
    /// 请求领取奖励
    /// </summary>
    public void RequestGetPrize()
    {
        // Only an Ungeted row asks the server. With AllowGetMultiPrize set, the request lists
        // every unclaimed index the activity reports, so one click claims them all. Otherwise it
        // lists just this cell's Index, which ties the cell's list position to the award index
        // sent.
        if (mState == UEWelfare.BatchAwardState.Ungeted)
        {
            if (mBatchAward != null && mActivity != null)
            {
                if (AllowGetMultiPrize)
                {
                    UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), mActivity.GetUngetedAwardsIndex());
                }
                else
                {
                    UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), new int[] { Index });
                }
            }
        }
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="batchAward"></param>
    public void Init(UEWelfare.BatchAward batchAward)
    {
        // The field is assigned before the null check, so a null award clears mBatchAward but
        // leaves every label, state object and mState as they were.
        mBatchAward = batchAward;
        if (mBatchAward == null) return;

        // An award with no parent activity also stops here, after mBatchAward has already been
        // replaced.
        mActivity = mBatchAward.GetActivity();
        if (mActivity == null) return;

        SetName(mBatchAward.GetName());

        if (Icon != null)
        {
            UEUITools.SetSpriteName(Icon, mBatchAward.GetIcon());
        }

        if (BtnLabel != null)
        {
            BtnLabel.text = mActivity.GetCondBtnText();
        }

        if (NeedDesc != null)
        {
            // The activity's left-side text is a format string whose placeholder takes the award's
            // required condition value.
            NeedDesc.text = string.Format(mActivity.GetCondLeftDesc(), mBatchAward.GetCondNeedValue());
        }

        UEWelfare.BatchAwardState newState = mBatchAward.GetState();

        // The enum's integer value indexes both AwardStates and AwardStatesTween, so both arrays
        // must be laid out in enum order.
        int newStateIndex = (int)newState;

        ShowAwardStates(newStateIndex);

        //状态发生了改变
        if (mState != UEWelfare.BatchAwardState.None && mState != newState)
        {
            // A change is only recognised once a previous state is known; on the first Init mState
            // is None, so OnStateChanged is skipped. A move from Ungeted to another state fires
            // both OnStateChanged and the tween. A repeat of the same state fires nothing, unless
            // PlayOnlyStateChanged is false, in which case the tween replays on every Init.
            OnStateChanged(newState);

            PlayStateTween(newState);
        }
        else if (!PlayOnlyStateChanged)
        {
            PlayStateTween(newState);
        }

        // Stored after the comparison above, so the next Init compares against this call's state;
        // both click handlers also read it.
        mState = newState;
        
        //VIP
        if (VipRoot != null)
        {
            // The decoration shows only for a positive double-VIP level, while VipLabel below is
            // filled regardless.
            VipRoot.SetActive(mBatchAward.GetDoubleVipLevel() > 0);
        }

        if (VipLabel != null)
        {
            string str = string.Format(UEGlobal.GetString("WELFARE_DOUBLE_VIP"), mBatchAward.GetDoubleVipLevel());

            VipLabel.text = UIUtility.FormatVipText(str);
        }

        // Buy-back rows show the remaining count instead of VIP states. Other rows need VIP info;
        // without it, VipStates and LeftNumLabel keep their old contents.
        if (mActivity.IsBuyBackActivity())
        {
            ShowBuyBackLeftTimes();
        }
        else if (UEGlobal.GetVipInfo() != null)
        {
            // A positive difference means the award asks for a higher VIP level than the player
            // has. For example, award VIP 5 and player VIP 3 give 2, which selects VipStates[2]
            // with the red remaining-count text.
            ShowVipStates(mBatchAward.GetCurVip() - UEGlobal.GetVipInfo().VipLevel);
        }

        if (OriPriceLabel != null)
        {
            OriPriceLabel.text = mBatchAward.GetOriPrice().ToString();
        }

        if (PriceLabel != null)
        {
            PriceLabel.text = mBatchAward.GetPrice().ToString();
        }

        if (CashIcon != null)
        {
            if (mActivity.IsBuyBackActivity())
            {
                REPUTATION_CONFIG repu = UEDataUtil.GetReputationConfig();
                // The length check keeps the fixed index inside the reputation table; if it fails,
                // the icon is left unchanged.
                if (repu != null && repu.reputation_data.Length > 52)
                {
                    REPUTATION_CONFIG.ReputaionData effortRepu = repu.reputation_data[52];
                    if (CashIcon != null)
                    {
                        UEUITools.SetSpriteName(CashIcon, UIUtility.GetIconName(effortRepu.repu_icon));
                    }
                }                
            }
            else
            {
                //“common_ico_diamond_blue”为绑定钻
                UEUITools.SetSpriteName(CashIcon, mActivity.CanCostBindCash() ? "common_ico_diamond_blue" : "common_ico_diamond_gold");
            }
        }

        // Runs last, so subclass overrides see mBatchAward, mActivity and mState already set.
        OnInitAward();
    }

    /// <summary>
    /// 显示当前的状态值
    /// </summary>
    /// <param name="stateIndex"></param>
    public void ShowAwardStates(int stateIndex)
    {
        // Every other entry is hidden first and the matching one is shown, so an out-of-range
        // index leaves all of them hidden; null entries are skipped.
        if (AwardStates != null)
        {
            for (int i = 0; i < AwardStates.Length; i++)
            {
                if (AwardStates[i] != null && stateIndex != i)
                {
                    AwardStates[i].SetActive(false);
                }
            }

            if (stateIndex >= 0 && stateIndex < AwardStates.Length)
            {
                if (AwardStates[stateIndex] != null)
                {
                    AwardStates[stateIndex].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 显示当前的状态值
    /// 0 大于
    /// 1 等于
    /// 2 小于
    /// 
    /// 0：表示，玩家当前的VIP等级比batch要求的等级要大
    ///          这种情况在领币时，根本不需要区分。按顺序领取
    /// 
    /// 1：表示，玩家当前的VIP等级和batch要求的等级相等
    ///          需要直接提请玩家的注意全部领取一次
    ///          
    /// 2：表示，玩家当前的VIP等级比batch要求的等级要小
    ///          显示剩余次数需要红色特别提示
    /// </summary>
    /// <param name="vipDiff"></param>
    public void ShowVipStates(int vipDiff)
    {
        // The three branches cover every integer, so stateIndex and leftNum are always reassigned.
        // The player-above case clears the count text.
        int stateIndex = 0;

        string leftNum = string.Empty;
        if (vipDiff < 0)
        {
            stateIndex = 0;
            leftNum = string.Empty;
        }
        else if (vipDiff == 0)
        {
            stateIndex = 1;
            leftNum = string.Format(UEGlobal.GetString("WELFARE_EQUAL_TO_CUR_VIP_LEFT_NUMBER"), mBatchAward.GetNumber());
        }
        else if (vipDiff > 0)
        {
            stateIndex = 2;
            leftNum = string.Format(UEGlobal.GetString("WELFARE_GREATER_THAN_CUR_VIP_LEFT_NUMBER"), mBatchAward.GetNumber());
        }

        if (LeftNumLabel != null)
        {
            LeftNumLabel.text = leftNum;
        }

        if (VipStates != null)
        {
            for (int i = 0; i < VipStates.Length; i++)
            {
                if (VipStates[i] != null && stateIndex != i)
                {
                    VipStates[i].SetActive(false);
                }
            }

            if (stateIndex >= 0 && stateIndex < VipStates.Length)
            {
                if (VipStates[stateIndex] != null)
                {
                    VipStates[stateIndex].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 当状态改变的时候
    /// </summary>
    /// <param name="newState"></param>
    protected virtual void OnStateChanged(UEWelfare.BatchAwardState newState)
    {
    }

    /// <summary>
    /// 播放状态Tween
    /// </summary>
    /// <param name="state"></param>
    protected virtual void PlayStateTween(UEWelfare.BatchAwardState state)
    {
        // A zero entry means no tween for that state; any other entry is passed to PlayTween on
        // this cell as the tween number.
        if (AwardStatesTween != null)
        {
            int stateIndex = (int)state;
            if (stateIndex >= 0 && stateIndex < AwardStatesTween.Length)
            {
                if (AwardStatesTween[stateIndex] != 0)
                {
                    UEUITools.PlayTween(this, AwardStatesTween[stateIndex]);
                }
            }
        }
    }

    /// <summary>
    /// 初始化奖励项
    /// </summary>
    protected virtual void OnInitAward()
    {
    }

    /// <summary>
    /// 初始化某个奖励项
    /// </summary>
    /// <param name="awardCell"></param>
    /// <param name="award"></param>
    protected void InitAwardCell(DlgAwardCell awardCell, UEWelfare.Award award)
    {
        if (awardCell != null && award != null)
        {
            // The award's ID is cast to uint for the cell, and its type and amount are passed as
            // they are.
            awardCell.InitAward(award.GetAwardType(), award.awardAmount, (uint)award.awardID);
        }
    }

    /// <summary>
    /// GetBatchAward
    /// </summary>
    /// <returns></returns>
    public UEWelfare.BatchAward GetBatchAward()
    {
        return mBatchAward;
    }

    /// <summary>
    /// ClearName
    /// </summary>
    public void ClearName()
    {
        SetName(string.Empty);
    }

    /// <summary>
    /// SetName
    /// </summary>
    /// <param name="name"></param>
    private void SetName(string name)
    {
        // The same text goes to Name and to every AwardNames label, so ClearName empties all of
        // them together.
        if (Name != null)
        {
            Name.text = name;
        }

        if (AwardNames != null)
        {
            for (int i = 0; i < AwardNames.Length; i++)
            {
                if (AwardNames[i] != null)
                {
                    AwardNames[i].text = name;
                }
            }
        }
    }

    /// <summary>
    /// 显示赎回活动的剩余次数
    /// </summary>
    private void ShowBuyBackLeftTimes()
    {
        if (LeftNumLabel != null)
        {
            // The count comes from the award's GetNumber, the same value the VIP texts use.
            LeftNumLabel.text = string.Format(UEGlobal.GetString("WELFARE_BUY_BACK_LEFT_NUMBER"), mBatchAward.GetNumber());
        }
    }
}
