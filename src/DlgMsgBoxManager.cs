using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the open message boxes as a stack: each new box goes on top, a step of BoxOffset from
/// the one below, and the top box is drawn above the others. It hides itself when the last box
/// closes.
/// </summary>
public class DlgMsgBoxManager : DlgPanel
{
    public Vector2 BoxOffset = new Vector2(20f, -20f);

    private List<DlgMsgBox> mBoxes = new List<DlgMsgBox>();
    private List<DlgMsgBox.MsgBoxPos> mPositions = new List<DlgMsgBox.MsgBoxPos>();

    public DlgMsgBox AddMsgBox(DlgMsgBox.MB_STYLE style, string text, string title, DlgMsgBox.DelegateMsgBox callback, object info1, object info2, object info3, bool btnPosChange)
    {
        DlgMsgBox box = UIManager.Instance.OpenDialog<DlgMsgBox>(true);
        if (box == null)
        {
            return null;
        }
        box.SetParent(gameObject);
        box.Init(this, title, text, style, btnPosChange, callback, info1, info2, info3);
        box.SetPos(GetFreePos());
        mBoxes.Add(box);
        SetMsgBoxOnTop(box);
        return box;
    }

    DlgMsgBox.MsgBoxPos GetFreePos()
    {
        for (int i = 0; i < mPositions.Count; i++)
        {
            if (!mPositions[i].IsInUse)
            {
                mPositions[i].IsInUse = true;
                return mPositions[i];
            }
        }
        DlgMsgBox.MsgBoxPos pos = new DlgMsgBox.MsgBoxPos();
        pos.Index = mPositions.Count;
        pos.Pos = BoxOffset * pos.Index;
        pos.IsInUse = true;
        mPositions.Add(pos);
        return pos;
    }

    // Puts the box at the top of the stack: the boxes are drawn in stack order above this panel.
    public void SetMsgBoxOnTop(DlgMsgBox box)
    {
        if (box == null || !mBoxes.Remove(box))
        {
            return;
        }
        mBoxes.Add(box);
        for (int i = 0; i < mBoxes.Count; i++)
        {
            mBoxes[i].Depth = Panel.depth + 1 + i;
        }
    }

    // Called by a box as it closes.
    public void Remove(DlgMsgBox box)
    {
        if (box._boxPos != null)
        {
            box._boxPos.IsInUse = false;
        }
        mBoxes.Remove(box);
        if (mBoxes.Count == 0)
        {
            Hide();
        }
    }
}
