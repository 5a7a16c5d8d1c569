using System;
using UnityEngine;

/// <summary>
/// A scratch card: a cover over the prize that drags rub away. The owner hears when the prize
/// shows under a fresh cover (ShowUnderlay), when rubbing starts (ClearBegin) and, once
/// FINISH_SHARE of the cover is gone, that it is cleared (ClearFinish, told once a cover).
/// </summary>
public class DlgTextureEraser : DlgChild
{
    public enum EraserEvent
    {
        ShowUnderlay,
        ClearBegin,
        ClearFinish,
    }

    public const float FINISH_SHARE = 0.6f;

    public UITexture CoverTexture;
    public float BrushSize = 40.0f;             // width of the rubbed stroke, in UI units
    public float CoverWidth = 400.0f;
    public float CoverHeight = 200.0f;

    private Action<EraserEvent> mCallback;
    private bool mEnable = true;
    private bool mBegun = false;
    private bool mFinished = false;
    private float mErasedArea = 0;

    public void Init(Action<EraserEvent> callback)
    {
        mCallback = callback;
    }

    public void SetEnable(bool enable)
    {
        mEnable = enable;
    }

    // A fresh cover over the prize.
    public void Reset()
    {
        mBegun = false;
        mFinished = false;
        mErasedArea = 0;
        if (CoverTexture != null)
        {
            CoverTexture.alpha = 1.0f;
        }
        Notify(EraserEvent.ShowUnderlay);
    }

    public bool HasInvokeFinishCallback()
    {
        return mFinished;
    }

    void Notify(EraserEvent e)
    {
        if (mCallback != null)
        {
            mCallback(e);
        }
    }

    // NGUI drag: each stroke rubs away its length times the brush.
    void OnDrag(Vector2 delta)
    {
        if (!mEnable || mFinished)
        {
            return;
        }
        if (!mBegun)
        {
            mBegun = true;
            Notify(EraserEvent.ClearBegin);
        }
        mErasedArea += delta.magnitude * BrushSize;
        float share = CoverWidth * CoverHeight > 0 ? Mathf.Clamp01(mErasedArea / (CoverWidth * CoverHeight)) : 1.0f;
        if (CoverTexture != null)
        {
            CoverTexture.alpha = 1.0f - share;
        }
        if (share >= FINISH_SHARE)
        {
            mFinished = true;
            if (CoverTexture != null)
            {
                CoverTexture.alpha = 0;
            }
            Notify(EraserEvent.ClearFinish);
        }
    }
}
