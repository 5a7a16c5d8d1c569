// Stand-in for NGUI's tweens: UITweener and its position, alpha, scale, width and transform tweens, and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from `from` to `to` over duration seconds of game time (after delay), one step
/// each Update. A Once tween puts the final value, disables itself and fires onFinished
/// (UITweener.current set); Loop starts over, PingPong turns back at each end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected float mFactor = 0f;
    protected float mDirection = 1f;       // 1 playing forward, -1 in reverse
    protected bool mStarted = false;
    protected float mDelayLeft = 0f;

    void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (duration <= 0f || (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener prev = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = prev;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>
    /// Plays on from where the tween is, toward `to` (forward) or toward `from`.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Back to the start of the current direction (`from` forward, `to` in reverse); the delay
    /// counts again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// To the end of the current direction, without playing.
    /// </summary>
    public void RestToEnd()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 0f : 1f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// To `from` whatever the direction, ready to play forward; sample puts the value on the
    /// object now, stop disables the tween.
    /// </summary>
    public void ForceResetToBeginning(bool sample, bool stop)
    {
        mStarted = false;
        mDirection = 1f;
        mFactor = 0f;
        if (sample)
        {
            Sample(0f, false);
        }
        if (stop)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// To `to` whatever the direction, the value put on the object, the tween stopped.
    /// </summary>
    public void ForceResetToEnd()
    {
        mStarted = false;
        mFactor = 1f;
        Sample(1f, false);
        enabled = false;
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

/// <summary>
/// Fades the widget or panel on its object (or the progress bar there).
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
                return;
            }
            UIProgressBar bar = GetComponent<UIProgressBar>();
            if (bar != null)
            {
                bar.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

/// <summary>
/// Changes the width of the widget on its object.
/// </summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.width : from;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.width = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}

/// <summary>
/// Moves the object from one transform's place, turn and scale to another's; with no `from`
/// it starts where the object was when the tween first ran.
/// </summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected bool mHasStart = false;
    protected Vector3 mStartPos;
    protected Quaternion mStartRot;
    protected Vector3 mStartScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null)
        {
            return;
        }
        if (!mHasStart)
        {
            mHasStart = true;
            mStartPos = transform.position;
            mStartRot = transform.rotation;
            mStartScale = transform.localScale;
        }
        Vector3 pos = from != null ? from.position : mStartPos;
        Quaternion rot = from != null ? from.rotation : mStartRot;
        Vector3 scale = from != null ? from.localScale : mStartScale;
        transform.position = pos * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
        transform.localScale = scale * (1f - factor) + to.localScale * factor;
    }
}

/// <summary>
/// Plays the tweens of one group on a target (its own object when tweenTarget is empty, with
/// the children's when includeChildren) and fires onFinished (UIPlayTween.current set) once all
/// of them have finished; at once when there is none to play.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;
    public bool resetOnPlay = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected int mActive = 0;

    public void Play()
    {
        Play(true, false);
    }

    public void Play(bool forward)
    {
        Play(forward, false);
    }

    /// <summary>
    /// includeInactive also takes the group's tweens on hidden objects: those can't run, so they
    /// are put at the end of the play at once.
    /// </summary>
    public void Play(bool forward, bool includeInactive)
    {
        StopTracking();
        UITweener[] tweens = GetTweens(includeInactive);
        for (int i = 0; i < tweens.Length; i++)
        {
            UITweener tw = tweens[i];
            if (!tw.gameObject.activeInHierarchy)
            {
                tw.Sample(forward ? 1f : 0f, true);
                continue;
            }
            tw.Play(forward);
            if (resetOnPlay)
            {
                tw.ResetToBeginning();
            }
            EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
            mActive++;
        }
        if (mActive == 0)
        {
            Finish();
        }
    }

    /// <summary>
    /// Puts the group's tweens at the start of a play in the given direction (`from` forward,
    /// `to` in reverse) and stops them; includeInactive takes those on hidden objects too.
    /// </summary>
    public void ResetTween()
    {
        ResetTween(true, false);
    }

    public void ResetTween(bool forward, bool includeInactive)
    {
        UITweener[] tweens = GetTweens(includeInactive);
        for (int i = 0; i < tweens.Length; i++)
        {
            if (forward)
            {
                tweens[i].ForceResetToBeginning(true, true);
            }
            else
            {
                tweens[i].ForceResetToEnd();
            }
        }
    }

    /// <summary>
    /// Stops the group's tweens where they are; onFinished doesn't fire for this play.
    /// </summary>
    public void StopAll()
    {
        StopTracking();
        UITweener[] tweens = GetTweens(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].enabled = false;
        }
    }

    protected UITweener[] GetTweens(bool includeInactive)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] all = includeChildren ? go.GetComponentsInChildren<UITweener>(includeInactive) : go.GetComponents<UITweener>();
        List<UITweener> list = new List<UITweener>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].tweenGroup == tweenGroup && (includeInactive || all[i].gameObject.activeInHierarchy))
            {
                list.Add(all[i]);
            }
        }
        return list.ToArray();
    }

    void StopTracking()
    {
        UITweener[] tweens = GetTweens(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            EventDelegate.Remove(tweens[i].onFinished, OnTweenFinished);
        }
        mActive = 0;
    }

    void OnTweenFinished()
    {
        if (mActive > 0 && --mActive == 0)
        {
            Finish();
        }
    }

    void Finish()
    {
        UIPlayTween prev = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = prev;
    }
}
