/// <summary>
/// Grid view that copies its inspector cell size, growth direction and centring onto its DlgGrid
/// container whenever the container changes. Upward growth anchors the grid at the bottom-left,
/// otherwise at the top-left.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class DlgGridView : DlgDynGridViewBase
{
    /// <summary>
    /// Also read by each DlgGridCell to size its corners.
    /// </summary>
    public UnityEngine.Vector2 _cellSize;
    public bool _isUpForward;
    public bool _isCenterAlign;

    #region methods with override
    protected override void ChangeCellContainer()
    {
        base.ChangeCellContainer();
        DlgGrid uiGrid = _uiGridBase as DlgGrid;
        if (uiGrid != null)
        {
            uiGrid.cellWidth = _cellSize.x;
            uiGrid.cellHeight = _cellSize.y;
            if (_isUpForward)
            {
                uiGrid.pivot = UIWidget.Pivot.BottomLeft;
            }
            else
            {
                uiGrid.pivot = UIWidget.Pivot.TopLeft;
            }
            uiGrid.centerAlign = _isCenterAlign;
        }
    }
    #endregion
}
