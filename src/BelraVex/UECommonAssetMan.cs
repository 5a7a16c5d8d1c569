/*
 * Preloads every asset of one bundle through the base manager's GetAsset, queued asynchronously at
 * low priority and kept for the scene's lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 不压缩加载方式的资源管理
    /// </summary>
    public class UECommonAssetMan : UEAssetMan
    {
        public UECommonAssetMan(UEDLCMan man)
            : base(man)
        {
        }

        /// <summary>
        /// 把一个包里的资源都加载进来, 存留到离开场景
        /// </summary>
        public void PreloadBundle(string bundlename)
        {
            List<string> assets = mDLCMan.BundleMap.GetAssetNames(bundlename);
            for (int i = 0; i < assets.Count; ++i)
            {
                // No callback is passed, so this only fills the cache.
                GetAsset(assets[i], null, ASSET_STAY_TYPE.SCENE_LIEF, LOADPRIORITY.LOW, LOAD_ASYNC.ASYNC);
            }
        }
    }
}
