/*
 * Drives the breakthrough panel for one selected horcrux. It shows the item and money a break
 * needs, the success chance, a countdown to the end of the day, and activate/deactivate buttons.
 * ResetHorcruxInfo must run first, since it caches mHorId, mHorInfo and stageConfig, which the
 * refreshes and most click handlers read; until then those methods return early. Break and
 * activate clicks only send server commands, and BreakRe is the reply path that redraws counts and
 * the chance. Tick redraws the countdown each time the counter completes a period.
 */
using UnityEngine;

public class DlgHorcruxBreakChild : DlgChild
{ 
    public UILabel CDTimeLabel;
    public UILabel ProbabilityLabel;

    public DlgInventoryItem NeedItem;
    public UILabel ItemNumLabel;
    public DlgButton ItemHoverBtn;
    public DlgButton BuyBtn;

    public DlgButton BreakBtn;
    public UILabel NeedMoneyLabel;

    public DlgButton ActiveBtn;
    public DlgButton UnActiveBtn;

    /// <summary>
    /// Id of the horcrux on show; set by ResetHorcruxInfo and sent with the break and activate
    /// commands.
    /// </summary>
    private uint mHorId;
    private UEHostHorcrux mHorMan;
    /// <summary>
    /// Unlock state of the horcrux on show, or null when the manager has none; most refreshes and
    /// handlers stop early on null.
    /// </summary>
    private UnlockHorInfo mHorInfo;
    private UECounter mCounter;

    /// <summary>
    /// Stage row read from mHorInfo; it supplies the needed item id and count, the money cost and
    /// the base success ratio.
    /// </summary>
    private HORCRUX_STAGE_CONFIG stageConfig;
    private string mProgressEffectPath = "Effect&UI&Prefabs&UI_JingDuTiao";
    private string mFlayEffectPath = "Effect&UI&Prefabs&UI_JingYanHuoDe";

    public override void Init()
    {
        base.Init();

        mHorMan = UEGlobal.GetHostHorcruxMan();

        if (ItemHoverBtn != null)
        {
            ItemHoverBtn.SetOnClickCallback(ItemHoverBtnOnClick);
        }
        if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(BuyBtnOnClick);
        }
        if (BreakBtn != null)
        {
            BreakBtn.SetOnClickCallback(BreakBtnOnClick);
        }
        if (ActiveBtn != null)
        {
            ActiveBtn.SetOnClickCallback(ActiveBtnOnClick);
        }
        if (UnActiveBtn != null)
        {
            UnActiveBtn.SetOnClickCallback(UnActiveBtnOnClick);
        }

