/*
 * Lets the player pick dungeons for automatic matchmaking and then start matching. OnPostInit
 * filters the configured list by host level, builds one grid cell per remaining entry and wires
 * the register button. Selecting a cell toggles it and records the choice in the dungeon
 * preferences. The register button queues every checked dungeon and starts the match, and
 * preferences are saved on close only if a cell was toggled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgOneKeyAutoMatch : DlgPanel
{
    public DlgButton RegisteBtn;
    public DlgGridView DungeonView;

    /// <summary>
    /// Set by any cell toggle, so OnClose saves preferences only when a selection was changed.
    /// </summary>
    private bool NeedSetPref = false;
    private List<UIDataAutoMatch> mCurShowData;
    private UEDungeon mDungeon;
    public override void OnPostInit()
    {
        base.OnPostInit();

        NeedSetPref = false;
        mDungeon = UEGlobal.GetDungeon();
        GetShowData();
        if (DungeonView != null)
        {
            DungeonView.Init(mCurShowData.Count, DungeonCellCreate, DungeonCellSelect);
            DungeonView.UpdateView();
        }

        if (RegisteBtn != null)
        {
            RegisteBtn.SetOnClickCallback(OnRegisteClick);
        }
    }

    private void GetShowData()
    {
        List<UIDataAutoMatch> uidata = UIDataUtil.GetLstAutoMatch();
        int hostlv = UEGlobal.GetHostPlayerLevel();
        mCurShowData = new List<UIDataAutoMatch>();
        for (int i = 0; i < uidata.Count; i++)
        {
            // Both bounds are inclusive: a level 30 host sees an entry with ShowMinLv 20 and
            // ShowMaxLv 30.
            if (hostlv >= uidata[i].ShowMinLv &&
                hostlv <= uidata[i].ShowMaxLv)
            {
                mCurShowData.Add(uidata[i]);
            }
        }
    }

    private void DungeonCellCreate(DlgGridCell cell, int index)
    {
        DlgAutoMatchCell autoCell = cell as DlgAutoMatchCell;
        if (autoCell == null ||
            mDungeon == null)
        {
            return;
        }

        List<UInt32> dungeonlst = mDungeon.GetAutoMatchSelectPref();
        List<UInt32> dungeondeletelst = mDungeon.GetAutoMatchDeletePref();
        // The cell's starting check and delete state come from whether its dungeon id is in the
        // saved select and delete preference lists.
        autoCell.SetInfo(mCurShowData[index], dungeonlst.Contains(mCurShowData[index].DungeonId), dungeondeletelst.Contains(mCurShowData[index].DungeonId));
    }

    private void DungeonCellSelect(DlgGridCell cell, int index)
    {
        DlgAutoMatchCell autoCell = cell as DlgAutoMatchCell;
        if (autoCell == null)
            return;
        autoCell.ChangeCheckState();
        NeedSetPref = true;
        if (mDungeon != null)
        {
            // Checking adds the id to the select preference; unchecking passes it to
            // ReduceAutoDeletePref.
            if (autoCell.IsCheck())
            {
                mDungeon.AddAutoMatchSelectPref(autoCell.GetDungeonId());
            }
            else
            { 
                mDungeon.ReduceAutoDeletePref(autoCell.GetDungeonId());
            }
        }
    }

    private void OnRegisteClick()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (DungeonView == null ||
            mDungeon == null ||
            hostPlayer == null)
        {
            return;
        }

        // A host with no team may register; inside a team only the leader may.
        if (hostPlayer.Team != null &&
            hostPlayer.Team.GetLeaderId() != hostPlayer.CID)
        {
            UEGlobal.ShowNotify(String.Format(UEGlobal.GetString("ONLY_LEADER_CAN"), new object[0]), DlgTipMan.MessageType.ERROR, false);
            return;

        }

        List<DlgGridCell> cells = DungeonView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgAutoMatchCell autoCell = cells[i] as DlgAutoMatchCell;
            if (autoCell == null ||
                autoCell.IsCheck() == false)
                continue;
            mDungeon.AddAutoMatchDungeon(autoCell.GetDungeonId(), autoCell.GetDungeonType());
        }

        // Matching starts only after every checked dungeon has been queued, and the panel then
        // closes.
        mDungeon.AutoMatchDungeon();
        Close();
    }

    public override void OnClose()
    {
        base.OnClose();
        if (NeedSetPref && mDungeon != null)
        {
            mDungeon.SetAutoMatchPref();
        }
    }


}
