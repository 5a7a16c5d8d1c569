/*
 * Shows the camp role ranking from a GetCampRoleRank_Re reply. It shows the host's own rank and
 * score, then copies role_ranks into a typed list that the grid's cell callback reads by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Rpcdata;

public class DlgCampInfo : DlgPanel
{
    public UILabel MyRankLabel;
    public UILabel MyScoreLable;
    public DlgGridView RankGridView;

    private List<GNET.Rpcdata.CampRoleRank> mRankInfo;

    public void SetInfo(GetCampRoleRank_Re info)
    {
        if (MyRankLabel != null)
        {
            // A rank of 0 means the host has no rank and shows the NO_RANK text; the score is
            // shown either way.
            if (info.my_rank.rank == 0)
            {
                MyRankLabel.text = UEGlobal.GetString("NO_RANK");
            }
            else
            {
                MyRankLabel.text = info.my_rank.rank.ToString();
            }
        }
        if (MyScoreLable != null)
        {
            MyScoreLable.text = info.my_rank.score.ToString();
        }

        // Each call builds a new list, replacing the previous ranking the grid reads from.
        mRankInfo = new List<CampRoleRank>();
        for (int i = 0; i < info.role_ranks.Count; i++)
        {
            // Each element is cast with as, so an element of another type is stored as null.
            CampRoleRank roleRank = info.role_ranks[i] as CampRoleRank;
            mRankInfo.Add(roleRank);
        }

        if (RankGridView != null)
        {
            RankGridView.Init(mRankInfo.Count, RankCellCreate, null);
            RankGridView.UpdateView (-1);
        }
    }

    void RankCellCreate(DlgGridCell cell, int index)
    {
        DlgCampInfoCell campCell = cell as DlgCampInfoCell;

        if (campCell != null)
        {
            campCell.SetInfo (mRankInfo[index]);
        }
    }
}
