/*
 * One root cell of the ranking menu, holding the sub entries for its ranking and a nested grid
 * that lists them. DlgRanksList passes in the name and sub group through Init, and calls
 * CreateCell when the root is selected to build the nested grid. Picking a nested cell asks
 * DlgRanksList to hide its other sub panels, then shows or opens the ranking panel for that entry
 * and registers it under the key GetIndex gives. OnSelected adjusts folding for the fight power
 * root and for roots without a sub list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgRanksMainCell : DlgFoldingScrollCell
{
    public DlgGridView SubScrollView;
    public UILabel NameLabel;

    /// <summary>
    /// Sub entries for this root, all sharing one fromIndex. It is null when the root has none, and
    /// the methods that read it check for that.
    /// </summary>
    private List<UIDataRank> mDataList = new List<UIDataRank>();
    /// <summary>
    /// Counts OnSelected calls, but only on the fight power root.
    /// </summary>
    private int mFirstCreate = 0;

    public void Init(int index, UIDataRank data, List<UIDataRank>subDataList)
    {
        mDataList = subDataList;
        if( NameLabel != null)
        {
            NameLabel.text = data.name;
        }
    }
    /// <summary>
    /// Last sub index acted on, used to skip re-selecting the panel already showing. It starts at
    /// -1 so index 0 is never skipped on first use.
    /// </summary>
    private int mPreSelectedIndex = -1;
    private int mParentIndex = -1;

    public void CreateCell(int index)
    {
        mParentIndex = index;

        // The grid is rebuilt on every call, so it always matches the current mDataList.
        if(SubScrollView != null)
        {
            if(mDataList == null)
            {
                SubScrollView.Init(0, OnCreatCell, OnSelectCell);
                SubScrollView.UpdateView(-1);
            }
            else
            {
                SubScrollView.Init(mDataList.Count, OnCreatCell, OnSelectCell);
                SubScrollView.UpdateView(0);
            }
        }
    }

    /// <summary>
    /// Fills each nested cell from the entry at the same position. Nothing is filled when the list
    /// is null.
    /// </summary>
    public void OnCreatCell(DlgGridCell cell, int index)
    {
        var dlgCell = cell.GetComponentInChildren<DlgRanksMainGridCell>();
        if( dlgCell != null && mDataList != null)
        {
            dlgCell.Init(index, mDataList[index]);
        }
    }

    /// <summary>
    /// Needs the open DlgRanksList. It hides that list's other sub panels using the key GetIndex
    /// gives for this entry, then branches on the entry's fromIndex and the cell index to choose
    /// the panel and its Init argument.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if(mDataList == null ) return;

        var dlg = UEGlobal.GetUIMan().GetDialog<DlgRanksList>();
        if (dlg == null ) return;
       
        UIDataRank data = mDataList[index];
        // Hiding happens before the early returns below, so picking the entry already showing
        // still hides the other panels.
        dlg.HideAllSubUI(dlg.GetIndex(data.fromIndex, index));

        if(data.fromIndex == (int)DlgRanksList.RankType.FIGHT_POWER_RANK)
        {
            if (index <= 2)
            {
                var powerDlg = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerFightPoint>();
                if (powerDlg != null)
                {
                    // Each branch returns early when its panel is already visible and the same sub
                    // index was the last one picked, which leaves the panel's data untouched.
                    // Otherwise an existing dialog is shown and initialised again, and a missing
                    // one is opened, registered with AddSubUI and initialised.
                    if(powerDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    powerDlg.Show();
                    // Sub positions 0, 1 and 2 share one panel and differ only in the Init
                    // argument, which is 2, 3 and 4 respectively.
                    if (index == 2)
                    {
                        powerDlg.Init(4);
                    }
                    else if (index == 1)
                    {
                        powerDlg.Init(3);
                    }
                    else if (index == 0)
                    {
                        powerDlg.Init(2);
                    }
                    
                }
                else
                {
                    var child = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerFightPoint>(false);
                    // Registered under FIGHT_POWER_RANK, the same key GetIndex returns for
                    // positions 0 to 2.
                    dlg.AddSubUI((int)DlgRanksList.RankType.FIGHT_POWER_RANK, child);
                    if (index == 2)
                    {
                        child.Init(4);
                    }
                    else if (index == 1)
                    {
                        child.Init(3);
                    }
                    else if (index == 0)
                    {
                        child.Init(2);
                    }

                }
            }
            else if (index == 3)
            {
                var mountDlg = UEGlobal.GetUIMan().GetDialog<DlgRankMountFightPoint>();
                if (mountDlg != null)
                {
                    if (mountDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    mountDlg.Show();
                    mountDlg.Init(5);
                }
                else
                {
                    var child = UEGlobal.GetUIMan().OpenDialog<DlgRankMountFightPoint>(false);
                    dlg.AddSubUI((int)DlgRanksList.RankType.MOUNT_POWER_RANK, child);
                    child.Init(5);
                }
           }
            else if (index == 4)
            {
                var wingDlg = UEGlobal.GetUIMan().GetDialog<DlgRankWingFightPoint>();
                if (wingDlg != null)
                {
                    if (wingDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    wingDlg.Show();
                    wingDlg.Init(6);
                }
                else
                {
                    var child = UEGlobal.GetUIMan().OpenDialog<DlgRankWingFightPoint>(false);
                    dlg.AddSubUI((int)DlgRanksList.RankType.WING_POWER_RANK, child);
                    child.Init(6);
                }

            }
            else if (index == 5)
            {
                var servantDlg = UEGlobal.GetUIMan().GetDialog<DlgRankServentFightPoint>();
                if (servantDlg != null)
                {
                    if (servantDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    servantDlg.Show();
                    servantDlg.Init(7);
                }
                else
                {
                    var child = UEGlobal.GetUIMan().OpenDialog<DlgRankServentFightPoint>(false);
                    dlg.AddSubUI((int)DlgRanksList.RankType.SERVANT_POWER_RANK, child);
                    child.Init(7);
                }
             }

        }
        else if(data.fromIndex == (int)DlgRanksList.RankType.PLAYER_LEVEL_RANK)
        {
            if(index == 0)
            {
                var lvDlg = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerlevel>();
                if(lvDlg != null)
                {
                    if (lvDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    lvDlg.Show();
                    lvDlg.Init(1);
                }
                else
                {
                    var dlgChild = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerlevel>(false);
                    dlg.AddSubUI((int)DlgRanksList.RankType.PLAYER_LEVEL_RANK, dlgChild);
                    dlgChild.Init(1);
                }
            }
            else
            {
                var occulationLvDlg = UEGlobal.GetUIMan().GetDialog<DlgRankOccupationLevel>();
                if (occulationLvDlg != null)
                {
                    if (occulationLvDlg.IsShow() && (mPreSelectedIndex == index)) return;
                    occulationLvDlg.Show();
                    // Positions 1 to 5 map to Init arguments 8, 10, 9, 11 and 16, which are not in
                    // order; keep this table and the one in the open branch below identical.
                    if (index == 1)
                    {                        
                        occulationLvDlg.Init(8);
                    }
                    else if (index == 2)
                    {
                        occulationLvDlg.Init(10);
                    }
                     else if (index == 3)
                     {
                         occulationLvDlg.Init(9);
                     }
                    else if (index == 4)
                    {
                        occulationLvDlg.Init(11);
                    }
                    else if (index == 5)
                     {
                         occulationLvDlg.Init(16);
                     }
                     
                }
                else
                {
                    var occulationLvChild = UEGlobal.GetUIMan().OpenDialog<DlgRankOccupationLevel>(false);
                    dlg.AddSubUI((int)DlgRanksList.RankType.OCCUPATION_LV_RANK, occulationLvChild);
                    if (index == 1)
                    {
                        occulationLvChild.Init(8);
                    }
                    else if (index == 2)
                    {
                        occulationLvChild.Init(10);
                    }
                    else if (index == 3)
                    {
                        occulationLvChild.Init(9);
                    }
                    else if (index == 4)
                    {
                        occulationLvChild.Init(11);
                    }
                    else if (index == 5)
                    {
                        occulationLvChild.Init(16);
                    }
                }
            }
           
        }
        else if(data.fromIndex == (int)DlgRanksList.RankType.FLOWER_RANK)
        {
            int reqIndex = 0;
            // Position 0 requests 13 and position 1 requests 6013; any other position keeps 0.
            if (index == 0)
            {
                reqIndex = 13;
            }
            else if (index == 1)
            {
                reqIndex = 6013;
            }
            
            var flowerDlg = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
            if(flowerDlg != null)
            {
                if (flowerDlg.IsShow() && (mPreSelectedIndex == index)) return;
                flowerDlg.Show();                
                flowerDlg.Init(reqIndex);
            }
            else
            {
                var dlgChild = UEGlobal.GetUIMan().OpenDialog<DlgRankFlower>(false);
                dlg.AddSubUI((int)DlgRanksList.RankType.FLOWER_RANK, dlgChild);
                dlgChild.Init(reqIndex);
            }
        }
        else if(data.fromIndex == (int)DlgRanksList.RankType.CAMP_LEAGUE_RANK)
        {
            int reqIndex = 18;
            var dlgChild = UEGlobal.GetUIMan().GetDialog<DlgRankCampPersonal>();
            if(dlgChild != null)
            {
                if(dlgChild.IsShow() && (mPreSelectedIndex == index)) return;
                dlgChild.Show();
                dlgChild.Init(reqIndex);
            }
            else
            {
                var child = UEGlobal.GetUIMan().OpenDialog<DlgRankCampPersonal>(false);
                child.Init(reqIndex);
                // Stored under the key GetIndex gives for this group.
                dlg.AddSubUI((int)DlgRanksList.RankType.CAMP_LEAGUE_RANK, child);
            }
        }
        
        // Reached only when no early return fired, including entries whose fromIndex matches no
        // branch.
        mPreSelectedIndex = index;
    }

    /// <summary>
    /// For the fight power root, IsFolding is cleared on exactly the second call and left alone
    /// afterwards. A root with no sub list has _enableFolding turned off when selected, and nothing
    /// here turns it back on. The base handler runs last, so it sees both changes.
    /// </summary>
    public override void OnSelected(bool isSelected)
    {
        if (mIndex == (int)DlgRanksList.RankType.FIGHT_POWER_RANK)
        {
            mFirstCreate++;
            if (mFirstCreate == 2)
            {
                IsFolding = false;
            }
        }

        if(mDataList == null && isSelected)
        {
            _enableFolding = false;
        }

        base.OnSelected(isSelected);
    }
    protected override void OnDestroy()
    {		
        base.OnDestroy();
        // The reference is dropped after base cleanup; the list itself is the same object
        // DlgRanksList keeps in its sub groups.
        mDataList = null;
    }
    #region 函数
    /// <summary>
    /// Lets DlgRanksList.SelectRank pick a nested cell by position.
    /// </summary>
    public void SelectCell(int index)
    {
        if(SubScrollView != null)
        {
            SubScrollView.SelectCell(index, true);
        }
    }
    #endregion
}
