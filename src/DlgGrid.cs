using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in a grid: maxPerLine cells a line (0: one line), lines along the other
/// axis, each cell cellWidth by cellHeight. With a top pivot lines go down from the first, with a
/// bottom pivot they go up; centerAlign centres each line on the grid.
/// </summary>
public class DlgGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,     // a line runs left to right
        Vertical,       // a line runs top to bottom
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool centerAlign = false;
    public bool hideInactive = true;

    // The children laid out, in order; inactive ones left out when hideInactive.
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        return list;
    }

    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = GetCellPosition(i, list.Count);
        }
    }

    // Where the index-th of count cells goes.
    public Vector3 GetCellPosition(int index, int count)
    {
        int perLine = maxPerLine > 0 ? maxPerLine : Mathf.Max(count, 1);
        int a = index % perLine;
        int b = index / perLine;
        float x;
        float y;
        if (arrangement == Arrangement.Horizontal)
        {
            x = a * cellWidth;
            y = b * cellHeight;
        }
        else
        {
            x = b * cellWidth;
            y = a * cellHeight;
        }
        if (centerAlign)
        {
            int lineCount = Mathf.Min(perLine, count - b * perLine);
            if (arrangement == Arrangement.Horizontal)
            {
                x -= (lineCount - 1) * cellWidth * 0.5f;
            }
            else
            {
                y -= (lineCount - 1) * cellHeight * 0.5f;
            }
        }
        bool upward = pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight;
        return new Vector3(x, upward ? y : -y, 0f);
    }
}
