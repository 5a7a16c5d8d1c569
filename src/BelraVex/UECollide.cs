/*
 * Stores a convex hull as vertices and faces, derives one outward plane per face plus an
 * axis-aligned bounding box, and answers point-containment, box-sweep and ray queries against
 * those planes. SetData copies the input lists and Transform moves the vertices in place; both
 * rebuild the planes, so queries always use the latest vertices. Sweeps clip the movement against
 * every plane pushed out by the box's extents. RayTrace is the same sweep with no extents and no
 * back-off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 碰撞体的属性: 检测标志和是否动态
    /// </summary>
    public class UECollideInfo
    {
        /// <summary>
        /// Starts with all 32 bits set.
        /// </summary>
        public uint Flag = 0xffffffff;
        public bool IsDynamic;
    }

    /// <summary>
    /// 凸包碰撞体: 顶点和面(顶点序号, 逆时针为外侧), 由面算出的平面 n·x <= d 为内部
    /// </summary>
    public class UECollide
    {
        // 贴着面的容差和碰撞后留出的距离
        public const float DIST_EPSILON = 0.001f;
        public const float BACK_OFF = 0.01f;

        public UECollide()
        {
            Info = new UECollideInfo();
        }

        public uint ID { get; set; }
        public UECollideInfo Info { get; private set; }

        public List<Vector3> Vertices
        {
            get { return mVertices; }
        }

        public List<int[]> Faces
        {
            get { return mFaces; }
        }

        public AABB Bounds
        {
            get { return mBounds; }
        }

        /// <summary>
        /// 设置凸包数据, 算出平面和包围盒
        /// </summary>
        public void SetData(List<Vector3> vertices, List<int[]> faces)
        {
            // Copies are taken, so later changes to the caller's lists don't reach the hull; face
            // indices must be valid vertex indices.
            mVertices = new List<Vector3>(vertices);
            mFaces = new List<int[]>(faces);
            BuildPlanes();
        }

        /// <summary>
        /// 用矩阵变换当前的顶点
        /// </summary>
        public void Transform(Matrix4x4 mat)
        {
            for (int i = 0; i < mVertices.Count; ++i)
            {
                // Applied to the already transformed vertices, so two calls combine both matrices;
                // MultiplyPoint3x4 ignores the projective row.
                mVertices[i] = mat.MultiplyPoint3x4(mVertices[i]);
            }
            BuildPlanes();
        }

        public bool IsPointIn(Vector3 pos)
        {
            for (int i = 0; i < mNormals.Count; ++i)
            {
                // A point exactly on a plane counts as inside, and a hull with no planes contains
                // nothing.
                if (Vector3.Dot(mNormals[i], pos) > mDists[i])
                {
                    return false;
                }
            }
            return mNormals.Count > 0;
        }

        /// <summary>
        /// 包围盒(半长extents)的中心沿start+delta*t扫过; 平面按包围盒外扩
        /// 命中时fraction为进入的比例, 起点已在内部时startsolid
        /// </summary>
        public bool SweepAABB(Vector3 start, Vector3 delta, Vector3 extents, out float fraction, out Vector3 normal, out bool startsolid)
        {
            return Sweep(start, delta, extents, BACK_OFF, out fraction, out normal, out startsolid);
        }

        /// <summary>
        /// backoff为命中后退开的距离, 0时为准确的交点
        /// </summary>
        public bool Sweep(Vector3 start, Vector3 delta, Vector3 extents, float backoff, out float fraction, out Vector3 normal, out bool startsolid)
        {
            fraction = 1.0f;
            normal = Vector3.up;
            startsolid = false;
            if (mNormals.Count == 0)
            {
                return false;
            }
            float tEnter = -1.0f;
            float tExit = 1.0f;
            float enterDist = -1.0f;
            Vector3 enterNormal = Vector3.up;
            bool inside = true;
            for (int i = 0; i < mNormals.Count; ++i)
            {
                Vector3 n = mNormals[i];
                // Pushing each plane out by the box's reach along its normal lets the box be
                // treated as its center point; for a cube of half-size 1 with top plane y <= 1 and
                // extents 0.5, d becomes 1.5.
                float d = mDists[i] + Mathf.Abs(n.x) * extents.x + Mathf.Abs(n.y) * extents.y + Mathf.Abs(n.z) * extents.z;
                float dist = Vector3.Dot(n, start) - d;
                float denom = Vector3.Dot(n, delta);
                // 贴着面不算在内部
                if (dist >= -DIST_EPSILON)
                {
                    inside = false;
                }
                if (Mathf.Abs(denom) < 1e-6f)
                {
                    // A plane parallel to the motion that the start lies clearly outside can never
                    // be crossed, so there is no hit.
                    if (dist > DIST_EPSILON)
                    {
                        return false;
                    }
                    continue;
                }
                // t is the fraction of delta at which the center crosses this plane; denom < 0
                // means moving inward, so the latest such crossing is where the path enters, and
                // the earliest outward crossing is where it leaves.
                float t = -dist / denom;
                if (denom < 0)
                {
                    if (t > tEnter)
                    {
                        tEnter = t;
                        enterDist = dist;
                        enterNormal = n;
                    }
                }
                else if (t < tExit)
                {
                    tExit = t;
                }
                // Entry after exit means the path passes the hull by.
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            // True only when the start is deeper than DIST_EPSILON behind every plane; fraction 0
            // allows no movement.
            if (inside)
            {
                startsolid = true;
                fraction = 0;
                normal = enterNormal;
                return true;
            }
            // The path would enter only after the end of the movement.
            if (tEnter > 1)
            {
                return false;
            }
            if (tEnter < 0)
            {
                // 起点贴着要进入的面: 不能再往里走
                if (enterDist > -DIST_EPSILON)
                {
                    fraction = 0;
                    normal = enterNormal;
                    return true;
                }
                // Otherwise the start is inside or on the side the path is leaving, so the hull
                // doesn't block it.
                return false;
            }
            // 停在离面一点距离的地方, 下次移动不会从面上开始
            float len = delta.magnitude;
            // Example with the cube above: start y = 3 and delta (0,-4,0) give dist 1.5, denom -4
            // and t 0.375 on the top plane, while the bottom plane's t of 1.125 lies beyond the
            // move; fraction is 0.375 - 0.01/4 = 0.3725, with normal up.
            fraction = len > 0 ? Mathf.Max(0, tEnter - backoff / len) : 0;
            normal = enterNormal;
            return true;
        }

        public bool RayTrace(Vector3 start, Vector3 delta, out float fraction, out Vector3 normal)
        {
            bool startsolid;
            // Zero extents and zero back-off give the exact hit along a line segment; startsolid
            // is discarded.
            return Sweep(start, delta, Vector3.zero, 0, out fraction, out normal, out startsolid);
        }

        /// <summary>
        /// 画出凸包的边
        /// </summary>
        public void DebugRender(bool show)
        {
            if (!show)
            {
                if (mDebugObj != null)
                {
                    UnityEngine.Object.Destroy(mDebugObj);
                    mDebugObj = null;
                }
                return;
            }
            if (mDebugObj == null)
            {
                mDebugObj = new GameObject("Collide_" + ID);
            }
            LineRenderer line = mDebugObj.GetComponent<LineRenderer>();
            if (line == null)
            {
                line = mDebugObj.AddComponent<LineRenderer>();
            }
            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i < mFaces.Count; ++i)
            {
                // j runs up to Length and wraps with %, repeating the first vertex so each face is
                // a closed loop; all faces share one line strip, so extra segments join the end of
                // one face to the next.
                for (int j = 0; j <= mFaces[i].Length; ++j)
                {
                    points.Add(mVertices[mFaces[i][j % mFaces[i].Length]]);
                }
            }
            line.SetVertexCount(points.Count);
            for (int i = 0; i < points.Count; ++i)
            {
                line.SetPosition(i, points[i]);
            }
        }

        protected void BuildPlanes()
        {
            mNormals.Clear();
            mDists.Clear();
            if (mVertices.Count == 0)
            {
                // With no vertices there are no planes, and mBounds keeps its previous value.
                return;
            }
            // The vertex average lies inside a convex hull, which lets each normal be turned
            // outward whatever the face's winding.
            Vector3 center = Vector3.zero;
            Vector3 mins = mVertices[0];
            Vector3 maxs = mVertices[0];
            for (int i = 0; i < mVertices.Count; ++i)
            {
                center += mVertices[i];
                Vector3 v = mVertices[i];
                mins = new Vector3(Mathf.Min(mins.x, v.x), Mathf.Min(mins.y, v.y), Mathf.Min(mins.z, v.z));
                maxs = new Vector3(Mathf.Max(maxs.x, v.x), Mathf.Max(maxs.y, v.y), Mathf.Max(maxs.z, v.z));
            }
            center = center / mVertices.Count;
            mBounds = new AABB((mins + maxs) * 0.5f, (maxs - mins) * 0.5f);
            for (int i = 0; i < mFaces.Count; ++i)
            {
                int[] face = mFaces[i];
                if (face.Length < 3)
                {
                    continue;
                }
                Vector3 a = mVertices[face[0]];
                // Only the first three vertices of each face define its plane; faces with fewer
                // than three indices, or with collinear first three vertices whose cross product
                // normalizes to zero, are skipped.
                Vector3 n = Vector3.Cross(mVertices[face[1]] - a, mVertices[face[2]] - a).normalized;
                if (n == Vector3.zero)
                {
                    continue;
                }
                // 法线朝外: 中心在平面内侧
                if (Vector3.Dot(n, center - a) > 0)
                {
                    n = -n;
                }
                mNormals.Add(n);
                // d is the plane offset, so a point x is inside this plane when n·x <= d; for a
                // top face at y = 1 with n (0,1,0), d is 1.
                mDists.Add(Vector3.Dot(n, a));
            }
        }

        protected List<Vector3> mVertices = new List<Vector3>();
        protected List<int[]> mFaces = new List<int[]>();
        protected List<Vector3> mNormals = new List<Vector3>();
        protected List<float> mDists = new List<float>();
        protected AABB mBounds = new AABB();
        protected GameObject mDebugObj;
    }
}
