/*
 * Dialog that spends vitality to clear the host player's fatigue. It shows current fatigue, turns
 * on the indicator for the current fatigue level, and shows the vitality cost of the next clear
 * and the clears left, refreshing on each show and every 1000 ms in Tick. The clear button checks
 * the remaining clears and that fatigue is above zero, asks for confirmation below fatigue level
 * 2, and then DoClearFatigue sends the clear command if vitality suffices and closes the dialog. A
 * checkbox toggles the saved auto-clear setting, allowed only from VIP level 6.
 */
using System;
using UnityEngine;

using UEngine.Protocol;
using UEngine.Entity.Enums;
using UEngine.Entity.Protocol.S2CCmd;
using UEngine.Entity.Protocol.C2SCmd;
using UEngine.Entity.Protocol.Data;

using UEngine.Entity;
using UEngine.Map;
using UEngine.Entity.Skill;

public class DlgFatigueClear : DlgPanel
{
    public UILabel LabFatigueValue;
    public GameObject[] FatigueLevel;
    public UILabel LabVitalCost;
    public UILabel ClearLeftCount;
    public DlgButton BtnClear;
    public DlgCheckBox AutoFatigueClearBox;
    
    /// <summary>
    /// Refresh timer, set to a 1000 ms period in OnInit.
    /// </summary>
    private UECounter mUpdateCnt = new UECounter();

    public override void OnInit()
    {
        base.OnInit();
        
        mUpdateCnt.period = 1000;
        mUpdateCnt.Reset(false);

        if (BtnClear != null)
        {
            BtnClear.SetOnClickCallback(OnBtnClearFatigue);
        }

        if (AutoFatigueClearBox != null)
        {
            AutoFatigueClearBox.SetOnClickCallback(OnBtnAutoClearFatigue);
        }


        if (AutoFatigueClearBox != null)
        {
            // The checkbox starts from the saved autoFatigueClear setting.
            AutoFatigueClearBox.SetChecked(UEGlobal.GetConfig().GameSet.autoFatigueClear, true);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        mUpdateCnt.Reset();
        // Refreshes at once on show instead of waiting up to a second for Tick.
        UpdateData();
    }

    public void  OnBtnAutoClearFatigue()
    { 
        if(AutoFatigueClearBox != null)
        {
            // Missing VIP info counts as level 0, so the toggle is refused.
            int vipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
            if (vipLevel < 6)
            {
               
                // Below VIP 6 the click must not change the box, so isClickSetCheck is turned off
                // and the box is set back from the saved value.
                AutoFatigueClearBox.isClickSetCheck = false;
                AutoFatigueClearBox.SetChecked(UEGlobal.GetConfig().GameSet.autoFatigueClear, true);
                UEGlobal.ShowNotify(UEGlobal.GetString("VIP_LEVEL_SIX_LIMIT"), DlgTipMan.MessageType.ERROR);
                return;
            }
            
            AutoFatigueClearBox.isClickSetCheck = true;
            // The saved flag is flipped and written to the config before the checkbox is updated.
            UEGlobal.GetConfig().GameSet.autoFatigueClear = !UEGlobal.GetConfig().GameSet.autoFatigueClear;
            UEGlobal.GetConfig().SaveGameConfigs(true);
            AutoFatigueClearBox.SetChecked(!UEGlobal.GetConfig().GameSet.autoFatigueClear, true);
        }
    }
    public void OnBtnClearFatigue()
    {
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        FATIGUE_CONFIG fatigueCfg = UEDataUtil.GetFatigueConfig();

        if (vipConfig == null || fatigueCfg == null)
        {
            return;
        }

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

        // The VIP level indexes level_conf directly to get the per-level clear limit.
        int level = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;

        if (player.FatigueClearTimes >= vipConfig.level_conf[level].max_fatigue_clear_times)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_NO_TIMES"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (player.Fatigue <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_NO_NEED"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // Below fatigue level 2 a confirmation box shows level_data[1].fatigue_value; at level 2
        // or more the clear goes ahead without asking.
        if (UEPlayerUtil.GetFatigueLevel(player.Fatigue) < 2)
        {
            int coinValue = fatigueCfg.level_data[1].fatigue_value;
            string check = string.Format(UEGlobal.GetString("CLEAR_FATIGUE_CHECK"), coinValue);
            UEGlobal.PopupMsgBox(
                        DlgMsgBox.MB_STYLE.OK_CANCEL,
                        check, string.Empty, ClearFatigueCallback);

            return;
        }

        DoClearFatigue();
    }

    void ClearFatigueCallback(DlgMsgBox.MB_BUTTON btn, System.Object info1 = null, System.Object info2 = null, System.Object info3 = null)
    {
        // Only OK continues; on any other button nothing happens and this dialog stays open.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoClearFatigue();
        }
    }

