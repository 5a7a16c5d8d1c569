/*
 * Builds the reward tables for a battlefield. SetInfo takes the field config from the battle
 * manager and its experience factor table from the data manager. It turns each award_infos entry
 * with a nonzero threshold into a rank band for a win list and a loss list; the two lists differ
 * only in their item and exp coefficients. The two grid views are then sized from the lists, and
 * their create callbacks pass each entry to a DlgBattleAwardCell.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgBattleAward : DlgPanel
{
    public DlgGridView WinGridView;
    public DlgGridView FailGirdView;

    BATTLE_FIELD_CONFIG mFieldConfig;
    TASK_FIX_CONFIG mFixConfig;

    /// <summary>
    /// One reward row: AwardRank is the entry's position in award_infos plus one, and MinRank to
    /// MaxRank is the rank band it covers.
    /// </summary>
    public struct AWARD_INFO
    {
        public int AwardRank;
        public int MinRank;
        public int MaxRank;
        public int Exp;
        public int ItemNum;
        public uint ItemId;
    }

    List<AWARD_INFO> WinAwards = new List<AWARD_INFO>();
    List<AWARD_INFO> FailAwards = new List<AWARD_INFO>();

    public void SetInfo(uint configId)
    {
        UEBattleMan battleMan = UEGlobal.GetBattleMan();
        if (battleMan == null)
        {
            return;
        }
        mFieldConfig = battleMan.GetBattleFieldConfig(configId);
        if (mFieldConfig == null)
        {
            return;
        }

        DATA_TYPE dataType;
        mFixConfig = UEGlobal.GetDataMan().GetData((uint)mFieldConfig.exp_fix_config, 
            ID_SPACE.ID_SPACE_CONFIG, out dataType) as TASK_FIX_CONFIG;

        if (mFieldConfig == null || mFixConfig == null)
        {
            return;
        }
        //读取战场奖励
        float factor = 0;
        // Level 1 reads task_factor[0]; a level outside the table keeps factor 0, which makes
        // every Exp 0.
        int level = UEGlobal.GetHostPlayerLevel();
        if (level > 0 && level <= mFixConfig.task_factor.Length)
        {
            factor = mFixConfig.task_factor[level - 1];
        }

        //获得物品/体力奖励

        WinAwards.Clear();

        // lastrank carries the previous nonzero threshold: thresholds [3, 0, 10] give bands 1-3
        // (AwardRank 1) and 4-10 (AwardRank 3), because the skipped entry still uses up its rank
        // number.
        int lastrank = 0;
        for (int i = 0; i < mFieldConfig.award_infos.Length; i++)
        {
            //0不显示
            if (mFieldConfig.award_infos[i].threshold == 0)
            {
                continue;
            }
            AWARD_INFO awardinfo = new AWARD_INFO();

            awardinfo.AwardRank = i + 1;
            awardinfo.MaxRank = mFieldConfig.award_infos[i].threshold;
            awardinfo.MinRank = lastrank + 1;
            // Both values truncate: award_item_num 5 with coef 1.5 gives 7, and base_exp 100,
            // win_exp_coef 1.5 and factor 2 give 300. Exp comes out the same for every band.
            awardinfo.ItemNum = (int)(mFieldConfig.award_infos[i].award_item_num * mFieldConfig.win_item_coef);
            awardinfo.Exp = (int)(mFieldConfig.base_exp * mFieldConfig.win_exp_coef * factor);
            awardinfo.ItemId = (uint)mFieldConfig.award_item_tid;

            WinAwards.Add(awardinfo);

            lastrank = mFieldConfig.award_infos[i].threshold;
        }

        FailAwards.Clear();

        // Reset so the loss bands start again from rank 1.
        lastrank = 0;
        for (int i = 0; i < mFieldConfig.award_infos.Length; i++)
        {
            if (mFieldConfig.award_infos[i].threshold == 0)
            {
                continue;
            }
            AWARD_INFO awardinfo = new AWARD_INFO();

            awardinfo.AwardRank = i + 1;
            awardinfo.MaxRank = mFieldConfig.award_infos[i].threshold;
            awardinfo.MinRank = lastrank + 1;
            awardinfo.ItemNum = (int)(mFieldConfig.award_infos[i].award_item_num * mFieldConfig.lose_item_coef);
            awardinfo.Exp = (int)(mFieldConfig.base_exp * mFieldConfig.lose_exp_coef * factor);
            awardinfo.ItemId = (uint)mFieldConfig.award_item_tid;

            FailAwards.Add(awardinfo);

            lastrank = mFieldConfig.award_infos[i].threshold;
        }
        if (WinGridView != null)
        {
            WinGridView.Init(WinAwards.Count, WinCellCreate);
            WinGridView.UpdateView();
        }
        if (FailGirdView != null)
        {
            FailGirdView.Init(FailAwards.Count, FailCellCreate);
            FailGirdView.UpdateView();
        }
    }

    void WinCellCreate(DlgGridCell cell, int index)
    {
        // The grid is sized from WinAwards.Count, so index stays within the list.
        DlgBattleAwardCell c = cell.GetComponent<DlgBattleAwardCell>();
        if (c != null)
        {
            c.SetInfo(WinAwards[index]);
        }
    }

    void FailCellCreate(DlgGridCell cell, int index)
    {
        DlgBattleAwardCell c = cell.GetComponent<DlgBattleAwardCell>();
        if (c != null)
        {
            c.SetInfo(FailAwards[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Both lists are emptied and dropped when the panel is destroyed.
        WinAwards.Clear();
        WinAwards = null;
        FailAwards.Clear();
        FailAwards = null;
    }
}
