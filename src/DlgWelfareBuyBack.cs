/*
 * Adds buy-back controls to the multi-award welfare panel. Whenever the base sets up or refreshes
 * the activity, the activity is cast to the buy-back type, and the buy-all and clear-all buttons
 * are enabled only while it has awards to show. Buy-all prices every award in effort reputation,
 * asks the player to confirm the cost plus any cash shortfall, and sends the request; clear-all
 * asks for confirmation and then sends the clear request. The effort reputation label is filled at
 * init and then refreshed once per counter period in Tick.
 */
using UnityEngine;
using System;

public class DlgWelfareBuyBack : DlgWelfareMultiAward
{    
    /// <summary>
    /// 清除所有按钮
    /// </summary>
    public DlgButton ClearAllBtn;

    /// <summary>
    /// 购买所有按钮
    /// </summary>
    public DlgButton BuyAllBtn;

    /// <summary>
    /// 赎回活动
    /// </summary>
    UEWelfareActivityBuyBack mBuyBackActivity = null;

    /// <summary>
    /// 声望按钮
    /// </summary>
    public DlgButton EffortBtn;

    /// <summary>
    /// 声望数量
    /// </summary>
    public UILabel EffortNum;

    /// <summary>
    /// OnInit
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (BuyAllBtn != null)
        {
            BuyAllBtn.SetOnClickCallback(BuyAllBtnOnClick);
        }

        if (ClearAllBtn != null)
        {
            ClearAllBtn.SetOnClickCallback(ClearAllBtnOnClick);
        }

        if (EffortBtn != null)
        {
            EffortBtn.SetOnClickCallback(EffortBtnOnClick);
        }

        // The counter fields are initialised before OnInit runs. With a period of 1000 fed
        // milliseconds by Tick, the reputation label refreshes about once a second.
        refreshCounter.pause = false;
        refreshCounter.period = peroid;
        refreshCounter.Reset(false);

        if (EffortNum != null)
        {
            EffortNum.text = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL).ToString();
        }
    }

    /// <summary>
    /// OnInitActivity
    /// </summary>
    protected override void OnInitActivity()
    {
        base.OnInitActivity();
        
        //赎回活动
        mBuyBackActivity = mActivity as UEWelfareActivityBuyBack;

        // The as-cast yields null for any activity that is not a buy-back one, and SetBtnsState
        // then leaves both buttons as they are.
        SetBtnsState();
    }

    /// <summary>
    /// OnActivityInfoChanged
    /// </summary>
    protected override void OnActivityInfoChanged()
    {
        base.OnActivityInfoChanged();

        SetBtnsState();
    }

    private UECounter refreshCounter = new UECounter();
    private uint peroid = 1000;

    private void SetBtnsState()
    {
        if (mBuyBackActivity != null)
        {
            if (BuyAllBtn != null)
            {
                BuyAllBtn.SetEnable( mBuyBackActivity.HasCanShowAward());
            }

            if (ClearAllBtn != null)
            {
                ClearAllBtn.SetEnable(mBuyBackActivity.HasCanShowAward());
            }
        }
    }

    private void EffortBtnOnClick()
    {
        UIManager.Instance.OpenDialog<DlgBuyBackHelp>();
    }

    /// <summary>
    /// BuyAllBtn被点击
    /// </summary>
    private void BuyAllBtnOnClick()
    {        
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        
        //赎回活动        
        if (mBuyBackActivity != null)
        {
            float ratio = UEDataUtil.GetSpecialIDConfig().cash_effortvalue_ratio;

            int costAll = mBuyBackActivity.GetBuyAllCost();

            int repu = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL);
            // Uses the same rounding as the per-row buy-back. For example, cost 1200, reputation
            // 1000 and ratio 10 give ceil(200 / 10) = 20 cash; reputation at or above the cost
            // gives 0.
            int CashNeed = (repu >= costAll) ? 0 : (int)Math.Ceiling((float)((float)costAll - (float)repu) / ratio);

            string msg = null;
            // The confirm text shows only the total when reputation covers it, and otherwise the
            // total plus the cash shortfall.
            if (CashNeed <= 0)
            {
                msg = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_WELFARE_BUY_BACK_ALL2"), costAll);
            }
            else
            {
                msg = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_WELFARE_BUY_BACK_ALL3"), costAll, CashNeed);
            }

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, (okay, info1, info2, info3) =>
            {
                if (DlgMsgBox.MB_BUTTON.OK == okay )
                {
                    long costUnBind = 0;

                    if (CashNeed <= 0)
                    {
                        // The argument-less command is sent, unlike the per-row purchase, which
                        // passes a buy-back ID. When there is a shortfall, the command is sent
                        // only if CheckCash accepts the cash amount.
                        UEC2SCmd.PayBuyBackActivity();
                    }
                    else  if (treasure.CheckCash((int)CashNeed, ref costUnBind, false, true))
                    {
                        UEC2SCmd.PayBuyBackActivity();
                    }
                }
            });            
        }
    }

    /// <summary>
    /// ClearAllBtn被点击
    /// </summary>
    private void ClearAllBtnOnClick()
    {
        //赎回活动
        if (mBuyBackActivity != null)
        {
            // The clear command is sent only after OK is pressed on the confirm box.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WELFARE_BUY_BACK_CLEAR"), string.Empty, (okay, info1, info2, info3) =>
            {
                if (DlgMsgBox.MB_BUTTON.OK == okay)
                {
                    UEC2SCmd.ClearBuyBackActivity();
                }
            });
        }
    }
    
    /// <summary>
    /// Tick
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (refreshCounter != null)
        {
            int delta = (int)(Time.deltaTime * 1000);
            // IncCounter's result decides when to refresh. The counter is reset after each
            // refresh, so the next one waits a full period.
            if (refreshCounter.IncCounter((uint)(delta)))
            {
                if (EffortNum != null)
                {
                    EffortNum.text = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_EFFORT_ALL).ToString();
                }

                refreshCounter.Reset(false);
            }
        }
    }
}
