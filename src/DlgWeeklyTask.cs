/*
 * Weekly-task panel: the base class fills the task list for the Weekly type on init and on every
 * show. This panel also shows the weekly wipeout status and a home currency count. The coin button
 * links to the home welfare operation.
 */
using UnityEngine;
using UEHomeLandDef;
using static UETaskUIMan;

public class DlgWeeklyTask : DlgDatelyTaskBase
{
    public UILabel HomeMoneyLabel;
    public UILabel WipeoutLabel;
    public DlgButton CoinBtn;

    public override void OnInit()
    {
        base.OnInit();

        RefreshData(TASK_DATELY_TYPE.Weekly);

        if (CoinBtn != null)
        {
            CoinBtn.SetOnClickCallback(CoinBtnOnClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshData(TASK_DATELY_TYPE.Weekly);

        RefreshWipeoutInfo();
    }

    /// <summary>
    /// Writes the wipeout count only when the host has a land mark and a maid; otherwise it writes
    /// a no-home tip. If either manager is missing, the wipeout label is left unchanged.
    /// </summary>
    public void RefreshWipeoutInfo()
    {
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        if (homeMan != null && taskMan != null)
        {
            if (homeMan.IsHostHaveLandMark() && homeMan.GetHostHomeInfo().ishavemaid)
            {
                HOME_LIVABLE_LEVEL_CONFIG.livable_info livableInfo = new HOME_LIVABLE_LEVEL_CONFIG.livable_info();
                // GetLivabilityLv returns the level and fills livableInfo through ref, which
                // supplies the weekly maximum used in the format string.
                int livabilityLv = homeMan.GetLivabilityLv(ref livableInfo);
                if (WipeoutLabel != null)
                {
                    WipeoutLabel.text = string.Format(UEGlobal.GetString("WIPEOUT_WEEK_ITEMS"), livabilityLv, taskMan.WipeoutWeekTaskTime, livableInfo.wipeout_week_task_max_num);
                }
            }
            else
            {
                if (WipeoutLabel != null)
                {
                    WipeoutLabel.text = UEGlobal.GetString("WIPEOUT_WEEK_TIP_NO_HOME");
                }
            }
        }

        // The count stays 0 when the pack set is unavailable, so the label then shows 0.
        int itemNum = 0;
        UEHostPackSet PackSet = UEGlobal.GetHostPackSet();
        if (PackSet != null)
        {
            itemNum = PackSet.GetItemNum(2523, true);
        }
        if (HomeMoneyLabel != null)
        {
            HomeMoneyLabel.text = itemNum.ToString();
        }
    }

    private void CoinBtnOnClick()
    {
        UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
    }
}
