/*
 * Slab-based intersection of a segment with an axis-aligned box, returning the entry fraction, the
 * entry face's normal and the hit point.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 碰撞计算的工具函数
    /// </summary>
    public class UECollisionUtil
    {
        /// <summary>
        /// 线段start到start+delta与包围盒求交; t为交点在线段上的比例(0到1), 起点在盒内时t为0
        /// </summary>
        public static bool RayToAABB3(Vector3 start, Vector3 delta, Vector3 mins, Vector3 maxs, out Vector3 normal, out float t, out Vector3 hitpos)
        {
            // The segment's own range 0..1 is the starting interval; each axis narrows it to where
            // the segment lies between that axis's two planes.
            float tEnter = 0.0f;
            float tExit = 1.0f;
            normal = Vector3.zero;
            t = 0;
            hitpos = start;
            for (int axis = 0; axis < 3; ++axis)
            {
                float s = start[axis];
                float d = delta[axis];
                float lo = mins[axis];
                float hi = maxs[axis];
                // A segment parallel to an axis's planes either stays between them along its whole
                // length or misses the box.
                if (Mathf.Abs(d) < 1e-6f)
                {
                    if (s < lo || s > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t0 = (lo - s) / d;
                float t1 = (hi - s) / d;
                // The normal opposes travel on the entry axis: moving toward +x enters through the
                // min face and gets -1.
                float sign = -1.0f;
                if (t0 > t1)
                {
                    float tmp = t0;
                    t0 = t1;
                    t1 = tmp;
                    sign = 1.0f;
                }
                if (t0 > tEnter)
                {
                    tEnter = t0;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                if (t1 < tExit)
                {
                    tExit = t1;
                }
                // An empty interval means the slabs never overlap within the segment.
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            // If no axis raised tEnter, the start was inside the box, so t is 0 and the normal is
            // zero.
            t = tEnter;
            hitpos = start + delta * t;
            return true;
        }
    }
}
