/*
 * Axis-aligned box kept as Center and Extents, plus cached Mins and Maxs that the point test
 * reads.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 轴对齐包围盒: 中心和半长, Mins/Maxs由CompleteMinsMaxs算出
    /// </summary>
    public class AABB
    {
        public Vector3 Center;
        public Vector3 Extents;
        public Vector3 Mins;
        public Vector3 Maxs;

        public AABB()
        {
        }

        public AABB(Vector3 center, Vector3 extents)
        {
            Center = center;
            Extents = extents;
            CompleteMinsMaxs();
        }

        /// <summary>
        /// Call this again after changing Center or Extents directly, because IsPointIn reads only
        /// Mins and Maxs. For example, center (0,0,0) with extents (1,2,1) gives Mins (-1,-2,-1)
        /// and Maxs (1,2,1).
        /// </summary>
        public void CompleteMinsMaxs()
        {
            Mins = Center - Extents;
            Maxs = Center + Extents;
        }

        public bool IsPointIn(Vector3 pos)
        {
            // Bounds are inclusive on every axis, so a point lying on a face counts as inside.
            return pos.x >= Mins.x && pos.x <= Maxs.x
                && pos.y >= Mins.y && pos.y <= Maxs.y
                && pos.z >= Mins.z && pos.z <= Maxs.z;
        }
    }
}
