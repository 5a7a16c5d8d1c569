/*
 * Extends the grid view with a clipped, draggable viewport. ChangeView applies the settings to the
 * parts: it sizes the background drag area, sets the scroll bars and the panel clip region, resets
 * the scroll view, then recounts the lines of cells. Scrolling to a cell starts in GetCellPos,
 * which turns the panel's world corners into first and last anchor points. The UICenterOnPosition
 * component then springs the grid so that a chosen cell sits on one of those anchors. When a drag
 * ends with _autoAlign on, RecenterCell snaps to the cell nearest the first anchor.
 * CheckResourceReference caches the panel and the center component, which ScrollToCell uses
 * without checking.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// 滑动视口,默认锚点在中心,也出于这个考虑,GameObject的放置请尽量摆放在视口的中心
/// 
/// 这里的宽和高是指可滑动的范围
/// - 如果是上下滑,其主控制值是高
///  - 如果是左右滑,其主控制值是宽
/// </summary>
[ExecuteInEditMode]
public class DlgScrollView : DlgGridView
{
    /// <summary>
    /// Spring strength used when a scroll should not animate; such a stiff spring lands on the
    /// target almost at once.
    /// </summary>
    protected const float MAX_SCROLL_SPEED          = 200000;

       /// <summary>
       /// Number of whole cells that fit along the scroll axis, set by ChangeCellMaxPerRow, e.g.
       /// view height 500 and cell height 120 give 4.
       /// </summary>
       protected int          mCellMaxPerRow;
       /// <summary>
       /// Number of lines of cells along the scroll axis, where _rowCount cells make one line; see
       /// ChangeCellCountPerRow.
       /// </summary>
       protected int          mCellPerRow;
    /// <summary>
    /// Called from ScrollToCell with the target index just before the centering spring starts, not
    /// when it finishes.
    /// </summary>
    private DlgScrollView.OnAutoAlignFinishDelegate mOnAutoAlignFinishCallback;

    /// <summary>
    /// When true, ChangeBackground resizes the background widget and collider to _viewSize and
    /// moves the background to _viewCenter.
    /// </summary>
    public bool _autoDragArea               = true;
    /// <summary>
    /// Size of the clip region; it also drives the background size, the cells-per-line count and
    /// the local-to-world ratio.
    /// </summary>
    public Vector2 _viewSize;
    public Vector2 _viewBorderSoftness;
    public bool _ignoreSoftnessRegion       = true;
    public Transform _background;
    public UIScrollBar _hScrollBar;
    public UIScrollBar _vScrollBar;
    public ScrollBarShowType _scrollBarType = ScrollBarShowType.WhenDragging;    
    public bool _forbidDragIfFit            = true;
    public bool _autoAlign                  = true;
    public float _scrollSpeed               = 8.0f;
    public UIScrollView _scrollView;

    /// <summary>
    /// Always zero, so the clip region and the background are centered on the panel's local origin.
    /// </summary>
    protected readonly Vector2 _viewCenter = Vector2.zero;
    protected UICenterOnPosition   mCenterOnPosition;
    protected UIPanel mScrollViewPanel;
    /// <summary>
    /// Shared buffer that GetViewCorners overwrites on each call and returns, in the order
    /// left-bottom, left-top, right-top, right-bottom; callers that keep the values must copy them.
    /// </summary>
    protected Vector2[] mViewCorners  = new Vector2[4];
    public bool _showClipRange = true;
    public float _clipCenterSize = 2;

    public bool _scrollTo = false;
    public int _scrollToIndex = 0;
    public bool _withAnim = true;
    public bool _isSelectCell = true;

    public override void OnInit()
    {
        base.OnInit();

        if (_scrollView != null)
        {
            // Assignment replaces any delegate already set on the scroll view.
            _scrollView.onDragFinished = OnDragFinished;
        }

        if (_hScrollBar != null)
        {
            _hScrollBar.SetInvokeCallbackOnStart(false);
        }

        if (_vScrollBar != null)
        {
            _vScrollBar.SetInvokeCallbackOnStart(false);
        }
    }

    public void OnDragFinished()
    {
        if (_autoAlign)
        {
            RecenterCell();
        }
    }

    /// <summary>
    /// With animation the first cell is also selected through SelectAndScrollToCell; without it
    /// only the scroll bars move to 0 and the selection is untouched.
    /// </summary>
    public void ScrollToTop(bool withAnim = false)
    {
        if (withAnim)
        {
            SelectAndScrollToCell(0, withAnim);
        }
        else
        {
            SetToPos(0);
        }
    }

     /// <summary>
     /// With animation the target is mCellList.Count - 1, so an empty list gives -1, which
     /// SelectAndScrollToCell logs and rejects.
     /// </summary>
     public void ScrollToBottom(bool withAnim = false)
     {
        if (withAnim)
        {
            SelectAndScrollToCell(mCellList.Count - 1, true);
        }
        else
        {
            SetToPos(1);
        }
    }

    /// <summary>
    /// Asks the center component which cell is closest to the first anchor (top when vertical, left
    /// when horizontal), maps that to a real index and springs to it with animation, without
    /// changing the selection; does nothing if the center component is not cached.
    /// </summary>
    public virtual void RecenterCell()
    {
        Vector2 cellPosFirst = new Vector2();
        Vector2 cellPosLast = new Vector2();
        GetCellPos(out cellPosFirst, out cellPosLast);

        if (mCenterOnPosition != null)
        {
            int nextIndex = mCenterOnPosition.GetClosestToPos(cellPosFirst);
            int realIndex = ObjIndexToRealIndex(nextIndex);

            ScrollToCell(realIndex, true);
        }
    }

    public virtual void SelectAndScrollToCell(int index, bool withAnim = false, bool invokeCallback = true)
    {
        // The index is checked against mCellCount, not against mCellList.Count.
        if (mCellList == null || index < 0 || index >= mCellCount)
        {
            UELogMan.LogError("_cellList == null || nIndex < 0 || nIndex >= mCellCount , index = " + index);
            return;
        }

        ScrollToCell(index, withAnim);
        SelectCell(index, invokeCallback);
    }

    public virtual void ScrollToCell(int index, bool withAnim = false)
    {
        // If every line already fits in the view there is nothing to scroll to.
        if (GetMaxPerRow() >= mCellPerRow)
            return;

        Vector2 cellPosFirst = new Vector2();
        Vector2 cellPosLast = new Vector2();
        GetCellPos(out cellPosFirst, out cellPosLast);

        mCenterOnPosition.springStrength = withAnim ? _scrollSpeed :  MAX_SCROLL_SPEED;

        // Integer division before the float store, so this is the whole line index, e.g. index 7
        // with 3 cells per line gives 2.
        float perRow = index / _rowCount;
        if (perRow < mCellPerRow - GetMaxPerRow())
        {
            int scrollIndex = HandleIndex(index, true);
            if (scrollIndex >= 0 && scrollIndex < mCellList.Count && mCellList[scrollIndex] != null)
            {
                // Reports the requested index before the spring starts.
                FinishAutoAlign(index);
                mCenterOnPosition.CenterOn(mCellList[scrollIndex].transform, cellPosFirst);
            }
        }
        else 
        {
            // End case: the reported index is the last cell, not the requested one.
            int scrollIndex1 = mCellCount - 1;
            int scrollIndex2 = HandleIndex(scrollIndex1, false);

            if (scrollIndex2 >= 0 && scrollIndex2 < mCellList.Count && mCellList[scrollIndex2] != null)
            {
                FinishAutoAlign(scrollIndex1);
                mCenterOnPosition.CenterOn(mCellList[scrollIndex2].transform, cellPosLast);
            }
        }
    }

    /// <summary>
    /// Hook that maps a real index to the mCellList slot to center, isFirst telling which anchor is
    /// used; identity here, so mCellList is indexed directly.
    /// </summary>
    protected virtual int HandleIndex(int index, bool isFirst)
    {
        return index;
    }

    /// <summary>
    /// Compares against the left-bottom and right-top corners, edges included; with isLocal false
    /// the corners are first moved into world space through _viewParent.
    /// </summary>
    public bool IsPointInView(Vector2 point, bool isLocal)
    {
        Vector2[] viewCorners = GetViewCorners(isLocal);

        if (point.x >= viewCorners[0].x && point.x <= viewCorners[2].x && point.y >= viewCorners[0].y && point.y <= viewCorners[2].y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when every corner of the cell lies inside the view, so a partly visible cell
    /// counts as outside; both sides are compared in world space.
    /// </summary>
    public bool IsCellInView(DlgGridCell cell)
    {
        Vector2[] cellCorners = cell.GetCorners(false);

        for (int i = 0; i < cellCorners.Length; ++i)
        {
            if (!IsPointInView(cellCorners[i], false))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The rectangle is centered on the panel clip offset, e.g. size (400, 600) at center (0, 0)
    /// gives corners from (-200, -300) to (200, 300).
    /// </summary>
    protected Vector2[] GetViewCorners(bool isLocal)
    {
        Vector2 viewCenter = GetViewCenter();
        Vector2 size = _viewSize;

        float viewCenterX = size.x * 0.5f;
        float viewCenterY = size.y * 0.5f;

        // 左下角
        mViewCorners[0] = new Vector3(viewCenter.x - viewCenterX, viewCenter.y - viewCenterY);
        // 左上
        mViewCorners[1] = new Vector3(viewCenter.x - viewCenterX, viewCenter.y + viewCenterY);
        // 右上
        mViewCorners[2] = new Vector3(viewCenter.x + viewCenterX, viewCenter.y + viewCenterY);
        // 右下
        mViewCorners[3] = new Vector3(viewCenter.x + viewCenterX, viewCenter.y - viewCenterY);

        // 将本地世界坐标转换成外部坐标
        if (!isLocal && _viewParent != null)
        {
            for (int i = 0; i < mViewCorners.Length; ++i)
            {
                mViewCorners[i] = _viewParent.transform.TransformPoint(mViewCorners[i]);
            }
        }

        return mViewCorners;
    }

    protected virtual int GetMaxPerRow()
    {
        return mCellMaxPerRow;
    }

    /// <summary>
    /// Horizontal views use the left and right anchors, every other direction the top and bottom
    /// ones.
    /// </summary>
    protected virtual void GetCellPos(out Vector2 cellPosFirst, out Vector2 cellPosLast)
    {
        Vector3 cellPosLeft;
        Vector3 cellPosRight;
        Vector3 cellPosTop;
        Vector3 cellPosBottom;
        ChangeCellEdgePos(out cellPosLeft, out cellPosRight, out cellPosTop, out cellPosBottom);

        if (_direction == DlgDynGridViewBase.ViewDirection.Horizontal)
        {
            cellPosFirst = cellPosLeft;
            cellPosLast = cellPosRight;
        }
        else 
        {
            cellPosFirst = cellPosTop;
            cellPosLast = cellPosBottom;
        }
    }

    /// <summary>
    /// Gives each BoxCollider under the source cell a drag component bound to _scrollView so that
    /// drags on a cell scroll the view, then lets a DlgScrollCell set up its ignored contents, all
    /// before the base step runs.
    /// </summary>
    protected override void InitSorceCell()
    {
        BoxCollider[] colliders = UEMonoTools.GetComponentsInChildren<BoxCollider>(_sourceCellObj, true, true);
        if (colliders != null)
        {
            for (int i = 0; i < colliders.Length; ++i)
            {
                if (colliders[i] != null)
                {
                    InitUIDragScrollView(colliders[i]);
                }
            }
        }

        if (mSourceCell != null)
        {
            DlgScrollCell scrollCell = mSourceCell as DlgScrollCell;
            if (scrollCell != null)
            {
                scrollCell.InitIgnoreContents();
            }            
        }

        base.InitSorceCell();
    }

    /// <summary>
    /// Reuses the first drag component that is unbound or already bound to this scroll view, and
    /// otherwise adds a new one. Components bound to other scroll views are kept and not rebound,
    /// and no duplicate is added for this view.
    /// </summary>
    private void InitUIDragScrollView(BoxCollider collider)
    {
        if (collider != null)
        {
            UIDragScrollView npDrag = null;
            UIDragScrollView[] arrUIDrags = collider.gameObject.GetComponents<UIDragScrollView>();

            bool haveThisComponent = false;
            if (arrUIDrags != null && arrUIDrags.Length > 0)
            {
                for (int i = 0; i < arrUIDrags.Length; ++i)
                {
                    if (arrUIDrags[i].scrollView == null || arrUIDrags[i].scrollView == _scrollView)
                    {
                        npDrag = arrUIDrags[i];
                        haveThisComponent = true;
                        break;
                    }
                }
            }

            if (!haveThisComponent)
            {
                npDrag = collider.gameObject.AddComponent<UIDragScrollView>();
            }

            if (npDrag != null)
            {
                npDrag.scrollView = _scrollView;
            }
        }
    }

    /// <summary>
    /// Clamps to the 0 to 1 range, e.g. 1.3 becomes 1, and writes both bars whatever the direction,
    /// so GetProgress reads the same value on either axis.
    /// </summary>
    protected override void SetToPos(float pos)
    {
        pos = Mathf.Clamp(pos, 0f, 1f);
        _hScrollBar.value = pos;
        _vScrollBar.value = pos;

        _scrollView.UpdatePosition();

        // In NotDisplay mode ChangeScrollbarShowType has deactivated both bar objects, so the
        // scroll view is told to apply the bar values itself.
        if (_scrollBarType == ScrollBarShowType.NotDisplay)
        {
            _scrollView.OnScrollBar();
        }
    }

    private Vector4 GetClipRange()
    {
        // Center goes in x and y and size in z and w, the layout baseClipRegion takes.
        return new Vector4(_viewCenter.x, _viewCenter.y, _viewSize.x, _viewSize.y);
    }

    protected override void ChangeView()
    {
        base.ChangeView();

        ChangeBackground();
        ChangeScrollbarShowType();
        ChangeClipRange();
        ChangeUIScrollView();

        // Runs last and uses mCellCount and _rowCount to recount the lines of cells.
        ChangeCellCountPerRow();
    }

    protected void ChangeClipRange()
    {
        if (mScrollViewPanel != null)
        {
            mScrollViewPanel.baseClipRegion = GetClipRange();
            // Clearing the clip offset puts the view back at its start and also moves the center
            // GetViewCorners uses.
            mScrollViewPanel.clipOffset     = Vector2.zero;
            mScrollViewPanel.clipSoftness   = _viewBorderSoftness;
            // Widgets under the panel move while scrolling, so they must not be treated as static.
            mScrollViewPanel.widgetsAreStatic = false;
        }
    }

    protected void ChangeBackground()
    {
        // The background always gets a drag component, so a drag on empty space between cells
        // still scrolls; this throws if _background is null, which CheckResourceReference rules
        // out.
        UEMonoTools.GetOrAddComponent<UIDragScrollView>(_background.gameObject);

        if( this._uiGridBase is DlgGridRecycle)
            UIDragScrollView.SetStopDraggingIgnoreComponent(typeof(DlgGridRecycle));

        if (_autoDragArea)
        {
            UIWidget widget = _background.GetComponent<UIWidget>();
            if (widget != null)
            {
                // The widget size is truncated to whole units, e.g. 400.7 becomes 400, while the
                // collider below keeps the exact _viewSize.
                widget.width = (int)_viewSize.x;
                widget.height = (int)_viewSize.y;
                widget.pivot = UIWidget.Pivot.Center;
                widget.autoResizeBoxCollider = true;
                widget.ResizeCollider();
            }

            BoxCollider boxCollider = _background.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.size = _viewSize;
            }

            _background.localPosition = _viewCenter;
        }
    }

    /// <summary>
    /// Sets the scroll axis and content pivot for the direction and shows only the matching bar.
    /// Max-per-row is recomputed last because it depends on the axis.
    /// </summary>
    protected override void ChangeDirection()
    {
        base.ChangeDirection();

        if (_direction == DlgDynGridViewBase.ViewDirection.Horizontal)
        {
            _scrollView.movement        = UIScrollView.Movement.Horizontal;
            _scrollView.contentPivot    = UIWidget.Pivot.Left;

            ActiveScrollBar(_hScrollBar, true);
            ActiveScrollBar(_vScrollBar, false);
        }
        else if (_direction == DlgDynGridViewBase.ViewDirection.Vertical)
        {
            _scrollView.movement        = UIScrollView.Movement.Vertical;
            _scrollView.contentPivot    = UIWidget.Pivot.Top;

            ActiveScrollBar(_hScrollBar, false);
            ActiveScrollBar(_vScrollBar, true);
        }

        ChangeCellMaxPerRow();
    }

    protected virtual void ChangeCellMaxPerRow()
    { 
        if (_direction == DlgDynGridViewBase.ViewDirection.Horizontal)
        {
            // Truncating division, e.g. view width 500 and cell width 120 give 4, so a partly
            // visible cell is not counted.
            mCellMaxPerRow = (int)(_viewSize.x / _cellSize.x);
        }
        else if (_direction == DlgDynGridViewBase.ViewDirection.Vertical)
        {
            mCellMaxPerRow = (int)(_viewSize.y / _cellSize.y);
        }
    }

    /// <summary>
    /// In WhenDragging mode the bar alpha is left unchanged; only the active state is set.
    /// </summary>
    private void ActiveScrollBar(UIScrollBar scrollBar, bool isActive)
    {
        if (_scrollBarType != ScrollBarShowType.WhenDragging)
        {
            scrollBar.alpha = isActive ? 1 : 0;
        }

        scrollBar.gameObject.SetActive(isActive);
    }
    
    protected virtual void ChangeScrollbarShowType()
    {
        if (_scrollBarType == ScrollBarShowType.Display)
        {
            _scrollView.showScrollBars = UIScrollView.ShowCondition.Always;
        }
        else if (_scrollBarType == ScrollBarShowType.NotDisplay)
        {
            // NotDisplay also hides both bars outright, whichever direction is set.
            _scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
            ActiveScrollBar(_hScrollBar, false);
            ActiveScrollBar(_vScrollBar, false);
        }
        else if (_scrollBarType == ScrollBarShowType.WhenDragging)
        {
            _scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
        }
    }

    private void ChangeUIScrollView()
    {
        if (_scrollView != null)
        {
            _scrollView.disableDragIfFits   = _forbidDragIfFit;
            // Resetting the local position discards any current scroll offset.
            _scrollView.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Checks each reference in turn, logging and returning false at the first one missing; the
    /// panel and the center component are looked up once and cached.
    /// </summary>
    protected override bool CheckResourceReference()
    {
        if (mScrollViewPanel == null)
        {
            mScrollViewPanel = _scrollView.GetComponent<UIPanel>();
            if (mScrollViewPanel == null)
            {
                UELogMan.LogError("cannot find UIPanel in " + _scrollView);
                return false;
            }
        }

        if ( !base.CheckResourceReference())
            return false;

        if (mCenterOnPosition == null)
        {
            mCenterOnPosition = _uiGridBase.GetComponent<UICenterOnPosition>();

            if (mCenterOnPosition == null)
            {
                UELogMan.LogError("cannot find UICenterOnPosition in " + _uiGridBase);
                return false;
            }

            // Wired only when the component is first found, so the handler is attached once.
            mCenterOnPosition.onFinished = OnCenterFinished;
        }

        if (_background == null)
        {
            UELogMan.LogError("_background == null");
            return false;
        }

        if (_hScrollBar == null)
        {
            UELogMan.LogError("_hScrollBar == null");
            return false;
        }

        if (_vScrollBar == null)
        {
            UELogMan.LogError("_vScrollBar == null");
            return false;
        }

        if (_scrollView == null)
        {
            UELogMan.LogError("_scrollView == null");
            return false;
        }

        if (_scrollView.panel == null)
        {
            UELogMan.LogError("_scrollView.panel == null");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Width of the panel's top edge in world units divided by _viewSize.x, e.g. 4 world units over
    /// 400 gives 0.01; returns 0 without a panel.
    /// </summary>
    protected float GetLocalToWorldRatio()
    {
        if (_scrollView == null || _scrollView.panel == null)
        { 
            return 0f;
        }

        Vector3[] arrCorners = _scrollView.panel.worldCorners;
        Vector3 leftBottom  = arrCorners[1];
        Vector3 rightTop = arrCorners[2];

        return (rightTop - leftBottom).x / _viewSize.x;
    }

    /// <summary>
    /// Takes the midpoint of each panel edge and moves it inward by half a cell scaled to world
    /// units, giving the spot where a cell's center sits flush with that edge. Example: ratio 0.01
    /// and cell (100, 80) give an inset of (0.5, 0.4). The x ratio is used for both axes, z is
    /// dropped, and every result is zero without a panel.
    /// </summary>
    protected void ChangeCellEdgePos(out Vector3 cellPosLeft, out Vector3 cellPosRight, out Vector3 cellPosTop, out Vector3 cellPosBottom)
    {
        if (_scrollView == null || _scrollView.panel == null)
        {
            cellPosLeft = Vector3.zero;
            cellPosRight = Vector3.zero;
            cellPosTop = Vector3.zero;
            cellPosBottom = Vector3.zero;

            return;
        }

        Vector3[] arrCorners = _scrollView.panel.worldCorners;

        Vector3 panelLeftBottom = arrCorners[0];
        Vector3 panelLeftTop    = arrCorners[1];        
        Vector3 panelRightTop   = arrCorners[2];
        Vector3 panelRightBottom = arrCorners[3];
        Vector3 panelCenter     = (panelLeftBottom + panelRightTop) * 0.5f;
        Vector3 panelMiddleLeft     = (panelLeftBottom + panelLeftTop) * 0.5f;
        Vector3 panelMiddleRight    = (panelRightBottom + panelRightTop) * 0.5f;
        Vector3 panelMiddleTop      = (panelLeftTop + panelRightTop) * 0.5f;
        Vector3 panelMiddleBottom   = (panelLeftBottom + panelRightBottom) * 0.5f;

        float worldRatio    = (panelRightTop - panelLeftTop).x / _viewSize.x;

        Vector2 cellWorldSize = _cellSize * 0.5f;
        Vector2 halfCellWorldSize = cellWorldSize * worldRatio;

        cellPosLeft   = (Vector2)panelMiddleLeft  + new Vector2(halfCellWorldSize.x, 0);
        cellPosRight  = (Vector2)panelMiddleRight - new Vector2(halfCellWorldSize.x, 0);
        cellPosTop    = (Vector2)panelMiddleTop   - new Vector2(0, halfCellWorldSize.y);
        cellPosBottom = (Vector2)panelMiddleBottom+ new Vector2(0, halfCellWorldSize.y);
    }

    /// <summary>
    /// Rounds up, e.g. 10 cells at 3 per line give 3 + 1 = 4 lines and 9 cells give 3; a _rowCount
    /// of 0 gives 0 lines.
    /// </summary>
    protected virtual void ChangeCellCountPerRow()
    {
        if ( _rowCount != 0)
        {
            mCellPerRow = mCellCount / _rowCount + ((mCellCount % _rowCount == 0) ? 0 : 1);
        }
        else
        {
            mCellPerRow = 0;
        }
    }

    /// <summary>
    /// True when the scroll view reports no movement needed on the active axis.
    /// </summary>
    public bool IsFitContent()
    {
        if (_direction == DlgDynGridViewBase.ViewDirection.Horizontal)
        {
            return !_scrollView.shouldMoveHorizontally;
        }
        else
        {
            return !_scrollView.shouldMoveVertically;
        }
    }

    /// <summary>
    /// Reads the bar of the active axis; vertical is used for every direction that is not
    /// horizontal.
    /// </summary>
    public float GetProgress()
    {
        if (_direction == ViewDirection.Horizontal)
        {
            return _hScrollBar.value;
        }
        else 
        {
            return _vScrollBar.value;
        }
    }

    public void SetProgress(float progress)
    {
        SetToPos(progress);
    }

    /// <summary>
    /// Empty hook called when the center component finishes, wired in CheckResourceReference.
    /// </summary>
    protected virtual void OnCenterFinished()
    {
    }

    /// <summary>
    /// Enables or disables every drag component found under this object, which turns dragging on
    /// cells and background on or off together.
    /// </summary>
    protected void ForbidDrag(bool isForbid)
    {
        UIDragScrollView[] arrDrags = base.GetComponentsInChildren<UIDragScrollView>();
        for (int i = 0; i < arrDrags.Length; ++i)
        {
            if (arrDrags[i] != null)
            {
                arrDrags[i].enabled = !isForbid;
            }
        }
    }

    protected Vector2 GetViewCenter()
    {
        if (mScrollViewPanel != null)
        {
            return mScrollViewPanel.clipOffset;
        }

        // Zero until the panel has been cached.
        return Vector2.zero;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mCenterOnPosition = null;
        mScrollViewPanel  = null;
    }

    /// <summary>
    /// Identity here; RecenterCell uses it to turn the center component's index into the one
    /// ScrollToCell takes.
    /// </summary>
    protected virtual int ObjIndexToRealIndex(int objIndex)
    {
        return objIndex;
    }

    protected virtual int RealIndexToObjIndex(int realIndex)
    { 
        return realIndex;
    }

    /// <summary>
    /// Replaces any earlier callback; passing null clears it.
    /// </summary>
    public void SetAutoAlignFinishCallback(DlgScrollView.OnAutoAlignFinishDelegate onAutoAlignFinishCallback)
    { 
        mOnAutoAlignFinishCallback = onAutoAlignFinishCallback;
    }

    private void FinishAutoAlign(int autoAlignRealIndex)
    {
        if (mOnAutoAlignFinishCallback != null)
        {
            mOnAutoAlignFinishCallback(autoAlignRealIndex);
        }
    }

    public delegate void OnAutoAlignFinishDelegate(int index);

    public enum ScrollBarShowType
    {
        NotDisplay = 0,
        Display = 1,
        WhenDragging = 2,
    }
}
