/*
 * Queues asset loads and spreads them over frames. Each Update takes up to MAX_LOAD_PER_FRAME
 * requests from the head of the queue and hands each one to the resource manager as an immediate
 * load. Requests start in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 资源的分帧加载: 每帧最多加载MAX_LOAD_PER_FRAME个, 其余等待
    /// </summary>
    public class UEAssetLoadingMan
    {
        public const int MAX_LOAD_PER_FRAME = 5;

        private class AssetLoading
        {
            public string Name;
            public Action<string, object> CallBack;
        }

        public void AddLoading(string assetname, Action<string, object> callback)
        {
            AssetLoading loading = new AssetLoading();
            loading.Name = assetname;
            loading.CallBack = callback;
            mWaiting.Add(loading);
        }

        public int GetDownLoadingCount()
        {
            // The number of requests started by the last Update, not how many are still loading.
            return mLoadingCount;
        }

        public int GetWaitingCount()
        {
            return mWaiting.Count;
        }

        public void Update()
        {
            mLoadingCount = 0;
            // For example, 12 waiting requests start as 5, 5 and 2 over three Updates.
            while (mWaiting.Count > 0 && mLoadingCount < MAX_LOAD_PER_FRAME)
            {
                AssetLoading loading = mWaiting[0];
                mWaiting.RemoveAt(0);
                ++mLoadingCount;
                BelraVexRoot.ResMgr.GetAsset(loading.Name, loading.CallBack, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC.UNASYNC);
            }
        }

        public void Release()
        {
            // Dropped requests never get their callbacks.
            mWaiting.Clear();
            mLoadingCount = 0;
        }

        private int mLoadingCount;
        private List<AssetLoading> mWaiting = new List<AssetLoading>();
    }
}
