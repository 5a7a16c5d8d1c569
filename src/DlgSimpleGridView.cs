/*
 * Grid view over cells that already exist in the scene instead of being created, gathered either
 * from the DlgGrid's children in order or from a manual list. Init numbers each cell by its list
 * position, points it at this view and initialises it, then passes the list to the base Init, and
 * only after that runs the per-cell init callback. In manual mode an empty list is filled by
 * searching descendants for names built from a prefix, a number and a suffix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Grid view for only simple grid,no accurate positions are supported.
/// </summary>
public class DlgSimpleGridView : DlgGridViewBase
{
    public DlgGrid _uiGrid;
    public bool _manualSelectCell = false;
    public int _FirstCellIndex;//记录名称序号起始值
    public List<DlgGridCell> _manualCellList;
    public string _cellNamePre = "CellNamePre";
    public string _cellNamePost = "CellNamePost";
    public int _tabCellCount = 5;

    public void Init(DelegateCellEvent initCellCallback = null, DelegateCellEvent selectCellCallback = null)
    {
        List<DlgGridCell> list = new List<DlgGridCell>();
        if (!_manualSelectCell)
        {
            if (_uiGrid != null)
            {
                _uiGrid.hideInactive = false;
                List<Transform> cellList = _uiGrid.GetChildList();
                for (int i = 0; i < cellList.Count; ++i)
                {
                    list.Add(cellList[i].GetComponent<DlgGridCell>());
                }
            }
        }
        else
        {
            if (_manualCellList == null || _manualCellList.Count == 0)
            {
                _manualCellList = FindCellList();
            }
            if (_manualCellList == null)
            {
                UELogMan.LogError("_manualCellList == null", LoggerFile.LF_DEFAULT);
            }

            for (int i = 0; i < _manualCellList.Count; ++i)
            {
                list.Add(_manualCellList[i]);
            }
        }

        for (int i = 0; i < list.Count; ++i)
        {
            DlgGridCell cell = list[i];
            // Index equals list position here, so selection by Index and by position refer to the
            // same cell.
            cell.Index = i;
            cell.ParentView = this;
            cell.Init();
        }

        Init(list, selectCellCallback);

        // Runs after the base Init, so the selection callback and cell count are already in place
        // when it runs.
        for (int i = 0; i < list.Count; ++i)
        {
            if (initCellCallback != null)
            {
                initCellCallback.Invoke(list[i], i);
            }
        }
    }

    List<DlgGridCell> FindCellList()
    {
        DlgGridCell[] grids = UEMonoTools.GetComponentsInChildren<DlgGridCell>(gameObject, true, true);
        List<DlgGridCell> retList = new List<DlgGridCell>();
        // With prefix "Tab", empty suffix, _FirstCellIndex 1 and _tabCellCount 3, it takes the
        // first descendant whose name contains "Tab1", then "Tab2", then "Tab3". Contains also
        // matches "Tab10" for "Tab1", and numbers with no match are left out, so the list can be
        // shorter.
        for (int i = 0; i < _tabCellCount; ++i)
        {
            for (int j = 0; j < grids.Length; ++j)
            {
                if (grids[j].name.Contains(_cellNamePre + (i + _FirstCellIndex) + _cellNamePost))
                {
                    retList.Add(grids[j]);
                    break;
                }
            }
        }
        return retList;
    }

    protected override void ChangeView()
    {
        // A grid assigned in the inspector is kept; otherwise the first DlgGrid among the
        // descendants is used.
        if (_uiGrid == null)
        {
            _uiGrid = UEMonoTools.GetComponentInChildren<DlgGrid>(gameObject, true, true);
            if (_uiGrid == null)
            {
                UELogMan.LogError("_uiGrid == null", LoggerFile.LF_DEFAULT);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_manualCellList != null)
        {
            _manualCellList.Clear();
            _manualCellList = null;
        }
    }
}
