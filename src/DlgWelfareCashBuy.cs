/*
 * Lets the player pay in-game cash for a welfare activity and shows its price. Buying goes through
 * the static BuyWelfareByCash. It checks the host's funds, may ask for confirmation, sends the pay
 * command, then runs the OnPayActivityAward hook that subclasses override. Preview closes this
 * panel and opens the activity's award panel with the same activity. OnInitActivity fills the
 * price label and picks the currency icon by whether bind cash may be spent.
 */
using UnityEngine;
using Regulus.Utility;

/// <summary>
/// 达成元宝购买劵面板
/// </summary>
public class DlgWelfareCashBuy : DlgWelfareBase
{
	public DlgButton	BuyBtn;
	public DlgButton	PreviewBtn;
	public UILabel		CostLabel;
	public UISprite		CashIcon;

    #region 生命期函数
    public override void OnInit()
    {
        base.OnInit();
        if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(BuyBtnOnClick);
        }
        if (PreviewBtn != null)
        {
            PreviewBtn.SetOnClickCallback(PreviewBtnOnClick);
        }
    }
    #endregion

    #region 按钮相应
    protected virtual void PreviewBtnOnClick()
    {
		if (mActivity != null) {
			Close();
		    DlgWelfareBase panel = DlgWelfareCell.OpenRefPanel (mActivity.GetRefAwardPanelName ());
            if (panel != null)
            {
                panel.InitActivity(mActivity);
            }
		}
    }

    protected virtual void BuyBtnOnClick()
    {
        if (mActivity != null)
        {
            BuyWelfareByCash(
                mActivity, 
                mActivity.GetPrice(), 
                OnPayActivityAward);
        }
    }

    /// <summary>
    /// Static so other panels can reuse it. Nothing happens when the activity or the host treasure
    /// is missing, or when CheckCash rejects the cost.
    /// </summary>
    static public void BuyWelfareByCash(UEWelfareActivity activity, int costCash, 
        System.Action onPayActivityAward = null)
    {
        if (activity != null && UEGlobal.GetHostTreasure() != null)
        {
            long BindCash = 0;
            if (UEGlobal.GetHostTreasure().CheckCash(costCash, ref BindCash, activity.CanCostBindCash(),true))
            {
                if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
                {
                    string content = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_WELFARE"), costCash);
                    // The activity ID and condition pass through the message box as info1 and
                    // info2 and are cast back in the callback, so their order and types must match
                    // the trailing arguments.
                    UEGlobal.PopupMsgBox(
                            DlgMsgBox.MB_STYLE.OK_CANCEL, content, string.Empty,
                            delegate(DlgMsgBox.MB_BUTTON whickBtn, object info1, object info2, object info3) {
                                if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                                {
                                    UEC2SCmd.PayActivityAward((uint)info1, (UEWelfare.WelfareCondition)info2);
                                    // On both paths the hook runs right after the pay command call
                                    // returns, not from any reply handler in this file. Cancel
                                    // skips both the command and the hook.
                                    if (onPayActivityAward != null)
                                    {
                                        onPayActivityAward();
                                    }
                                }
                            },
                            (uint)activity.GetID(), activity.GetCondition());
                }
                else
                {
                    UEC2SCmd.PayActivityAward((uint)activity.GetID(), activity.GetCondition());
                    if (onPayActivityAward != null)
                    {
                        onPayActivityAward();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses; DlgWelfareEraser overrides it to show its after-buy state.
    /// </summary>
    protected virtual void OnPayActivityAward()
    {
    }
    #endregion

    #region 数据更新
    protected override void OnInitActivity()
    {
        base.OnInitActivity();
        if (mActivity != null)
        {
            if (CostLabel != null)
            {
                CostLabel.text = mActivity.GetPrice().ToString();
            }
            if (CashIcon != null)
            {
                // The blue icon shows when bind cash may be spent and the gold one otherwise,
                // matching the flag passed to CheckCash.
                UEUITools.SetSpriteName(CashIcon, 
                    mActivity.CanCostBindCash() ? "common_ico_diamond_blue" : "common_ico_diamond_gold", 
                    UEUITools.SpriteSetType.None);
            }
        }
    }
    #endregion
}
