/*
 * CenterOn works out, in the scroll view's parent space, how far the target must move to reach
 * worldPos. It drops the axes the scroll view can't move along and stores the rest as the
 * remaining distance. Update then moves the scroll view by a frame-rate independent fraction of
 * that distance each frame. Once less than about 0.01 units remain, it refreshes the scrollbars
 * and calls onFinished.
 */
using System;
using UnityEngine;

/// <summary>
/// Sits on a scroll view's grid: springs the scroll view so a cell ends at a given world
/// position, then calls onFinished. The larger springStrength, the faster it gets there.
/// </summary>
public class UICenterOnPosition : MonoBehaviour
{
    public float springStrength = 8f;
    public Action onFinished;

    private UIScrollView mScrollView = null;
    private Vector3 mRemaining = Vector3.zero;
    private bool mMoving = false;

    // The index, among this object's active children, of the one nearest worldPos.
    public int GetClosestToPos(Vector3 worldPos)
    {
        int closest = -1;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            float d = (t.position - worldPos).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = i;
            }
        }
        // Gives -1 when no child is active. The index counts inactive children too, so it matches
        // transform.GetChild.
        return closest;
    }

    public void CenterOn(Transform target, Vector3 worldPos)
    {
        if (mScrollView == null)
        {
            // The scroll view is searched for once and kept; later calls reuse it.
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        if (target == null || mScrollView == null)
        {
            return;
        }
        Transform parent = mScrollView.transform.parent;
        // Without a parent, the offset is computed in world space.
        Vector3 offset = parent != null
            ? parent.InverseTransformPoint(worldPos) - parent.InverseTransformPoint(target.position)
            : worldPos - target.position;
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else if (mScrollView.movement == UIScrollView.Movement.Vertical)
        {
            offset.x = 0f;
        }
        offset.z = 0f;
        mRemaining = offset;
        mMoving = true;
    }

    void Update()
    {
        if (!mMoving || mScrollView == null)
        {
            return;
        }
        // The fraction 1 - e^(-k·dt) does not depend on frame rate. With k = 8 and dt = 0.016 it
        // moves about 12% of the remaining distance, and two such frames move as far as one frame
        // of 0.032.
        float t = 1f - Mathf.Exp(-springStrength * Time.deltaTime);
        Vector3 step = mRemaining * t;
        // Taking the whole remainder as the last step ends the motion, instead of leaving an
        // endless tail of ever smaller moves.
        if ((mRemaining - step).sqrMagnitude < 0.0001f)
        {
            step = mRemaining;
        }
        mScrollView.MoveRelative(step);
        mRemaining -= step;
        if (mRemaining.sqrMagnitude < 0.0001f)
        {
            mMoving = false;
            mScrollView.UpdateScrollbars();
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
