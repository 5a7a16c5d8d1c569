/*
 * Preloads a model. The data asset is fetched asynchronously and parsed into a throwaway UEModel
 * to list its parts, then each distinct part asset is requested and counted down as callbacks
 * arrive. OnFinishedCallBack fires when the count reaches zero, and also right away when the data
 * fails to parse or lists no part assets. Part assets are held in mLoadedAssets until Release,
 * which LoadModel calls first, so a new preload drops the previous one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型的加载状态
    /// </summary>
    public enum MODEL_LOAD_STATE
    {
        INIT = 0,
        LOADING_MODEL_DATA = 1,
        LOADING_MODEL_DATA_ERROR = 2,
        LOADING_SKELETON = 3,
        LOADING_SKELETON_ERROR = 4,
        LOADING_SKIN_ATTACH_ANIM = 5,
        LOADING_SKIN_ATTACH_ANIM_ERROR = 6,
        LOADING_SUCCED = 7,
    }

    /// <summary>
    /// 预载的状态, 比较大小时LOADED和FAILED在后
    /// </summary>
    public enum PRE_CACHE_STATE
    {
        INIT_DATA = 0,
        LOADING = 1,
        LOADED = 2,
        FAILED = 3,
    }

    /// <summary>
    /// 预载一个模型: 读模型数据, 再加载它的各个部件的资源, 全部完成后回调
    /// </summary>
    public class UEModelData
    {
        public UEModelData()
        {
            LoadPriority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
        }

        public LOADPRIORITY LoadPriority { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
        public Action OnFinishedCallBack;

        public bool LoadModel(string name)
        {
            Release();
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            mModelName = name;
            return BelraVexRoot.ResMgrImp.GetAsset(name, OnLoadData, LoadPriority, StayType, LOAD_ASYNC.ASYNC);
        }

        private void OnLoadData(string name, object obj)
        {
            // The data asset is let go at once because only its contents are needed to list the
            // parts.
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
            // A callback for a model other than the current one is ignored once its asset is let
            // go.
            if (name != mModelName)
            {
                return;
            }
            UEModel model = new UEModel();
            if (obj == null || !model.LoadDataFromBytes(name, obj as UnityEngine.Object))
            {
                UELogMan.LogError("precache model data error: " + name, LoggerFile.LF_DEFAULT);
                Finish();
                return;
            }
            List<string> assets = new List<string>();
            for (int i = 0; i < model.ListComponent.Count; ++i)
            {
                string path = model.ListComponent[i].GetLoadPathName();
                // Empty and duplicate paths are dropped so each asset is requested once and the
                // wait count equals the number of callbacks expected.
                if (!string.IsNullOrEmpty(path) && !assets.Contains(path))
                {
                    assets.Add(path);
                }
            }
            mWaitCount = assets.Count;
            if (mWaitCount == 0)
            {
                Finish();
                return;
            }
            for (int i = 0; i < assets.Count; ++i)
            {
                BelraVexRoot.ResMgrImp.GetAsset(assets[i], OnLoadPart, LoadPriority, StayType, LOAD_ASYNC.ASYNC);
            }
        }

        private void OnLoadPart(string name, object obj)
        {
            // Every callback is recorded, including ones with a null object, so Release can free
            // them all.
            mLoadedAssets.Add(name);
            --mWaitCount;
            // Example: three distinct parts set mWaitCount to 3, and Finish runs on the third
            // callback.
            if (mWaitCount <= 0)
            {
                Finish();
            }
        }

        private void Finish()
        {
            if (OnFinishedCallBack != null)
            {
                OnFinishedCallBack();
            }
        }

        /// <summary>
        /// 放掉预载的部件资源, 取消还在等的回调
        /// </summary>
        public void Release()
        {
            if (!string.IsNullOrEmpty(mModelName))
            {
                // Only the pending data callback is withdrawn here; part assets are released by
                // name below.
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mModelName, OnLoadData);
            }
            for (int i = 0; i < mLoadedAssets.Count; ++i)
            {
                BelraVexRoot.ResMgrImp.ReleaseAsset(mLoadedAssets[i], false);
            }
            mLoadedAssets.Clear();
            mModelName = string.Empty;
            mWaitCount = 0;
        }

        private string mModelName = string.Empty;
        private int mWaitCount;
        private List<string> mLoadedAssets = new List<string>();
    }
}
