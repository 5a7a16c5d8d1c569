using UnityEngine;

/// <summary>
/// A cell of a grid or scroll view: a button that knows its data index and its view, and shows
/// its selection through its select changes. _cellComponents lists the widgets a view's callbacks
/// fill in by position.
/// </summary>
public class DlgCellBase : DlgButton
{
    public Component[] _cellComponents;
    public SelectChange[] _selectChanges;
    public GameObject mEffectNode;

    private int mIndex = -1;
    private bool mSelected = false;
    private DlgGridViewBase mParentView = null;
    private bool mIsInited = false;

    public int Index
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    public DlgGridViewBase ParentView
    {
        get { return mParentView; }
        set { mParentView = value; }
    }

    public bool Selected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            if (_selectChanges != null)
            {
                for (int i = 0; i < _selectChanges.Length; i++)
                {
                    if (_selectChanges[i] != null && _selectChanges[i]._selectType == SelectChange.SelectType.ActiveObj && _selectChanges[i]._target != null)
                    {
                        _selectChanges[i]._target.gameObject.SetActive(value);
                    }
                }
            }
            OnSelected(value);
        }
    }

    // Runs OnInit the first time.
    public void Init()
    {
        if (mIsInited)
        {
            return;
        }
        mIsInited = true;
        OnInit();
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnSelected(bool isSelected)
    {
    }

    // The index-th entry of _cellComponents as T; null when out of range or of another type.
    public T GetCellComponent<T>(int index) where T : Component
    {
        if (_cellComponents == null || index < 0 || index >= _cellComponents.Length)
        {
            return null;
        }
        return _cellComponents[index] as T;
    }

    protected virtual void OnDestroy()
    {
        mParentView = null;
    }
}