    void DoClearFatigue()
    {
        FATIGUE_CONFIG fatigueCfg = UEDataUtil.GetFatigueConfig();
        UEHostPlayer player = UEGlobal.GetHostPlayer();

        if (player == null || fatigueCfg == null)
        {
            return;
        }

        // The cost depends on how many clears were already used: the first clear reads index 0,
        // the second index 1.
        int vitalCost = fatigueCfg.clear_times_cost_vital[player.FatigueClearTimes];
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return;
        }

        // Too little vitality only shows a notice; in both cases the dialog closes afterwards.
        if (hostTreasure.CurVital < vitalCost)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_LOW_VITAL"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEC2SCmd.CmdClearFatigue();
        }

        Close();
    }

    public void UpdateData()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        UEHostTreasure hostTreaure = UEGlobal.GetHostTreasure();

        if (player == null || hostTreaure == null)
        {
            return;
        }

        if (LabFatigueValue != null)
        {
            LabFatigueValue.text = player.Fatigue.ToString();
        }

        int level = UEPlayerUtil.GetFatigueLevel(player.Fatigue);

        // The one indicator whose index equals the fatigue level is active; a level outside the
        // array leaves all of them hidden.
        for (int i = 0; i < FatigueLevel.Length; ++i)
        {
            if (FatigueLevel[i] != null)
            {
                FatigueLevel[i].gameObject.SetActive(i == level);
            }
        }

        if (LabVitalCost != null)
        {
            FATIGUE_CONFIG fatigueCfg = UEDataUtil.GetFatigueConfig();
            if (fatigueCfg != null)
            {
                int vitalCost = fatigueCfg.clear_times_cost_vital[player.FatigueClearTimes];
                LabVitalCost.text = string.Format("{0}/{1}", hostTreaure.CurVital.ToString(), vitalCost);
                // Green when current vitality covers the cost, red otherwise.
                LabVitalCost.color = hostTreaure.CurVital >= vitalCost ? Color.green : Color.red;
            }
        }

        if (ClearLeftCount != null)
        {
            VIP_CONFIG vipCfg = UEDataUtil.GetVipConfig();
            // Checks that the VIP level is inside level_conf and has an entry before reading the
            // limit.
            if (vipCfg != null && vipCfg.level_conf.Length > UEGlobal.GetHostVipLevel() && vipCfg.level_conf[UEGlobal.GetHostVipLevel()] != null)
            {
                int allTimes = vipCfg.level_conf[UEGlobal.GetHostVipLevel()].max_fatigue_clear_times;
                int leftTimes = allTimes - player.FatigueClearTimes;
                // Clamped at zero: a limit of 5 with 7 used shows 0/5.
                if (leftTimes <= 0)
                {
                    leftTimes = 0;
                }

                ClearLeftCount.text = string.Format("{0}/{1}", leftTimes.ToString(), allTimes);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Advanced by real tick time; when full it is reset and the data refreshed, about once per
        // second.
        mUpdateCnt.IncCounter(UEGlobal.GetGame().RealTickTime);

        if (mUpdateCnt.IsFull())
        {
            mUpdateCnt.Reset(false);
            UpdateData();
        }
    }
}
