using UnityEngine;

/// <summary>
/// Changes a value of the target over totalTime seconds after delay seconds, forward (from the
/// start to the end value) or in reverse, then sends callWhenFinished to eventReceiver. Runs on
/// real time.
/// </summary>
public class UIChangeBase : MonoBehaviour
{
    public enum ChangeDirection
    {
        Forward,
        Reverse,
    }

    public Transform target;
    public float totalTime = 1f;
    public float delay = 0f;
    public ChangeDirection changeDirection = ChangeDirection.Forward;
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool mChanging = false;
    private float mStartTime;

    // Stops the change and puts the target at its start.
    public void Reset()
    {
        mChanging = false;
        if (target != null)
        {
            Apply(changeDirection == ChangeDirection.Forward ? 0f : 1f);
        }
    }

    public void StartToChange()
    {
        if (target == null)
        {
            target = transform;
        }
        mStartTime = Time.realtimeSinceStartup + delay;
        mChanging = true;
        Apply(changeDirection == ChangeDirection.Forward ? 0f : 1f);
    }

    void Update()
    {
        if (!mChanging || Time.realtimeSinceStartup < mStartTime)
        {
            return;
        }
        float t = totalTime > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - mStartTime) / totalTime) : 1f;
        Apply(changeDirection == ChangeDirection.Forward ? t : 1f - t);
        if (t >= 1f)
        {
            mChanging = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished);
            }
        }
    }

    // Puts the target at factor 0 (start) .. 1 (end).
    protected virtual void Apply(float factor)
    {
    }
}
