/*
 * Caches reusable objects grouped by resource name, with one UEPoolResMap per name created on the
 * first Push. Pop and ReleaseRes return null or false for empty or unknown names instead of
 * creating a map. Update, OnLeaveScene and Release pass the call on to every map, and Release then
 * clears the dictionary, so the pool can be filled again afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 池中物体的状态
    /// </summary>
    public enum PoolObjStatus
    {
        IDLE = 0,   // 空闲, 可取出
        BUSY = 1,   // 使用中
        DEL = 2,    // 待删除
    }

    public enum RES_POOL_PRIORITY
    {
        LOW = 0,
        NORMAL = 1,
        HIGH = 2,
    }

    /// <summary>
    /// 按资源名分组的缓存池
    /// </summary>
    public class UEPool
    {
        public UEPool(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// 新放进池的物体是空闲的
        /// </summary>
        public UEPoolResInfo CreateInfo(object res)
        {
            UEPoolResInfo info = new UEPoolResInfo(res);
            info.Status = PoolObjStatus.IDLE;
            // A new entry starts idle with the full countdown of MAXLEFTTIME seconds.
            info.DestroyTime = UEPoolResInfo.MAXLEFTTIME;
            return info;
        }

        public bool Push(string name, object res)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            UEPoolResMap map = null;
            if (!mMaps.TryGetValue(name, out map))
            {
                // The map keeps a reference back to this pool.
                map = new UEPoolResMap(name, this);
                mMaps.Add(name, map);
            }
            return map.Push(name, res);
        }

        public object Pop(string name)
        {
            UEPoolResMap map = null;
            if (string.IsNullOrEmpty(name) || !mMaps.TryGetValue(name, out map))
            {
                return null;
            }
            return map.Pop(name);
        }

        /// <summary>
        /// hashcode picks the pooled object inside the name's map, matching UEPoolResInfo.HashCode.
        /// </summary>
        public bool ReleaseRes(string name, long hashcode)
        {
            UEPoolResMap map = null;
            if (string.IsNullOrEmpty(name) || !mMaps.TryGetValue(name, out map))
            {
                return false;
            }
            return map.ReleaseRes(name, hashcode);
        }

        public void Update()
        {
            // Maps must not add or remove pool keys during this loop, since changing a Dictionary
            // while enumerating it throws.
            foreach (KeyValuePair<string, UEPoolResMap> kv in mMaps)
            {
                kv.Value.Update();
            }
        }

        public void OnLeaveScene()
        {
            foreach (KeyValuePair<string, UEPoolResMap> kv in mMaps)
            {
                kv.Value.OnLeaveScene();
            }
        }

        public void Release()
        {
            foreach (KeyValuePair<string, UEPoolResMap> kv in mMaps)
            {
                kv.Value.OnDestroy();
            }
            mMaps.Clear();
        }

        private Dictionary<string, UEPoolResMap> mMaps = new Dictionary<string, UEPoolResMap>();
    }
}
