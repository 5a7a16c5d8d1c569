/*
 * Base asset manager that keeps loaded assets by name, each with a reference count and a stay
 * type, and completes load requests. A request for an asset that is already loaded is answered at
 * once. Otherwise a synchronous request loads immediately, and an asynchronous one is queued and
 * finished in the next Update, highest priority first. Each successful get adds a reference;
 * ReleaseAssetReference removes one and drops use-life assets at zero, and OnLeaveScene drops
 * everything not kept for the whole game. Assets come from a bundle through the DLC manager, or
 * from Resources through EditLoadMan when LoadFromBundle is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 加载优先级, 数值大的先加载
    /// </summary>
    public enum LOADPRIORITY
    {
        LOW = 0,
        NORMAL = 1,
        HIGH = 2,
        HIGHEST = 3,
    }

    /// <summary>
    /// 资源存留时间: 用完即放、场景内、整个游戏
    /// </summary>
    public enum ASSET_STAY_TYPE
    {
        USE_LIFE = 0,
        SCENE_LIEF = 1,
        GAME_LIFE = 2,
    }

    public enum LOAD_ASYNC
    {
        ASYNC = 0,      // 下一帧回调
        UNASYNC = 1,    // 立即回调
    }

    /// <summary>
    /// 资源加载等级, 由机器内存决定; COMMONLY及以后的等级限制同时加载的包数
    /// </summary>
    public enum RESOURCE_LOADING_LEVEL
    {
        FASTEST = 0,
        HARD = 1,
        COMMONLY = 2,
        SLOW = 3,
        LOW = 4,
    }

    /// <summary>
    /// 资源管理的基类: 记录已加载的资源和它们的引用数, 回调等待加载的请求
    /// 不从包加载时, 资源从Resources读取(UEEditLoadMan)
    /// </summary>
    public class UEAssetMan
    {
        /// <summary>
        /// One pending request. Its callback receives the name and the loaded object, or null on
        /// failure.
        /// </summary>
        protected class LoadRequest
        {
            public string Name;
            public Action<string, object> CallBack;
            public LOADPRIORITY Priority;
            public ASSET_STAY_TYPE StayType;
        }

        public UEAssetMan(UEDLCMan man)
        {
            mDLCMan = man;
        }

        public Dictionary<string, UEAsset> DicAsset
        {
            get { return mDicAsset; }
        }

        public Dictionary<string, UEAsset> DicLoadingAsset
        {
            get { return mDicLoadingAsset; }
        }

        /// <summary>
        /// 已有的资源立即回调; 否则异步的请求在Update中按优先级完成, 同步的立即加载
        /// </summary>
        public virtual bool GetAsset(string assetname, Action<string, object> callback, ASSET_STAY_TYPE staytype, LOADPRIORITY priority, LOAD_ASYNC async)
        {
            if (string.IsNullOrEmpty(assetname))
            {
                return false;
            }
            UEAsset asset = null;
            if (mDicAsset.TryGetValue(assetname, out asset))
            {
                // Each hit counts as a new user, so each must be matched by a
                // ReleaseAssetReference call.
                asset.Reference++;
                // The stay type only grows, from USE_LIFE to SCENE_LIEF to GAME_LIFE. For example,
                // an asset first loaded for use life and later asked for game life stays for the
                // whole game.
                if (staytype > asset.StayType)
                {
                    asset.StayType = staytype;
                }
                if (callback != null)
                {
                    callback(assetname, asset.Asset);
                }
                return true;
            }
            LoadRequest req = new LoadRequest();
            req.Name = assetname;
            req.CallBack = callback;
            req.Priority = priority;
            req.StayType = staytype;
            // An immediate load returns whether it succeeded, whereas the queued path returns true
            // before loading.
            if (async == LOAD_ASYNC.UNASYNC)
            {
                return FinishRequest(req);
            }
            // Tracks the name as loading so callers can see it in DicLoadingAsset. Several
            // requests for one name share a single entry, but each request stays in the queue.
            if (!mDicLoadingAsset.ContainsKey(assetname))
            {
                mDicLoadingAsset.Add(assetname, new UEAsset(assetname));
            }
            mRequests.Add(req);
            return true;
        }

        /// <summary>
        /// 只返回已经加载好的资源
        /// </summary>
        public object GetAssetInTime(string assetname)
        {
            // Adds no reference and starts no load.
            UEAsset asset = null;
            if (!string.IsNullOrEmpty(assetname) && mDicAsset.TryGetValue(assetname, out asset))
            {
                return asset.Asset;
            }
            return null;
        }

        public bool HasAssetInLoadedDic(string assetname)
        {
            return !string.IsNullOrEmpty(assetname) && mDicAsset.ContainsKey(assetname);
        }

        /// <summary>
        /// 减少引用; USE_LIFE的资源引用为0时卸载, removeindic时无论存留类型都卸载
        /// </summary>
        public void ReleaseAssetReference(string assetname, bool removeindic)
        {
            UEAsset asset = null;
            if (!mDicAsset.TryGetValue(assetname, out asset))
            {
                return;
            }
            // The count stays at zero or above, even when an asset is released more often than it
            // was acquired.
            if (asset.Reference > 0)
            {
                asset.Reference--;
            }
            // SCENE_LIEF and GAME_LIFE assets remain at zero references until OnLeaveScene or a
            // removeindic call.
            if (removeindic || (asset.Reference <= 0 && asset.StayType == ASSET_STAY_TYPE.USE_LIFE))
            {
                mDicAsset.Remove(assetname);
            }
        }

        /// <summary>
        /// 取消还没回调的请求
        /// </summary>
        public bool ReleaseAssetCallback(string assetname, Action<string, object> func)
        {
            bool ret = false;
            // Walks backwards so that RemoveAt does not skip entries. It removes every matching
            // request, since the same pair may be queued more than once, and leaves the
            // DicLoadingAsset entry in place.
            for (int i = mRequests.Count - 1; i >= 0; --i)
            {
                if (mRequests[i].Name == assetname && mRequests[i].CallBack == func)
                {
                    mRequests.RemoveAt(i);
                    ret = true;
                }
            }
            return ret;
        }

        public List<UEAsset> GetRefAssetLst()
        {
            List<UEAsset> lst = new List<UEAsset>();
            foreach (KeyValuePair<string, UEAsset> kv in mDicAsset)
            {
                if (kv.Value.Reference > 0)
                {
                    lst.Add(kv.Value);
                }
            }
            return lst;
        }

        public List<UEAsset> GetStayAssetLst()
        {
            List<UEAsset> lst = new List<UEAsset>();
            foreach (KeyValuePair<string, UEAsset> kv in mDicAsset)
            {
                if (kv.Value.StayType != ASSET_STAY_TYPE.USE_LIFE)
                {
                    lst.Add(kv.Value);
                }
            }
            return lst;
        }

        /// <summary>
        /// 离开场景时卸载场景内的资源; skip时不卸载
        /// </summary>
        public virtual void OnLeaveScene(bool skip)
        {
            // Pending requests are dropped without calling their callbacks, even when skip is set.
            mRequests.Clear();
            mDicLoadingAsset.Clear();
            if (skip)
            {
                return;
            }
            // Names are collected first, because removing from a dictionary while enumerating it
            // throws.
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, UEAsset> kv in mDicAsset)
            {
                // Assets that are still referenced are removed too, not only unreferenced ones.
                if (kv.Value.StayType != ASSET_STAY_TYPE.GAME_LIFE)
                {
                    names.Add(kv.Key);
                }
            }
            for (int i = 0; i < names.Count; ++i)
            {
                mDicAsset.Remove(names[i]);
            }
        }

        /// <summary>
        /// 每帧完成等待中的请求, 高优先级先完成; 回调中发起的新请求下一帧处理
        /// </summary>
        public virtual void Update()
        {
            if (mRequests.Count == 0)
            {
                return;
            }
            // Swapping in a fresh list lets callbacks queue new requests during this loop; those
            // wait for the next Update.
            List<LoadRequest> reqs = mRequests;
            mRequests = new List<LoadRequest>();
            // List.Sort is not stable, so requests of equal priority may finish in any order.
            reqs.Sort(CompareRequest);
            for (int i = 0; i < reqs.Count; ++i)
            {
                FinishRequest(reqs[i]);
            }
        }

        public virtual void Release()
        {
            mRequests.Clear();
            mDicAsset.Clear();
            mDicLoadingAsset.Clear();
        }

        private static int CompareRequest(LoadRequest a, LoadRequest b)
        {
            // The reversed comparison sorts HIGHEST first; for example, HIGH (2) comes before LOW
            // (0).
            return ((int)b.Priority).CompareTo((int)a.Priority);
        }

        private bool FinishRequest(LoadRequest req)
        {
            // The loading entry is removed first, whether the load then succeeds or fails.
            mDicLoadingAsset.Remove(req.Name);
            UEAsset asset = null;
            // A queued duplicate finds the asset loaded by the earlier request and only adds a
            // reference.
            if (!mDicAsset.TryGetValue(req.Name, out asset))
            {
                object obj = LoadAsset(req.Name);
                if (obj == null)
                {
                    UELogMan.LogError("load asset error: " + req.Name, LoggerFile.LF_DEFAULT);
                    if (req.CallBack != null)
                    {
                        req.CallBack(req.Name, null);
                    }
                    // A failed load adds no entry, so a later request tries again.
                    return false;
                }
                asset = new UEAsset(req.Name);
                asset.Asset = obj;
                // A new asset takes the stay type of the request that loaded it, and its reference
                // is counted just below.
                asset.StayType = req.StayType;
                mDicAsset.Add(req.Name, asset);
            }
            asset.Reference++;
            if (req.StayType > asset.StayType)
            {
                asset.StayType = req.StayType;
            }
            if (req.CallBack != null)
            {
                req.CallBack(req.Name, asset.Asset);
            }
            return true;
        }

        /// <summary>
        /// 从包里或Resources读一个资源
        /// </summary>
        protected virtual object LoadAsset(string assetname)
        {
            if (!BelraVexRoot.LoadFromBundle)
            {
                object ret = null;
                if (BelraVexRoot.ResMgr != null && BelraVexRoot.ResMgr.EditLoadMan != null)
                {
                    // ret is only filled if EditLoadMan calls back before GetAsset returns.
                    // Otherwise null comes back, and FinishRequest logs it as a failure.
                    BelraVexRoot.ResMgr.EditLoadMan.GetAsset(assetname, delegate(string name, object obj) { ret = obj; });
                }
                return ret;
            }
            // With bundles on, the asset must belong to a bundle the DLC manager knows; otherwise
            // the result is null.
            UEBundle bundle = mDLCMan.GetBundleByAssetName(assetname);
            if (bundle == null)
            {
                return null;
            }
            return bundle.LoadAsset(assetname);
        }

        protected UEDLCMan mDLCMan;
        protected Dictionary<string, UEAsset> mDicAsset = new Dictionary<string, UEAsset>();
        /// <summary>
        /// Names with queued asynchronous requests, each mapped to a placeholder asset.
        /// </summary>
        protected Dictionary<string, UEAsset> mDicLoadingAsset = new Dictionary<string, UEAsset>();
        protected List<LoadRequest> mRequests = new List<LoadRequest>();
    }
}
