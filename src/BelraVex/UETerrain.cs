/*
 * Answers ground-height queries from the scene's collision height map and builds grids of points
 * on the ground: a point list for a rectangle, and a full vertex, triangle and uv mesh for a
 * square. Both grids space their points by GetStep, which is the map's cell size, or 1 when the
 * map is flat. Load replaces the height map for a scene, Release drops it along with any debug
 * line, and DebugColliderLine draws the grid around a position with a LineRenderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景地形: 碰撞高度图和地形调试; 地形网格由高度图生成
    /// </summary>
    public class UETerrain
    {
        public UETerrain()
        {
            CollideHMap = new UECollideHMap();
            DebugParam = new UETerrainDebugParam();
            DebugParam.Size = 10;
        }

        public UECollideHMap CollideHMap { get; private set; }
        public UETerrainDebugParam DebugParam { get; private set; }

        public float GetHeight(Vector3 pos)
        {
            // Only x and z are used; the height comes from the map, not from pos.y.
            return CollideHMap.GetHeight(pos.x, pos.z);
        }

        /// <summary>
        /// 以pos为中心、半长halfx/halfz的矩形, 按格子取地面上的点(按行排列)
        /// </summary>
        public List<Vector3> GetRectPointLstOnTerrain(Vector3 pos, float halfx, float halfz)
        {
            List<Vector3> lst = new List<Vector3>();
            float step = GetStep();
            // There is at least one cell per side, so a zero or tiny half size still gives both
            // edge points. Example: halfx = halfz = 5 with step 1 gives nx = nz = 10 and 121
            // points, in rows of constant z from the low edge upward.
            int nx = Math.Max(1, (int)Math.Ceiling(halfx * 2 / step));
            int nz = Math.Max(1, (int)Math.Ceiling(halfz * 2 / step));
            for (int z = 0; z <= nz; ++z)
            {
                for (int x = 0; x <= nx; ++x)
                {
                    float px = pos.x - halfx + halfx * 2 * x / nx;
                    float pz = pos.z - halfz + halfz * 2 * z / nz;
                    lst.Add(new Vector3(px, CollideHMap.GetHeight(px, pz), pz));
                }
            }
            return lst;
        }

        /// <summary>
        /// 以pos为中心、边长size的地面网格: 顶点、三角形和uv
        /// </summary>
        public bool GetTerrainMesh(Vector3 pos, float size, ref List<Vector3> vlist, ref List<int> trilist, ref List<Vector2> uvList)
        {
            if (size <= 0)
            {
                return false;
            }
            // Null lists are created and existing ones are cleared, so callers may pass in
            // reusable lists.
            if (vlist == null) vlist = new List<Vector3>();
            if (trilist == null) trilist = new List<int>();
            if (uvList == null) uvList = new List<Vector2>();
            vlist.Clear();
            trilist.Clear();
            uvList.Clear();
            float half = size * 0.5f;
            // n cells per side give (n + 1)² vertices and 2n² triangles. Example: size 2 with step
            // 1 gives n = 2, 9 vertices and 8 triangles (24 indices).
            int n = Math.Max(1, (int)Math.Ceiling(size / GetStep()));
            for (int z = 0; z <= n; ++z)
            {
                for (int x = 0; x <= n; ++x)
                {
                    float u = (float)x / n;
                    float v = (float)z / n;
                    float px = pos.x - half + size * u;
                    float pz = pos.z - half + size * v;
                    vlist.Add(new Vector3(px, CollideHMap.GetHeight(px, pz), pz));
                    uvList.Add(new Vector2(u, v));
                }
            }
            for (int z = 0; z < n; ++z)
            {
                for (int x = 0; x < n; ++x)
                {
                    // Vertices are stored row by row, so i2 is the vertex one row further in z
                    // from i0 and i3 is the one diagonally across the cell; both triangles of
                    // every cell use the same winding.
                    int i0 = z * (n + 1) + x;
                    int i1 = i0 + 1;
                    int i2 = i0 + n + 1;
                    int i3 = i2 + 1;
                    trilist.Add(i0); trilist.Add(i2); trilist.Add(i1);
                    trilist.Add(i1); trilist.Add(i2); trilist.Add(i3);
                }
            }
            return true;
        }

        /// <summary>
        /// 显示pos周围的地面碰撞线
        /// </summary>
        public void DebugColliderLine(bool show, Vector3 pos)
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
            // The line is rebuilt only when none exists or when pos has moved at least 1 unit
            // since the last build.
            if (mDebugObj != null && (DebugParam._DebugOldPos - pos).sqrMagnitude < 1.0f)
            {
                return;
            }
            DebugParam._DebugOldPos = pos;
            if (mDebugObj == null)
            {
                mDebugObj = new GameObject("TerrainDebug");
                mDebugObj.AddComponent<LineRenderer>();
            }
            LineRenderer line = mDebugObj.GetComponent<LineRenderer>();
            float half = DebugParam.Size * 0.5f;
            List<Vector3> points = GetRectPointLstOnTerrain(pos, half, half);
            // The grid points are joined in row order, so each row's last point links to the next
            // row's first point.
            line.SetVertexCount(points.Count);
            for (int i = 0; i < points.Count; ++i)
            {
                line.SetPosition(i, points[i]);
            }
        }

        /// <summary>
        /// 读取场景的高度图(资源"场景路径heightmap"); 没有时为平地
        /// </summary>
        public void Load(string scenepath)
        {
            CollideHMap.Release();
            // scenepath is joined directly to HEIGHTMAP_NAME, with no separator added.
            TextAsset asset = Resources.Load(BelraVexFileUtil.GetResourcesLoadPathByName(scenepath + HEIGHTMAP_NAME), typeof(TextAsset)) as TextAsset;
            // An error is logged only when the asset exists but fails to parse; a missing asset is
            // not treated as an error.
            if (asset != null && !CollideHMap.Load(asset.bytes))
            {
                UELogMan.LogError("load height map error: " + scenepath, LoggerFile.LF_DEFAULT);
            }
        }

        public void Release()
        {
            DebugColliderLine(false, Vector3.zero);
            CollideHMap.Release();
        }

        private float GetStep()
        {
            return CollideHMap.IsFlat ? 1.0f : CollideHMap.CellSize;
        }

        public const string HEIGHTMAP_NAME = "heightmap";

        private GameObject mDebugObj;
    }
}
