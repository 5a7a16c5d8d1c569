/*
 * Award cell that lays out the batch award's per-profession awards in a grid. Each grid cell is
 * passed to the base InitAwardCell together with the award at its index. The grid is initialised
 * only when at least one award exists.
 */
using System;
using UnityEngine;
using UEActivityProto;

public class DlgWelfareBatchAwardCell : DlgWelfareBatchAwardCellBase
{
    public DlgGridView AwardGridVeiw;

    protected override void OnInitAward()
    {
        if (AwardGridVeiw != null && mBatchAward != null && mBatchAward.ProfAwards != null && mBatchAward.ProfAwards.Count > 0)
        {
            AwardGridVeiw.Init(mBatchAward.ProfAwards.Count, OnCreateAwardCell);
            AwardGridVeiw.UpdateView(-1);
        }
    }

    private void OnCreateAwardCell(DlgGridCell cell, int index)
    {
        var awardCell = cell as DlgAwardCell;
        if (awardCell != null)
        {
            // The index is within ProfAwards because the grid was sized to its Count.
            InitAwardCell(awardCell, mBatchAward.ProfAwards[index]);
        }
    }
}
