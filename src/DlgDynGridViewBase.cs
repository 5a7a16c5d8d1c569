using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// A grid view that makes its cells from a source cell: Init(count, create, select) copies the
/// source cell into the grid (_uiGridBase) until GetCreateCellCount cells are there, gives each
/// its index and this view, and hands each to the create callback; the select callback runs when
/// a cell is selected. _rowCount cells make a line; lines go down (Vertical) or right
/// (Horizontal). The source cell itself stays hidden.
/// </summary>
public class DlgDynGridViewBase : DlgGridViewBase
{
    public enum ViewDirection
    {
        Horizontal,
        Vertical,
    }

    public ViewDirection _direction = ViewDirection.Vertical;
    public int _rowCount = 1;
    public DlgGrid _uiGridBase;
    public GameObject _sourceCellObj;

    protected DlgGridCell mSourceCell;
    protected Transform _viewParent;
    protected Vector2 _firstCellPos;

    private DelegateCellEvent mCreateCellCallback;

    public void Init(int count, DelegateCellEvent createCellCallback, DelegateCellEvent selectCellCallback = null)
    {
        CurSelectlIndex = -1;
        mCreateCellCallback = createCellCallback;
        mSelectCellCallback = selectCellCallback;
        SetCellCount(Mathf.Max(count, 0));
        if (!CheckResourceReference())
        {
            return;
        }
        if (mSourceCell == null)
        {
            InitSorceCell();
        }
        ChangeView();
        base.Init();

        CreateCells(GetCreateCellCount());
        for (int i = 0; i < mCellList.Count; i++)
        {
            InitCell(i, i, false);
        }
        Reposition();
    }

    // Makes or removes cell objects until there are count of them.
    void CreateCells(int count)
    {
        if (mCellList == null)
        {
            mCellList = new List<DlgGridCell>();
        }
        while (mCellList.Count > count)
        {
            DlgGridCell cell = mCellList[mCellList.Count - 1];
            mCellList.RemoveAt(mCellList.Count - 1);
            if (cell != null)
            {
                cell.gameObject.SetActive(false);
                Destroy(cell.gameObject);
            }
        }
        while (mCellList.Count < count)
        {
            mCellList.Add(CreateCell(mCellList.Count));
        }
    }

    DlgGridCell CreateCell(int index)
    {
        GameObject go = Instantiate(mSourceCell.gameObject) as GameObject;
        UEMonoTools.SetChildIdentity(_uiGridBase.gameObject, go);
        go.SetActive(true);
        go.name = GetCellObjName(index, index);
        DlgGridCell cell = go.GetComponent<DlgGridCell>();
        cell.ParentView = this;
        return cell;
    }

    /// <summary>
    /// Binds the cell object at objIndex to data row realIndex and hands it to the create
    /// callback; isScroll is set when a recycling grid reuses it while scrolling.
    /// </summary>
    protected void InitCell(int objIndex, int realIndex, bool isScroll)
    {
        if (mCellList == null || objIndex < 0 || objIndex >= mCellList.Count || mCellList[objIndex] == null)
        {
            return;
        }
        DlgGridCell cell = mCellList[objIndex];
        cell.Index = realIndex;
        cell.ParentView = this;
        cell.gameObject.name = GetCellObjName(objIndex, realIndex);
        cell.Init();
        cell.Selected = realIndex == CurSelectlIndex;
        if (mCreateCellCallback != null)
        {
            mCreateCellCallback(cell, realIndex);
        }
    }

    protected virtual string GetCellObjName(int index, int realIndex)
    {
        return index.ToString();
    }

    protected virtual int GetCreateCellCount()
    {
        return mCellCount;
    }

    /// <summary>
    /// Takes the cell component of the source cell object (adding a plain cell when it has
    /// none) and hides the source, so only its copies show.
    /// </summary>
    protected virtual void InitSorceCell()
    {
        mSourceCell = _sourceCellObj.GetComponent<DlgGridCell>();
        if (mSourceCell == null)
        {
            mSourceCell = _sourceCellObj.AddComponent<DlgGridCell>();
        }
        _sourceCellObj.SetActive(false);
    }

