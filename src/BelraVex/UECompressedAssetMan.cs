/*
 * Tracks bundles by name alongside the base asset cache and schedules their removal. Loading an
 * asset from a bundle registers the bundle and cancels any pending removal, releasing the last
 * reference records a deadline of now plus UnLoadBundleDelayTime, and Update drops bundles whose
 * deadline has passed. Init bundles load synchronously at the highest priority for the whole game,
 * while preloaded bundles load asynchronously for the scene's lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 压缩包加载方式的资源管理: 记录已加载的包, 包里的资源都释放后延时卸载
    /// </summary>
    public class UECompressedAssetMan : UEAssetMan
    {
        public UECompressedAssetMan(UEDLCMan man)
            : base(man)
        {
        }

        // 包卸载的延时(秒)
        public float UnLoadBundleDelayTime { get; set; }

        public int GetLoadedBundleCount()
        {
            return mLoadedBundles.Count;
        }

        public void AddLoadedBundle(UEBundle bundle)
        {
            // Keyed by BundleName; null bundles and repeats are ignored, so the first registered
            // object stays.
            if (bundle == null || mLoadedBundles.ContainsKey(bundle.BundleName))
            {
                return;
            }
            mLoadedBundles.Add(bundle.BundleName, bundle);
        }

        /// <summary>
        /// 资源的引用放掉后, 它所在的包在延时后卸载
        /// </summary>
        public void ReleaseBundleReference(string assetname, int hashcode)
        {
            UEBundle bundle = mDLCMan.GetBundleByAssetName(assetname);
            if (bundle == null || !mLoadedBundles.ContainsKey(bundle.BundleName))
            {
                return;
            }
            // Only a bundle with no remaining references is scheduled, and releasing again pushes
            // its deadline later.
            if (bundle.GetReferenceCount() <= 0)
            {
                // realtimeSinceStartup ignores time scale, so pausing the game does not delay
                // unloading. Example: a delay of 5 at time 100 gives a deadline of 105.
                mUnloadTime[bundle.BundleName] = Time.realtimeSinceStartup + UnLoadBundleDelayTime;
            }
        }

        /// <summary>
        /// 初始化用的包: 同步加载包里的全部资源, 整个游戏存留
        /// </summary>
        public bool LoadInitBundle(string bundlename)
        {
            UEBundle bundle = mDLCMan.GetBundleByBundleName(bundlename);
            if (bundle == null)
            {
                return false;
            }
            AddLoadedBundle(bundle);
            List<string> assets = mDLCMan.BundleMap.GetAssetNames(bundlename);
            bool ret = true;
            // ret stays true only if every asset loads; a failure does not stop the remaining
            // loads.
            for (int i = 0; i < assets.Count; ++i)
            {
                ret &= GetAsset(assets[i], null, ASSET_STAY_TYPE.GAME_LIFE, LOADPRIORITY.HIGHEST, LOAD_ASYNC.UNASYNC);
            }
            return ret;
        }

        public void PreloadBundleAssets(string bundlename)
        {
            UEBundle bundle = mDLCMan.GetBundleByBundleName(bundlename);
            if (bundle == null)
            {
                return;
            }
            AddLoadedBundle(bundle);
            List<string> assets = mDLCMan.BundleMap.GetAssetNames(bundlename);
            for (int i = 0; i < assets.Count; ++i)
            {
                GetAsset(assets[i], null, ASSET_STAY_TYPE.SCENE_LIEF, LOADPRIORITY.LOW, LOAD_ASYNC.ASYNC);
            }
        }

        /// <summary>
        /// 每行: 资源名 引用数 存留类型
        /// </summary>
        public void SaveLoadedAssets(UETextFile file)
        {
            foreach (KeyValuePair<string, UEAsset> kv in mDicAsset)
            {
                file.WriteLine(kv.Key + " " + kv.Value.Reference + " " + kv.Value.StayType);
            }
        }

        protected override object LoadAsset(string assetname)
        {
            // Bundle tracking applies only when assets come from bundles.
            if (BelraVexRoot.LoadFromBundle)
            {
                UEBundle bundle = mDLCMan.GetBundleByAssetName(assetname);
                if (bundle != null)
                {
                    AddLoadedBundle(bundle);
                    // A new load from the bundle cancels its pending removal.
                    mUnloadTime.Remove(bundle.BundleName);
                }
            }
            return base.LoadAsset(assetname);
        }

        public override void Update()
        {
            base.Update();
            if (mUnloadTime.Count == 0)
            {
                return;
            }
            float now = Time.realtimeSinceStartup;
            // Due names are collected first because removing from a dictionary while enumerating
            // it throws.
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, float> kv in mUnloadTime)
            {
                if (kv.Value <= now)
                {
                    names.Add(kv.Key);
                }
            }
            for (int i = 0; i < names.Count; ++i)
            {
                mUnloadTime.Remove(names[i]);
                // Removal drops the bundle from both maps; a later asset load from it registers it
                // again.
                mLoadedBundles.Remove(names[i]);
            }
        }

        public override void Release()
        {
            base.Release();
            mLoadedBundles.Clear();
            mUnloadTime.Clear();
        }

        protected Dictionary<string, UEBundle> mLoadedBundles = new Dictionary<string, UEBundle>();
        protected Dictionary<string, float> mUnloadTime = new Dictionary<string, float>();
    }
}
