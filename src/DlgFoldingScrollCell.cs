using UnityEngine;

/// <summary>
/// A scroll view row that folds out when selected: its extend content shows and the folding
/// view moves the rows below it down by the content's height. With _enableFolding off it stays
/// folded.
/// </summary>
public class DlgFoldingScrollCell : DlgGridCell
{
    public GameObject _extendContent;
    public bool _enableFolding = true;

    private bool mIsFolding = true;

    // The data index of this row.
    protected int mIndex
    {
        get { return Index; }
    }

    // True while folded.
    public bool IsFolding
    {
        get { return mIsFolding; }
        set
        {
            if (mIsFolding == value)
            {
                return;
            }
            mIsFolding = value;
            OnExtend(!value);
        }
    }

    public override void OnSelected(bool isSelected)
    {
        base.OnSelected(isSelected);
        IsFolding = !(isSelected && _enableFolding);
    }

    public virtual void OnExtend(bool isExtend)
    {
        if (_extendContent != null)
        {
            _extendContent.SetActive(isExtend);
        }
        DlgFoldingScrollView view = ParentView as DlgFoldingScrollView;
        if (view != null)
        {
            view.Reposition();
        }
    }

    // The height the extend content adds while the row is folded out.
    public float GetExtendHeight()
    {
        if (mIsFolding || _extendContent == null)
        {
            return 0f;
        }
        UIWidget widget = _extendContent.GetComponent<UIWidget>();
        return widget != null ? widget.height : 0f;
    }
}
