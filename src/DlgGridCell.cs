/*
 * A grid cell that passes clicks and long presses to its parent view by its Index, delays and
 * offsets its copies of the parent's source tweens, and turns its effect objects on or off
 * depending on whether it lies inside a scroll view. OnInit registers the two input handlers and
 * caches the nearest DlgScrollView ancestor, which IsInView uses when the parent view is not
 * itself a scroll view. ProcessAllTween pairs this cell's tweens with the parent's source cell
 * tweens by their position in the child search order, so both hierarchies must hold their tweens
 * in the same order. Tick checks effect visibility again on every tick.
 */
using System;
using UnityEngine;
using BelraVex;

public class DlgGridCell : DlgCellBase
{
    /// <summary>
    /// Delay step per Index: a cell with Index 3 and a value of 0.1 starts 0.3 seconds after the
    /// source tween's own delay.
    /// </summary>
    public float _animDiffTime;
    public GameObject[] EffectNodes;
    /// <summary>
    /// Buffer that GetCorners reuses and returns, so each call overwrites the array that earlier
    /// callers received.
    /// </summary>
    protected Vector2[] mCorners = new Vector2[4];
    protected UITweener[] mTweens;
    DlgScrollView mParentScrollView;
    public bool _showCellRange = false;



    public override void OnInit()
    {
        base.OnInit();
        SetOnClickCallback(ClickCell);
        SetOnLongPressCallback(LongPressCell);
        // Cached once here; if the parent view is not a DlgScrollView, IsInView asks this ancestor
        // instead, and when it is null the cell counts as visible.
        mParentScrollView = UEMonoTools.FindInParents<DlgScrollView>(gameObject, true);
    }

    public void ProcessAllDefaultTween()
    {
        if (ParentView != null)
        {
            // Group -1 is the default group: only this cell's tweens whose tweenGroup is -1 get
            // their delay and range set.
            ProcessAllTween(-1);
        }
    }

    public void ProcessAllTween(int tweenGroupID)
    {
        DlgDynGridViewBase parent = ParentView as DlgDynGridViewBase;
        if (parent != null)
        {
            UITweener[] tweens = parent.GetSourceCellTweens();
            // Searched again on every call; the i-th tween here is matched with the i-th source
            // tween, and if the two counts differ no tween is changed.
            mTweens = UEMonoTools.GetComponentsInChildren<UITweener>(gameObject, true, true);
            if (mTweens != null && tweens != null && mTweens.Length == tweens.Length)
            {
                for (int i = 0; i < mTweens.Length; ++i)
                {
                    if (mTweens[i] != null && tweens[i] != null)
                    {
                        PreproccessTween(mTweens[i], tweens[i], tweenGroupID);
                    }
                }
            }
        }
    }

    void PreproccessTween(UITweener destTween, UITweener sourceTween, int tweenGroupID)
    {
        if (destTween == null || sourceTween == null)
        {
            return;
        }

        // Tweens of other groups keep the delay, finish handler and range they already had.
        if (destTween.tweenGroup != tweenGroupID)
        {
            return;
        }

        // Delay grows linearly with Index: a source delay of 0.2 with Index 4 and _animDiffTime
        // 0.05 gives 0.4.
        destTween.delay = sourceTween.delay + (Index) * _animDiffTime;
        destTween.SetOnFinished(OnDefaultTweenFinish);

        // Only a position tween on the cell's own root has its range moved; the source from and to
        // act as offsets from the cell's current position, so a source from of (0,-50,0) with the
        // cell at (200,0,0) gives (200,-50,0).
        if (destTween is TweenPosition && destTween.gameObject == gameObject)
        {
            TweenPosition posTween = destTween as TweenPosition;
            TweenPosition sourceTween1 = sourceTween as TweenPosition;
            if (posTween != null)
            {
                if (posTween.worldSpace)
                {
                    posTween.from = sourceTween1.from + transform.position;
                    posTween.to = sourceTween1.to + transform.position;
                }
                else
                {
                    posTween.from = sourceTween1.from + transform.localPosition;
                    posTween.to = sourceTween1.to + transform.localPosition;
                }
            }
        }
    }

    protected virtual void OnDefaultTweenFinish()
    {

    }

    /// <summary>
    /// In testing mode the cell goes straight to SelectCell and skips the virtual OnClickCell, so
    /// subclass click handling does not run.
    /// </summary>
    protected void ClickCell()
    {
        if (ParentView != null && ParentView.IsTesting)
        {
            ParentView.SelectCell(Index);
        }
        else
        {
            OnClickCell();
        }
    }

    /// <summary>
    /// Default click behaviour; overrides replace the selection unless they call this base method.
    /// </summary>
    public virtual void OnClickCell()
    {
        if (ParentView != null)
        {
            ParentView.SelectCell(Index);
        }
    }

    protected void LongPressCell()
    {
        if (ParentView != null)
        {
            ParentView.LongPressCell(Index);
        }
    }

    /// <summary>
    /// Corners are bottom-left, top-left, top-right, bottom-right around the local origin. A 100x60
    /// cell gives (-50,-30), (-50,30), (50,30), (50,-30). A parent that is not a DlgGridView gives
    /// a zero size, which puts all four corners at the origin.
    /// </summary>
    public Vector2[] GetCorners(bool isLocal)
    {
        Vector2 center = Vector2.zero;
        Vector2 size = GetCellSize();
        float w = size.x * 0.5f;
        float h = size.y * 0.5f;
        mCorners[0] = new Vector3(center.x - w, center.y - h);
        mCorners[1] = new Vector3(center.x - w, center.y + h);
        mCorners[2] = new Vector3(center.x + w, center.y + h);
        mCorners[3] = new Vector3(center.x + w, center.y - h);
        if (!isLocal)
        {
            for (int i = 0; i < mCorners.Length; ++i)
            {
                // TransformPoint returns a Vector3 and its z is dropped when stored back into the
                // Vector2 buffer.
                mCorners[i] = transform.TransformPoint(mCorners[i]);
            }
        }
        return mCorners;
    }

    protected Vector2 GetCenterPos()
    {
        return transform.localPosition;
    }

    protected Vector2 GetCellSize()
    {
        DlgGridView gridView = ParentView as DlgGridView;
        if (gridView != null)
        {
            return gridView._cellSize;
        }
        return Vector2.zero;
    }

    protected override void Tick()
    {
        base.Tick();
        // Cells with no effect objects skip the visibility check entirely.
        if (ExistEffect())
        {
            ShowAllEffect(IsInView());
        }
    }

    public bool IsInView()
    {
        // The direct parent view comes first, then the cached ancestor; if neither is a scroll
        // view the cell is treated as visible.
        DlgScrollView parentScroll = ParentView as DlgScrollView;
        if (parentScroll != null)
        {
            return parentScroll.IsCellInView(this);
        }
        if (mParentScrollView != null)
        {
            return mParentScrollView.IsCellInView(this);
        }
        return true;
    }

    protected void ShowAllEffect(bool isShow)
    {
        for (int i = 0; i < EffectNodes.Length; ++i)
        {
            if (EffectNodes[i] != null)
            {
                EffectNodes[i].SetActive(isShow);
            }
        }
        if (mEffectNode != null)
        {
            mEffectNode.SetActive(isShow);
        }
    }

    protected bool ExistEffect()
    {
        // True if either the EffectNodes array has entries or the inherited mEffectNode is set.
        return (EffectNodes != null && EffectNodes.Length > 0) || mEffectNode != null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mTweens = null;
        mParentScrollView = null;
    }
}
