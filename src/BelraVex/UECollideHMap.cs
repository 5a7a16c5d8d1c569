/*
 * Reads a binary height grid and answers terrain queries over it. Load parses a 20-byte header
 * (two int cell counts, then cell size and the origin's x and z as floats), followed by one float
 * per grid corner, and commits the fields only once every check passes. GetHeight blends the four
 * corners around a point, GetNormal takes central differences of GetHeight one cell apart, and
 * RayTrace marches a segment across the surface with GetHeight and refines the first crossing by
 * bisection. While no grid is held, every query treats the ground as a flat plane at height 0.
 */
using System;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 地形碰撞高度图: 宽高(格数)、格子大小、原点和每个格点的高度
    /// 场景没有高度图时为高度0的平地
    /// 文件格式: int宽, int高, float格子大小, float原点x, float原点z, 然后(宽+1)*(高+1)个float
    /// </summary>
    public class UECollideHMap
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public float CellSize { get; private set; }
        public Vector3 Origin { get; private set; }

        /// <summary>
        /// True before any successful Load, after a failed Load and after Release; every query then
        /// falls back to the flat plane at height 0.
        /// </summary>
        public bool IsFlat
        {
            get { return mHeights == null; }
        }

        public bool Load(byte[] data)
        {
            // Cleared first, so any rejected input below leaves the map flat; the size properties
            // keep their old values but are not read while the grid is null.
            mHeights = null;
            // The fixed header is 20 bytes: two Int32 and three Single values of 4 bytes each.
            if (data == null || data.Length < 20)
            {
                return false;
            }
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
            {
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                float cell = reader.ReadSingle();
                float ox = reader.ReadSingle();
                float oz = reader.ReadSingle();
                // The grid stores corners, not cells: a 4 by 3 cell map holds 5 * 4 = 20 heights,
                // laid out row by row with x varying fastest.
                int count = (width + 1) * (height + 1);
                // For that example the data must be at least 20 + 20 * 4 = 100 bytes; shorter data
                // is rejected before the array is allocated.
                if (width <= 0 || height <= 0 || cell <= 0 || data.Length < 20 + count * 4)
                {
                    return false;
                }
                float[] heights = new float[count];
                for (int i = 0; i < count; ++i)
                {
                    heights[i] = reader.ReadSingle();
                }
                // Properties are assigned only after every height has been read, so rejected data
                // never leaves partly updated dimensions.
                Width = width;
                Height = height;
                CellSize = cell;
                Origin = new Vector3(ox, 0, oz);
                mHeights = heights;
            }
            return true;
        }

        public void Release()
        {
            mHeights = null;
        }

        /// <summary>
        /// 双线性插值的高度, 图外取边上的值
        /// </summary>
        public float GetHeight(float x, float z)
        {
            if (mHeights == null)
            {
                return 0;
            }
            // World x and z become fractional grid coordinates clamped to the map, which is what
            // gives points outside the map the edge height. Example: origin x 0, cell size 2 and x
            // = 5 give fx = 2.5.
            float fx = Mathf.Clamp((x - Origin.x) / CellSize, 0, Width);
            float fz = Mathf.Clamp((z - Origin.z) / CellSize, 0, Height);
            // Capping at Width - 1 keeps the far corner (ix + 1) inside the grid; on the far edge,
            // fx = Width gives ix = Width - 1 and tx = 1, so the result is exactly the edge
            // corner.
            int ix = Math.Min((int)fx, Width - 1);
            int iz = Math.Min((int)fz, Height - 1);
            float tx = fx - ix;
            float tz = fz - iz;
            float h00 = GetGridHeight(ix, iz);
            float h10 = GetGridHeight(ix + 1, iz);
            float h01 = GetGridHeight(ix, iz + 1);
            float h11 = GetGridHeight(ix + 1, iz + 1);
            // Blends along x on both rows, then along z; with tx = 0.5 and tz = 0 this is the
            // average of h00 and h10.
            return Mathf.Lerp(Mathf.Lerp(h00, h10, tx), Mathf.Lerp(h01, h11, tx), tz);
        }

        public Vector3 GetNormal(float x, float z)
        {
            if (mHeights == null)
            {
                return Vector3.up;
            }
            // Samples one cell to each side on x and z. The vector (hl - hr, 2d, hd - hu) is the
            // cross product of the two central-difference tangents, so a flat patch points
            // straight up and ground rising toward +x tilts the normal toward -x.
            float d = CellSize;
            float hl = GetHeight(x - d, z);
            float hr = GetHeight(x + d, z);
            float hd = GetHeight(x, z - d);
            float hu = GetHeight(x, z + d);
            return new Vector3(hl - hr, 2 * d, hd - hu).normalized;
        }

        /// <summary>
        /// 线段start到start+delta与地面求交, fraction为交点的比例
        /// </summary>
        public bool RayTrace(Vector3 start, Vector3 delta, out float fraction, out Vector3 normal)
        {
            // Defaults mean no hit: fraction 1 and an upward normal.
            fraction = 1.0f;
            normal = Vector3.up;
            float h0 = start.y - GetHeight(start.x, start.z);
            // A start already below the surface returns false rather than a hit at fraction 0.
            if (h0 < 0)
            {
                return false;
            }
            if (mHeights == null)
            {
                // The plane y = 0 is crossed only if the segment moves down and ends at or below
                // 0. Example: start.y 4 and delta.y -8 give fraction 4 / 8 = 0.5.
                if (delta.y >= 0 || start.y + delta.y > 0)
                {
                    return false;
                }
                fraction = start.y / -delta.y;
                return true;
            }
            float len = new Vector3(delta.x, 0, delta.z).magnitude;
            // Samples every half cell of horizontal travel, plus one: cell 2 and a 5-unit
            // horizontal move give 5 + 1 = 6 steps. A purely vertical segment gets a single step,
            // which checks only its end point.
            int steps = Math.Max(1, (int)(len / (CellSize * 0.5f)) + 1);
            float tPrev = 0;
            for (int i = 1; i <= steps; ++i)
            {
                float t = (float)i / steps;
                Vector3 p = start + delta * t;
                if (p.y - GetHeight(p.x, p.z) <= 0)
                {
                    // 二分找到交点
                    float lo = tPrev;
                    float hi = t;
                    // Eight halvings narrow the crossing to 1/256 of one step; lo stays above the
                    // ground and hi at or below it throughout.
                    for (int j = 0; j < 8; ++j)
                    {
                        float mid = (lo + hi) * 0.5f;
                        Vector3 m = start + delta * mid;
                        if (m.y - GetHeight(m.x, m.z) <= 0)
                        {
                            hi = mid;
                        }
                        else
                        {
                            lo = mid;
                        }
                    }
                    // Reports hi, the side at or under the surface, so the hit point is never
                    // above the ground; the normal is taken there.
                    fraction = hi;
                    Vector3 hit = start + delta * hi;
                    normal = GetNormal(hit.x, hit.z);
                    return true;
                }
                tPrev = t;
            }
            return false;
        }

        private float GetGridHeight(int x, int z)
        {
            // Rows run along z with Width + 1 corners per row; callers keep x in 0..Width and z in
            // 0..Height.
            return mHeights[z * (Width + 1) + x];
        }

        private float[] mHeights;
    }
}
