using UnityEngine;

/// <summary>
/// Grid view for only simple grid,no accurate positions are supported.
/// Deal with the text and the long text.
/// </summary>
public class DlgScrollTextView : DlgScrollView
{
    public string testLabel;

    protected string mText;
    protected UILabel mTextLabel;

    public void SetText(string text)
    {
        mText = text;
        // One cell is created; its first component is taken as the label and filled from mText
        // during the init callback.
        Init(1, OnCreateTextCell);
        UpdateView();
    }

    void OnCreateTextCell(DlgGridCell cell, int index)
    {
        if (cell != null)
        {
            mTextLabel = cell.GetCellComponent<UILabel>(0);
            if (mTextLabel != null)
            {
                mTextLabel.text = mText;
            }
        }
    }
}
