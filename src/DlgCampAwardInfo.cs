/*
 * Lists reward tiers for one rank table. SetInfo stores the tiers and builds the scroll view, the
 * cell callback reads tiers from the stored list by index, and SetName sets the title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgCampAwardInfo : DlgPanel
{
    public UILabel NameLabel;
    public DlgScrollView AwardView;

    private List<UECampBattleMan.RankAward> mAwards;

    public void SetInfo(List<UECampBattleMan.RankAward> awards)
    {
        mAwards = awards;

        if (AwardView != null)
        {
            // awards must not be null here, since its Count is read to size the view.
            AwardView.Init(mAwards.Count, CreateAwardCell, null);
            AwardView.UpdateView(-1);
        }
    }

    void CreateAwardCell(DlgGridCell cell, int index)
    {
        // Cells that are not DlgCampAwardInfoCell are skipped.
        DlgCampAwardInfoCell campAwardCell = cell as DlgCampAwardInfoCell;
        if (campAwardCell != null)
        {
            campAwardCell.SetInfo(mAwards[index]);
        }
    }

    public void SetName(string desc)
    {
        if (NameLabel != null)
        {
            NameLabel.text = desc;
        }
    }
}
