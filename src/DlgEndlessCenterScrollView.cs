using UnityEngine;

/// <summary>
/// A picker wheel: the cell that stops in the middle of the view is the selected one. After a
/// drag the nearest cell to the middle is selected and brought there; UpdateView(index) selects
/// a cell and brings it to the middle.
/// </summary>
public class DlgEndlessCenterScrollView : DlgScrollView
{
    public override void RecenterCell()
    {
        if (mCenterOnPosition == null)
        {
            return;
        }
        int objIndex = mCenterOnPosition.GetClosestToPos(GetViewCenterWorld());
        int realIndex = ObjIndexToRealIndex(objIndex);
        if (realIndex >= 0 && realIndex < mCellCount)
        {
            SelectCell(realIndex);
            CenterOnCell(realIndex, true);
        }
    }

    public override void UpdateView(int defaultSelectedIndex = -1)
    {
        base.UpdateView(defaultSelectedIndex);
        if (CurSelectlIndex >= 0)
        {
            CenterOnCell(CurSelectlIndex, false);
        }
    }

    void CenterOnCell(int realIndex, bool withAnim)
    {
        int objIndex = RealIndexToObjIndex(realIndex);
        if (mCenterOnPosition == null || mCellList == null || objIndex < 0 || objIndex >= mCellList.Count || mCellList[objIndex] == null)
        {
            return;
        }
        mCenterOnPosition.springStrength = withAnim ? _scrollSpeed : MAX_SCROLL_SPEED;
        mCenterOnPosition.CenterOn(mCellList[objIndex].transform, GetViewCenterWorld());
    }

    Vector3 GetViewCenterWorld()
    {
        if (_scrollView == null || _scrollView.panel == null)
        {
            return transform.position;
        }
        Vector3[] corners = _scrollView.panel.worldCorners;
        return (corners[0] + corners[2]) * 0.5f;
    }
}