        // Tick feeds the counter frame time in milliseconds, so a period of 1000 redraws the
        // countdown roughly once a second.
        mCounter = new UECounter();
        mCounter.period = 1000;
    }

    public override void OnShow()
    {
        base.OnShow();

        // Item counts can change while the panel is hidden, so the have/need label and buy button
        // are redrawn each time it shows.
        RefreshConsumes();
    }

    public void ResetHorcruxInfo(UIDataHorcrux uidata)
    {
        if (uidata == null) return;

        if (mHorMan == null) return;

        mHorId = uidata.tid;
        // A null result makes RefreshConsumes, RefreshProgress and RefreshActive return without
        // changing anything.
        mHorInfo = mHorMan.GetUnlockHorInfoById(mHorId);
        if (mHorInfo!= null)
        {
            stageConfig = mHorInfo.GetStageConfig();
            if (stageConfig != null)
            {
                if (NeedItem != null)
                {
                    NeedItem.SetItem(stageConfig.break_next_need_item_id);
                }

                if (NeedMoneyLabel)
                {
                    NeedMoneyLabel.text = stageConfig.break_next_need_money.ToString();
                }
            }
        }

        RefreshConsumes();

        RefreshProgress();

        RefreshActive();
    }

    public void RefreshConsumes()
    {
        if (mHorInfo == null)
        {
            return;
        }

        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (stageConfig != null && packSet != null)
        {
            int need_item_num = (int)packSet.GetItemNum(stageConfig.break_next_need_item_id, true);
            if (ItemNumLabel != null)
            {
                // Shown as owned/needed; for example, 3 owned of 5 needed reads 3/5.
                ItemNumLabel.text = need_item_num + "/" + stageConfig.break_next_need_item_num;
            }

            if (BuyBtn != null)
            {
                // The buy button appears only while the count is short: 3 of 5 shows it, and 5 of
                // 5 hides it.
                BuyBtn.Show(need_item_num < stageConfig.break_next_need_item_num);
            }
        }
    }

    private void RefreshProgress()
    {
        if (mHorInfo == null)
        {
            return;
        }

        if (stageConfig == null)
        {
            return;
        }

        // The chance is the accumulated breakPro plus the stage's base ratio, both as fractions.
        // For example, 0.10 + 0.25 = 0.35, which the label shows as 35 after multiplying by 100
        // and rounding to two decimals.
        float pro = (mHorInfo.breakPro + stageConfig.break_success_ratio);

        if (ProbabilityLabel != null)
        {
            ProbabilityLabel.text = string.Format(UEGlobal.GetString("HORCRUX_BREAK_PRO"), System.Math.Round(pro * 100, 2));
        }

    }

    protected override void Tick()
    {
        base.Tick();

        if (mHorInfo == null)
        { 
            return;
        }

        // Frame time in whole milliseconds; the cast truncates, so a 16.7 ms frame counts as 16.
        uint delta = (uint)(Time.deltaTime * 1000);
        if (mCounter != null)
        {
            if (mCounter.IncCounter(delta))
            {
                // The counter is reset before redrawing, so the next refresh waits for another
                // full period.
                mCounter.Reset(false);

                RefreshTime();

            }
        }
    }

    private void RefreshTime()
    {
        if (CDTimeLabel == null)
        {
            return;
        }

        // Seconds left until the day ends: the day's total minus the seconds already passed, e.g.
        // 86400 - 86000 = 400.
        int end_time = UETimeUtil.GetOneDayTotalSeconds() - UETimeUtil.GetTodayPassSeconds(true);
        CDTimeLabel.text = UIUtility.TimeToString(end_time);
    }

    private void ItemHoverBtnOnClick()
    {
        if (mHorInfo == null)
        {
            return;
        }

        if (stageConfig != null)
        {
            UIUtility.ShowIvtrItemHover(stageConfig.break_next_need_item_id, DlgEquipHover.From.Other);
        }
    }
    private void BuyBtnOnClick()
    {
        if (mHorInfo == null)
        {
            return;
        }

        if (stageConfig != null)
        {

            // Opens the shared purchase dialog and points it at the item this stage needs.
            DlgGeneralItemBuy dlgItemBuy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
            if (dlgItemBuy != null)
            {
                dlgItemBuy.InitData(stageConfig.break_next_need_item_id, -1);
            }
        }
    }

    private void BreakBtnOnClick()
    {
        if (mHorInfo == null)return;

        // CheckBreak(true) decides whether the request is sent at all; the outcome comes back
        // later through BreakRe.
        if (mHorInfo.CheckBreak(true))
        {
            UEC2SCmd.HorcruxBreak(mHorId);
        }

    }

    public void BreakRe(uint horId, bool success)
    {
        // Runs on the server's reply; item counts are redrawn whatever the outcome.
        RefreshConsumes();

        // Only a failed attempt re-reads breakPro into the chance label; a success does not touch
        // the label here.
        if (!success && mHorInfo != null)
        {
            float pro = (stageConfig.break_success_ratio + mHorInfo.breakPro);
            if (ProbabilityLabel != null)
            {
                ProbabilityLabel.text = string.Format(UEGlobal.GetString("HORCRUX_BREAK_PRO"), System.Math.Round(pro * 100, 2));
            }
        }
    }



    //----------------------激活符文-----------------------------------
    private void ActiveBtnOnClick()
    {
        // Only sends the request; the buttons change when RefreshActive is called again.
        UEC2SCmd.HorcruxActive(mHorId, true);
    }

    private void UnActiveBtnOnClick()
    {
        UEC2SCmd.HorcruxActive(mHorId, false);
    }

    public void RefreshActive()
    {
        // Below config.activeStage, neither button shows. At or above it, exactly one shows:
        // UnActiveBtn if this horcrux is the manager's active one, otherwise ActiveBtn. Nothing
        // changes when the info, config or manager is null.
        HORCRUX_CONFIG config = UEHostHorcrux.GetHorcruxConfig(mHorId);
        if (mHorInfo != null && config != null && mHorMan != null)
        {
            if (mHorInfo.HorcruxStage < config.activeStage)
            {
                if (ActiveBtn != null)
                {
                    ActiveBtn.Hide();
                }

                if (UnActiveBtn != null)
                {
                    UnActiveBtn.Hide();
                }

            }
            else
            {
                bool isActive = mHorMan.GetActiveHorcruxId() == mHorId;
                if (isActive)
                {
                    if (ActiveBtn != null)
                    {
                        ActiveBtn.Hide();
                    }

                    if (UnActiveBtn != null)
                    {
                        UnActiveBtn.Show();
                    }
                }
                else
                {
                    if (ActiveBtn != null)
                    {
                        ActiveBtn.Show();
                    }

                    if (UnActiveBtn != null)
                    {
                        UnActiveBtn.Hide();
                    }
                }
            }
        }
    }
}
