using System;
using UnityEngine;

/// <summary>
/// Tells, when a drag on this object is let go, whether it went left or right: a drag of at
/// least MinDistance along x calls _callback with its direction.
/// </summary>
public class UIDragRelease : MonoBehaviour
{
    public enum Direction
    {
        Left,
        Right,
    }

    public float MinDistance = 50f;
    public Action<Direction> _callback;

    private Vector2 mDragDelta = Vector2.zero;

    // NGUI message.
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mDragDelta = Vector2.zero;
            return;
        }
        if (_callback != null && Mathf.Abs(mDragDelta.x) >= MinDistance)
        {
            _callback(mDragDelta.x < 0f ? Direction.Left : Direction.Right);
        }
        mDragDelta = Vector2.zero;
    }

    // NGUI message.
    void OnDrag(Vector2 delta)
    {
        mDragDelta += delta;
    }
}
