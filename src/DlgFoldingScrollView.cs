using UnityEngine;

/// <summary>
/// A vertical scroll view of folding rows, one a line: each row sits below the one before it,
/// lower by the extend height of an open row.
/// </summary>
public class DlgFoldingScrollView : DlgScrollView
{
    public override void Reposition()
    {
        base.Reposition();
        if (mCellList == null || _uiGridBase == null)
        {
            return;
        }
        float y = 0f;
        for (int i = 0; i < mCellList.Count; i++)
        {
            DlgGridCell cell = mCellList[i];
            if (cell == null)
            {
                continue;
            }
            Vector3 pos = cell.transform.localPosition;
            pos.y = -y;
            cell.transform.localPosition = pos;
            y += _uiGridBase.cellHeight;
            DlgFoldingScrollCell folding = cell as DlgFoldingScrollCell;
            if (folding != null)
            {
                y += folding.GetExtendHeight();
            }
        }
    }

    protected override void ChangeView()
    {
        _direction = ViewDirection.Vertical;
        _rowCount = 1;
        base.ChangeView();
    }
}
