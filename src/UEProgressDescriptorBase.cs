using System;

/// <summary>
/// One timed progress shown by the progress bar: it runs from its start to its max seconds.
/// With closeOnFinish it ends itself when full and calls onFinished; else it waits full until
/// it is hidden.
/// </summary>
public class UEProgressDescriptorBase
{
    private UEProgressMan.DlgProgressType mType;
    private string mTitle;
    private float mCur;
    private float mMax;
    private bool mIsForward;
    private bool mCloseOnFinish;
    private Action mOnFinished;

    public UEProgressDescriptorBase(UEProgressMan.DlgProgressType type, float start, float max, string title, bool isForward, bool closeOnFinish, Action onFinished)
    {
        mType = type;
        mCur = start;
        mMax = max;
        mTitle = title ?? string.Empty;
        mIsForward = isForward;
        mCloseOnFinish = closeOnFinish;
        mOnFinished = onFinished;
    }

    public UEProgressMan.DlgProgressType Type
    {
        get { return mType; }
    }

    public string GetTitle()
    {
        return mTitle;
    }

    public float GetCurProgress()
    {
        return mCur;
    }

    public float GetMaxProgress()
    {
        return mMax;
    }

    public bool IsForward()
    {
        return mIsForward;
    }

    // Advances by seconds; true when the progress ended (full, with closeOnFinish).
    public bool Tick(float seconds)
    {
        mCur = Math.Min(mCur + seconds, mMax);
        if (mCur < mMax || !mCloseOnFinish)
        {
            return false;
        }
        if (mOnFinished != null)
        {
            mOnFinished();
        }
        return true;
    }
}
