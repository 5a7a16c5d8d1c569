/*
 * Scroll view that reuses a limited pool of cell objects across a longer range of indexes, mapping
 * between a cell's list position and the Index it currently shows. OnInit hooks the DlgGridRecycle
 * container's item callback so that scrolling reinitialises a wrapped cell with its new real
 * index, and it limits the container to indexes 0 to mCellCount - 1. When a requested index has no
 * cell, HandleIndex moves the whole pool to start at that index's row block. Each Tick also
 * resizes _scrollBound to cover every cell.
 */
using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// Grid view for only simple grid,no accurate positions are supported.
/// Scroll grid view  let the size of grid all can be displayed,and has the scroll effect when the size of grids more than the panel defined.
/// </summary>
public class DlgRecycleScrollView : DlgScrollView
{
    /// <summary>
    /// Required: CheckResourceReference fails and logs an error when it is missing.
    /// </summary>
    public UIWidget _scrollBound; 



    public DlgRecycleScrollView()
        : base()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        DlgGridRecycle uiGridRecycle = _uiGridBase as DlgGridRecycle;
        if (uiGridRecycle != null)
        {
            uiGridRecycle.onInitializeItem = OnInitializeItem;
            uiGridRecycle.minIndex = 0;
            // With mCellCount 0 this is -1, so the range holds no index.
            uiGridRecycle.maxIndex = mCellCount - 1;
            uiGridRecycle.cullContent = false;
        }
    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex, bool isScroll)
    {
        // Only calls caused by scrolling reinitialise a cell.
        if (isScroll)
        {
            InitCell(wrapIndex, realIndex, true);
        }
    }

    protected override bool CheckResourceReference()
    {
        if (!base.CheckResourceReference())
        {
            return false;
        }

        if (_scrollBound == null)
        {
            UELogMan.LogError("_scrollBound == null", LoggerFile.LF_DEFAULT);
            return false;
        }

        // Positioned inside the scroll view before the base Init goes on to store the cell list.
        InitScrollBound();

        return true;
    }

    void InitScrollBound()
    {
        if (_scrollBound != null && _scrollView != null)
        {
            UEMonoTools.SetChildIdentity(_scrollView.gameObject, _scrollBound.gameObject, true);
            _scrollBound.pivot = UIWidget.Pivot.TopLeft;
            // Puts the bound at the first cell's top-left corner: with the first cell at (0,0) and
            // a 100x60 cell size, the bound sits at (-50,30).
            _scrollBound.transform.localPosition = _firstCellPos + new Vector2(-_cellSize.x * 0.5f, _cellSize.y * 0.5f);
        }
    }

    protected override int ObjIndexToRealIndex(int objIndex)
    {
        if (mCellList != null && objIndex >= 0 && objIndex < mCellList.Count)
        {
            return mCellList[objIndex].Index;
        }
        return -1;
    }

    protected override int RealIndexToObjIndex(int realIndex)
    {
        if (mCellList != null)
        {
            for (int i = 0; i < mCellList.Count; i++)
            {
                if (mCellList[i] != null && mCellList[i].Index == realIndex)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    protected override string GetCellObjName(int index, int realIndex)
    {
        if (_sourceCellObj != null)
        {
            // Index 2 and realIndex 14 give "2_14_" followed by the source cell object's name.
            return index + "_" + realIndex + "_" + _sourceCellObj.gameObject.name;
        }
        return null;
    }

    protected override int HandleIndex(int index, bool isFirst)
    {
        int objIndex = RealIndexToObjIndex(index);
        if (objIndex < 0)
        {
            // A miss means no pooled cell shows this index, so the pool is moved to cover it and
            // the search runs again; the result stays -1 if it still misses.
            RefeshOutsideCells(index, isFirst);
            objIndex = RealIndexToObjIndex(index);
        }
        return objIndex;
    }

    protected void RefeshOutsideCells(int index, bool isFirst)
    {
        if (mCellList != null)
        {
            // Rounds down to the start of the index's row block: with _rowCount 3, index 10 gives
            // 9. When not first, the pool starts GetMaxPerRow blocks earlier, so a GetMaxPerRow of
            // 2 gives 3.
            int baseIndex = index - index % _rowCount;
            int realIndex = isFirst ? baseIndex : baseIndex - _rowCount * GetMaxPerRow();

            DlgGridRecycle grid = _uiGridBase as DlgGridRecycle;
            if (grid != null)
            {
                grid.ResetChildPositions(realIndex);
            }

            for (int i = 0; i < mCellList.Count; i++)
            {
                // Pool slot i shows real index realIndex + i.
                InitCell(i, realIndex + i, true);
            }
        }
    }

    protected override int GetCreateCellCount()
    {
        // One extra line beyond what fits, capped by the total: GetMaxPerRow 4 and _rowCount 3
        // give 15 objects, or fewer if mCellCount is smaller.
        return Mathf.Min((GetMaxPerRow() + 1) * _rowCount, mCellCount);
    }

    protected override void ChangeScrollbarShowType()
    {
        base.ChangeScrollbarShowType();
        if (_scrollBound != null)
        {
            _scrollBound.gameObject.SetActive(_scrollBarType != ScrollBarShowType.NotDisplay);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        HandleScrollBarBounds();
    }

    protected void HandleScrollBarBounds()
    {
        // Runs every tick unless the scroll bar type is Display.
        if (_scrollBound != null && _scrollBarType != ScrollBarShowType.Display)
        {
            // Rounds up: 10 cells in 3 rows give 4.
            int maxPerPage = mCellCount / _rowCount + (mCellCount % _rowCount > 0 ? 1 : 0);
            if (_direction == ViewDirection.Vertical)
            {
                // The bound's size is rounded cell size times the row and column counts, with the
                // axes chosen by _direction.
                _scrollBound.height = Mathf.RoundToInt(_cellSize.y) * _rowCount;
                _scrollBound.width = Mathf.RoundToInt(_cellSize.x) * maxPerPage;
            }
            else
            {
                _scrollBound.width = Mathf.RoundToInt(_cellSize.x) * _rowCount;
                _scrollBound.height = Mathf.RoundToInt(_cellSize.y) * maxPerPage;
            }
        }
    }
}