    public UITweener[] GetSourceCellTweens()
    {
        if (_sourceCellObj == null)
        {
            return null;
        }
        return UEMonoTools.GetComponentsInChildren<UITweener>(_sourceCellObj, true, true);
    }

    protected override bool CheckResourceReference()
    {
        if (_uiGridBase == null)
        {
            UELogMan.LogError("_uiGridBase == null", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (_sourceCellObj == null)
        {
            UELogMan.LogError("_sourceCellObj == null", LoggerFile.LF_DEFAULT);
            return false;
        }
        _viewParent = _uiGridBase.transform.parent;
        return base.CheckResourceReference();
    }

    protected override void ChangeView()
    {
        base.ChangeView();
        ChangeDirection();
        ChangeCellContainer();
    }

    protected virtual void ChangeDirection()
    {
    }

    // Sets the grid up for the direction: _rowCount cells a line.
    protected virtual void ChangeCellContainer()
    {
        if (_rowCount < 1)
        {
            _rowCount = 1;
        }
        _uiGridBase.maxPerLine = _rowCount;
        _uiGridBase.arrangement = _direction == ViewDirection.Vertical ? DlgGrid.Arrangement.Horizontal : DlgGrid.Arrangement.Vertical;
        _uiGridBase.hideInactive = false;
    }

    public virtual void Reposition()
    {
        if (_uiGridBase == null)
        {
            return;
        }
        _uiGridBase.Reposition();
        if (mCellList != null && mCellList.Count > 0 && mCellList[0] != null)
        {
            _firstCellPos = mCellList[0].transform.localPosition;
        }
    }

    // UpdateView fills every cell again too (the callers redraw a list by it)
    protected override void OnUpdateView()
    {
        UpdateViewOnly();
        base.OnUpdateView();
    }

    // Fills every cell again through the create callback; the selection stays.
    public void UpdateViewOnly()
    {
        if (mCellList == null)
        {
            return;
        }
        for (int i = 0; i < mCellList.Count; i++)
        {
            if (mCellList[i] != null)
            {
                InitCell(i, mCellList[i].Index, false);
            }
        }
    }

    // Adds one cell at the end, handed to the create callback, and returns it.
    public DlgGridCell AddCell()
    {
        if (mSourceCell == null && (!CheckResourceReference() || _sourceCellObj == null))
        {
            return null;
        }
        if (mSourceCell == null)
        {
            InitSorceCell();
        }
        if (mCellList == null)
        {
            mCellList = new List<DlgGridCell>();
        }
        DlgGridCell cell = CreateCell(mCellList.Count);
        mCellList.Add(cell);
        SetCellCount(mCellList.Count);
        InitCell(mCellList.Count - 1, mCellList.Count - 1, false);
        Reposition();
        return cell;
    }

    // Removes the cell; the ones after it move up one index.
    public void RemoveCell(DlgGridCell cell)
    {
        if (mCellList == null || cell == null || !mCellList.Remove(cell))
        {
            return;
        }
        int removed = cell.Index;
        cell.gameObject.SetActive(false);
        Destroy(cell.gameObject);
        for (int i = 0; i < mCellList.Count; i++)
        {
            mCellList[i].Index = i;
        }
        SetCellCount(mCellList.Count);
        if (CurSelectlIndex == removed)
        {
            CurSelectlIndex = -1;
        }
        else if (CurSelectlIndex > removed)
        {
            CurSelectlIndex--;
        }
        Reposition();
    }

    public void Clear()
    {
        CreateCells(0);
        SetCellCount(0);
        CurSelectlIndex = -1;
    }

    // Scrolls to pos, 0 the first end and 1 the last; a plain grid doesn't scroll.
    protected virtual void SetToPos(float pos)
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    void Update()
    {
        if (mIsInited)
        {
            Tick();
        }
    }

    protected virtual void Tick()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mSourceCell = null;
        mCreateCellCallback = null;
    }
}
