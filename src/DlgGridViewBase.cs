/*
 * Keeps a list of grid cells, tracks which one is selected, and runs callbacks on selection and
 * long press. Selection and long press find cells by their Index property, not by list position,
 * so a cell still resolves after its Index has been reassigned; mCellCount bounds the indexes
 * those two methods accept. Init has to run before selection works, and UpdateView applies the
 * stored or requested selection and then plays the default tween group -1. PlayViewTween first
 * lets each cell recompute its tweens for a group and then plays that group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

[ExecuteInEditMode]
public class DlgGridViewBase : DlgWidget
{
    public delegate void DelegateCellEvent(DlgGridCell cell, int index);

    protected DelegateCellEvent mSelectCellCallback;
    protected DelegateCellEvent mLongPressCellCallback;
    /// <summary>
    /// Set from the list size in Init, but subclasses may set it separately, so it can differ from
    /// mCellList.Count.
    /// </summary>
    protected int mCellCount;
    bool mNotSelectIfIndexSame;
    public bool _test;
    bool mIsUnityVersion4_5;
    protected List<DlgGridCell> mCellList = new List<DlgGridCell>();
    protected int mDefaultSelectedIndex = -1;
    public bool PlayTweenOnEnable = true;
    bool mPlayTweenOnUpdateView = true;

    /// <summary>
    /// Holds a cell Index value, not a list position; -1 means nothing is selected.
    /// </summary>
    public int CurSelectlIndex
    {
        get;
        protected set;
    }

    public bool NotSelectIfIndexSame
    {
        get
        {
            return mNotSelectIfIndexSame;
        }
        set
        {
            mNotSelectIfIndexSame = value;
        }
    }

    public bool IsTesting
    {
        get;
        private set;
    }

    public bool PlayTweenOnUpdateView
    {
        get
        {
            return mPlayTweenOnUpdateView;
        }
        set
        {
            mPlayTweenOnUpdateView = value;
        }
    }

    public void Init(List<DlgGridCell> cellList, DelegateCellEvent selectCellCallback = null)
    {
        // Reset even when the resource check fails, in which case the list, count and callback
        // stay as they were.
        CurSelectlIndex = -1;
        if (CheckResourceReference())
        {
            mCellList = cellList;
            SetCellCount(mCellList.Count);
            mSelectCellCallback = selectCellCallback;
            base.Init();
        }
    }

    public void SetOnLongPressCallback(DelegateCellEvent longPressCellCallback)
    {
        mLongPressCellCallback = longPressCellCallback;
    }

    public void SetCellCount(int cellCount)
    {
        mCellCount = cellCount;
    }

    public List<DlgGridCell> GetCellList()
    {
        return mCellList;
    }

    public int GetCellCount()
    {
        if (mCellList != null)
        {
            return mCellList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Uses list position, unlike GetSelectedCell and SelectCell, which match on the cell's Index.
    /// </summary>
    public DlgGridCell GetCell(int index)
    {
        if (index < 0 || index >= mCellList.Count)
        {
            return null;
        }
        return mCellList[index];
    }

    public DlgGridCell GetSelectedCell()
    {
        if (mCellList != null && CurSelectlIndex >= 0)
        {
            for (int i = 0; i < mCellList.Count; ++i)
            {
                if (mCellList[i] != null && mCellList[i].Index == CurSelectlIndex)
                {
                    return mCellList[i];
                }
            }
        }
        return null;
    }

    public virtual void SelectCell(int index, bool invokeCallback = true)
    {
        if (mCellList == null || mCellList.Count == 0)
        {
            return;
        }

        // With mCellCount 5, index 5 or -1 logs an error and clears the current selection.
        if (index < 0 || mCellCount <= index)
        {
            UELogMan.LogError("SelectCell Error : index < 0 || mCellList.Count <= index , mCellList.Count == " + mCellList.Count, LoggerFile.LF_DEFAULT);
            CurSelectlIndex = -1;
            return;
        }

        // Selecting the same Index again is skipped only while NotSelectIfIndexSame is set;
        // ForceSelectCell turns it off for one call.
        if (CurSelectlIndex == index && mNotSelectIfIndexSame)
        {
            return;
        }

        int selectedObjIndex = -1;
        // Each other non-null cell is deselected in the same pass. If no cell holds the Index, all
        // cells end up deselected, CurSelectlIndex keeps its old value and no callback runs.
        for (int i = 0; i < mCellList.Count; ++i)
        {
            if (mCellList[i] != null)
            {
                if (mCellList[i].Index == index)
                {
                    CurSelectlIndex = index;
                    selectedObjIndex = i;
                }
                else
                {
                    mCellList[i].Selected = false;
                }
            }
        }

        if (selectedObjIndex >= 0 && selectedObjIndex < mCellList.Count)
        {
            mCellList[selectedObjIndex].Selected = true;
        }

        if (invokeCallback && mSelectCellCallback != null && selectedObjIndex >= 0 && selectedObjIndex < mCellList.Count)
        {
            mSelectCellCallback.Invoke(mCellList[selectedObjIndex], index);
        }
    }

    /// <summary>
    /// Like SelectCell, the cell is the one whose Index matches, wherever it stands in the list.
    /// </summary>
    public virtual void LongPressCell(int index, bool invokeCallback = true)
    {
        // Without a long-press callback, the search for the cell does not run at all.
        if (invokeCallback && mLongPressCellCallback != null && index >= 0 && index < mCellCount)
        {
            for (int i = 0; i < mCellList.Count; ++i)
            {
                if (mCellList[i] != null && mCellList[i].Index == index)
                {
                    mLongPressCellCallback.Invoke(mCellList[i], index);
                    return;
                }
            }
        }
    }

    public void UnSelectCell(int index = -1)
    {
        int unselectIndex = CurSelectlIndex;
        if (index != -1)
        {
            unselectIndex = index;
        }

        // The index is used here as a list position, while CurSelectlIndex holds a cell Index; the
        // stored selection is cleared only when the two numbers are equal.
        if (unselectIndex >= 0 && unselectIndex < mCellList.Count)
        {
            mCellList[unselectIndex].Selected = false;
            if (unselectIndex == CurSelectlIndex)
            {
                CurSelectlIndex = -1;
            }
        }
    }

    public void ForceSelectCell(int index, bool invokeCallback = true)
    {
        // The flag is saved and restored around the call, so a repeated Index is still processed
        // without changing the caller's setting.
        bool notSelectIfIndexSame = NotSelectIfIndexSame;
        NotSelectIfIndexSame = false;
        SelectCell(index, invokeCallback);
        NotSelectIfIndexSame = notSelectIfIndexSame;
    }

    public void ReselectCurCell(bool invokeCallback = true)
    {
        // With nothing selected this passes -1, which SelectCell logs as an error.
        ForceSelectCell(CurSelectlIndex, invokeCallback);
    }

    /// <summary>
    /// A value of 0 or more is remembered and selected; with -1 the current selection, if any, is
    /// selected again, and the callback runs in both cases.
    /// </summary>
    public virtual void UpdateView(int defaultSelectedIndex = -1)
    {
        if (defaultSelectedIndex >= 0)
        {
            mDefaultSelectedIndex = defaultSelectedIndex;
            SelectCell(mDefaultSelectedIndex);
        }
        else if (CurSelectlIndex >= 0)
        {
            SelectCell(CurSelectlIndex);
        }
        OnUpdateView();
    }

    protected virtual void OnUpdateView()
    {
        if (mPlayTweenOnUpdateView)
        {
            PlayDefaultTween();
        }
    }

    protected virtual bool CheckResourceReference()
    {
        return true;
    }

    protected virtual void ChangeView()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Only in play mode and after Init, so re-enabling an initialised view replays its default
        // tweens.
        if (Application.isPlaying && mIsInited && PlayTweenOnEnable)
        {
            PlayDefaultTween();
        }
    }

    protected void PlayDefaultTween()
    {
        // The stop handler is passed by method name; OnDefaultTweenPlay runs only when PlayTween
        // returns true.
        if (UEUITools.PlayTween(this, -1, true, "OnDefaultTweenStop", false))
        {
            OnDefaultTweenPlay();
        }
    }

    protected virtual void OnDefaultTweenPlay()
    {
    }

    protected virtual void OnDefaultTweenStop()
    {
    }

    public bool PlayViewTween(MonoBehaviour parent, int tweenGroupID, bool playForward = true, string callback = null)
    {
        if (mCellList != null)
        {
            for (int i = 0; i < mCellList.Count; ++i)
            {
                if (mCellList[i] != null)
                {
                    // Each cell sets its delays and ranges for this group before the group starts
                    // playing.
                    mCellList[i].ProcessAllTween(tweenGroupID);
                }
            }
        }
        return UEUITools.PlayTween(parent, tweenGroupID, playForward, callback, false);
    }

    protected virtual void OnDestroy()
    {
        mCellList.Clear();
        if (mCellList != null)
        {
            mCellList.Clear();
            mCellList = null;
        }
        mSelectCellCallback = null;
        mLongPressCellCallback = null;
    }
}
