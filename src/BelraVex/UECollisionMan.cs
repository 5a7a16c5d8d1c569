/*
 * Keeps the scene's convex collides in one cached list. GetCollides rebuilds it from the scene's
 * static hull and dynamic convex dictionaries only while the dirty flag is set, and
 * ResetCollisionMap sets that flag so the next call rebuilds. RayTrace tests one given collide and
 * writes the hit distance and position into the caller's trace result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景的碰撞管理: 收集场景中的凸包(静态和动态), 碰撞数据变化后重建
    /// </summary>
    public class UECollisionMan
    {
        public UECollisionMan(UEScene scene)
        {
            mScene = scene;
        }

        public bool DebugRender { get; set; }

        public void ResetCollisionMap()
        {
            mDirty = true;
        }

        public List<UECollide> GetCollides()
        {
            if (mDirty)
            {
                // The flag is cleared before the rebuild; later changes to the scene dictionaries
                // are not seen until ResetCollisionMap is called again.
                mDirty = false;
                mCollides.Clear();
                AddCollides(TERRAINDATA_TYPE.CONVEX_HULL);
                AddCollides(TERRAINDATA_TYPE.DYN_CONVEX_DATA);
            }
            // The same list instance is returned every time and is cleared when it is rebuilt.
            return mCollides;
        }

        /// <summary>
        /// 只和一个碰撞体求交, 命中时把距离和位置写到traceInfo的结果
        /// </summary>
        public bool RayTrace(Vector3 start, Vector3 delta, UERayTrace traceInfo, UECollide col)
        {
            if (col == null)
            {
                return false;
            }
            float fraction;
            Vector3 normal;
            if (!col.RayTrace(start, delta, out fraction, out normal))
            {
                return false;
            }
            // Distance is the fraction times the segment length: 0.5 on a 12-unit delta gives 6.
            traceInfo.traceRt.hitDist = delta.magnitude * fraction;
            traceInfo.traceRt.hitPos = start + delta * fraction;
            return true;
        }

        private void AddCollides(TERRAINDATA_TYPE type)
        {
            Dictionary<uint, object> dict = mScene.GetTerrDataDict(type);
            foreach (KeyValuePair<uint, object> kv in dict)
            {
                UECollide col = kv.Value as UECollide;
                // Entries that are not UECollide are skipped.
                if (col != null)
                {
                    mCollides.Add(col);
                }
            }
        }

        private UEScene mScene;
        private bool mDirty = true;
        private List<UECollide> mCollides = new List<UECollide>();
    }
}
