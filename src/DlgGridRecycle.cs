using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid that holds fewer cell objects than data rows and reuses them while its scroll view
/// moves: a line of cells that leaves the clip region on one side is moved to the other end and
/// onInitializeItem (object, object index, real index, true) is called to fill it. Real indices
/// stay within minIndex..maxIndex. With cullContent, cells outside the clip region are hidden.
/// </summary>
public class DlgGridRecycle : DlgGrid
{
    public Action<GameObject, int, int, bool> onInitializeItem;
    public int minIndex = 0;
    public int maxIndex = 0;
    public bool cullContent = true;

    private int mFirstRealIndex = 0;
    private UIPanel mPanel = null;

    // Places the cells at the positions of real index startRealIndex and on.
    public void ResetChildPositions(int startRealIndex)
    {
        mFirstRealIndex = Mathf.Max(startRealIndex - startRealIndex % Mathf.Max(maxPerLine, 1), minIndex);
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = GetCellPosition(mFirstRealIndex + i, maxIndex + 1);
        }
    }

    public override void Reposition()
    {
        ResetChildPositions(mFirstRealIndex);
    }

    void LateUpdate()
    {
        if (mPanel == null)
        {
            mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        }
        // Every cell object, culled ones too.
        List<Transform> list = new List<Transform>();
        for (int c = 0; c < transform.childCount; c++)
        {
            list.Add(transform.GetChild(c));
        }
        if (mPanel == null || list.Count == 0)
        {
            return;
        }
        int perLine = Mathf.Max(maxPerLine, 1);
        int lines = (list.Count + perLine - 1) / perLine;
        bool vertical = arrangement == Arrangement.Horizontal;
        float cellSize = vertical ? cellHeight : cellWidth;
        float span = lines * cellSize;

        // The clip region's centre in this grid's space.
        Vector3 center = new Vector3(mPanel.baseClipRegion.x + mPanel.clipOffset.x, mPanel.baseClipRegion.y + mPanel.clipOffset.y, 0f);
        center = transform.InverseTransformPoint(mPanel.transform.TransformPoint(center));
        float half = (vertical ? mPanel.baseClipRegion.w : mPanel.baseClipRegion.z) * 0.5f;

        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i];
            int realIndex = RealIndexOf(t.localPosition, perLine);
            float dist = vertical ? t.localPosition.y - center.y : center.x - t.localPosition.x;
            int step = 0;
            // Past the clip region by more than half the cells' span: wrap to the other end.
            if (dist > span * 0.5f && realIndex + lines * perLine <= maxIndex)
            {
                step = lines * perLine;
            }
            else if (dist < -span * 0.5f && realIndex - lines * perLine >= minIndex)
            {
                step = -lines * perLine;
            }
            if (step != 0)
            {
                realIndex += step;
                t.localPosition = GetCellPosition(realIndex, maxIndex + 1);
                if (onInitializeItem != null)
                {
                    onInitializeItem(t.gameObject, i, realIndex, true);
                }
            }
            if (cullContent)
            {
                float d = vertical ? t.localPosition.y - center.y : center.x - t.localPosition.x;
                t.gameObject.SetActive(Mathf.Abs(d) <= half + cellSize);
            }
        }
    }

    int RealIndexOf(Vector3 pos, int perLine)
    {
        int line = arrangement == Arrangement.Horizontal
            ? Mathf.RoundToInt(Mathf.Abs(pos.y) / Mathf.Max(cellHeight, 1f))
            : Mathf.RoundToInt(Mathf.Abs(pos.x) / Mathf.Max(cellWidth, 1f));
        float along = arrangement == Arrangement.Horizontal ? pos.x : Mathf.Abs(pos.y);
        float size = arrangement == Arrangement.Horizontal ? cellWidth : cellHeight;
        return line * perLine + Mathf.RoundToInt(along / Mathf.Max(size, 1f));
    }
}
