/*
 * Shows one reward tier: a rank label that is either a single rank or a range, and an inner grid
 * with one DlgAwardCell per award.
 */
using System;
using UnityEngine;

public class DlgCampAwardInfoCell : DlgGridCell
{
    public UILabel RankLabel;
    public DlgGridView AwardView;

    private UECampBattleMan.RankAward mRankAward;
    private UECampBattleMan mCampBattleMan;

    public void SetInfo(UECampBattleMan.RankAward rankAward)
    {
        // The manager is cached before the null check so that AwardCellCreate can convert exp
        // awards.
        mCampBattleMan = UEGlobal.GetCampBattleMan();
        mRankAward = rankAward;

        if (rankAward == null)
        {
            return;
        }

        if (RankLabel != null)
        {
            // MinRank 1 and MaxRank 1 use the single-rank format; ranks 4 to 10 use the range
            // format with both numbers.
            if (rankAward.MinRank == rankAward.MaxRank)
            {
                RankLabel.text = string.Format(UEGlobal.GetString("CAMP_AWARD_RANK_1"), rankAward.MinRank);
            }
            else
            {
                RankLabel.text = string.Format(UEGlobal.GetString("CAMP_AWARD_RANK"), rankAward.MinRank, rankAward.MaxRank);
            }
        }

        if (AwardView != null)
        {
            AwardView.Init(mRankAward.Awards.Count, AwardCellCreate, null);
            AwardView.UpdateView(-1);
        }
    }

    void AwardCellCreate(DlgGridCell cell, int index)
    {
        DlgAwardCell awardCell = cell as DlgAwardCell;

        if (awardCell != null)
        {
            if (mRankAward.Awards[index].AType == AwardType.Exp)
            {
                // Without the manager, exp cells are left unfilled.
                if (mCampBattleMan != null)
                {
                    awardCell.InitAward(AwardType.Exp, mCampBattleMan.GetExpByLv(mRankAward.Awards[index], UEGlobal.GetHostPlayerLevel()), 0);
                }
            }
            else
            {
                awardCell.InitAward(mRankAward.Awards[index].AType, mRankAward.Awards[index].ItemNum, mRankAward.Awards[index].ItemId);
            }
        }
    }
}
