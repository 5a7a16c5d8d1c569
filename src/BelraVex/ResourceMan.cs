/*
 * UEResourceMan owns five loader managers, created together in Start and released together in
 * Release, and passes most asset, scene and bundle requests to the DLC manager. The static
 * BelraVexRoot.LoadFromBundle flag switches behaviour: when it is false, the readiness and
 * scene-loaded checks succeed at once and preloads are skipped. Update has to be driven each frame
 * after Start, and it pumps the asset, download and DLC managers in that order. SetLoadingLevel
 * turns a loading level into a cap on concurrent downloads. UEWWWUtil builds WWW requests for
 * bundles, preferring the copy on disk and falling back to the streaming assets folder.
 */
using System;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 定义资源中的常量
    /// </summary>
    public class UEResourceDef
    {
        public const uint PACK_VERSION = 1;
        public const uint BUNDLE_VERSION = 7;
    }

    /// <summary>
    /// 调试信息
    /// </summary>
    public class ResDebugData
    {
        /// <summary>
        /// Count and Time accumulate per debug record, and Name identifies the record.
        /// </summary>
        public int Count = 0;
        public float Time = 0;
        public string Name;

        /// <summary>
        /// Clear resets the counter and the time but keeps Name, so one record can be reused for
        /// the same item.
        /// </summary>
        public void Clear()
        {
            Count = 0;
            Time = 0;
        }
    }

    /// <summary>
    /// 资源管理管理器
    /// </summary>
    public class UEResourceMan
    {
        ///////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 定义资源管理中的常量
        /// </summary>
        // 最快方案，2GP以上内存(主角)
        public const int FASTEST_BUNDLE_COUNT = 3;
        // 普通方案，1GP以上内存(主角)
        public const int COMMENLY_BUNDLE_COUNT = 2;
        // 地图方案，小于1GP内存
        public const int SLOW_BUNDLE_COUNT = 1;

        // 最快方案，2GP以上内存(主角)
        public const int FASTEST_UNLOADBUNDLE_TIME = 5;
        // 普通方案，1GP以上内存(主角)
        public const int COMMENLY_UNLOADBUNDLE_TIME = 0;
        // 地图方案，小于1GP内存
        public const int SLOW_UNLOADBUNDLE_TIME = 0;

        /// <summary>
        /// Backing flag for IsReady; InitResourceMan sets it and Release clears it.
        /// </summary>
        protected bool IsResReady;

        // 最终加载等级, 如果资源较多
        // 使用优先级较高
        private RESOURCE_LOADING_LEVEL __LoadingLevel = RESOURCE_LOADING_LEVEL.FASTEST;

        /// <summary>
        /// The five manager fields stay null until Start creates them, and Release sets them back
        /// to null.
        /// </summary>
        private UEDownLoadingMan __LoadingMan = null;
        private UEAssetLoadingMan __AssetLoadingMan = null;
        private UEEditLoadMan __EditLoadMan = null;
        private UEDLCMan __DLCMan = null;
        private UELoadLocalResMan __LocalLoadingMan = null;
        ///////////////////////////////////////////////////////////////////////////

        public bool IsDebug { get; set; }


        /////////////////////////////////////////////////////////////////////////

        internal bool IsReady
        {
            get
            {
                // Outside bundle loading nothing has to be initialised, so the getter reports
                // ready whatever the stored flag holds.
                if (BelraVexRoot.LoadFromBundle == false)
                {
                    return true;
                }

                return IsResReady;
            }
            set
            {
                IsResReady = value;
            }
        }

        /// <summary>
        /// DLCMan and EditLoadMan can be replaced from outside; the other managers are read-only
        /// and only Start creates them.
        /// </summary>
        public UEDLCMan DLCMan
        {
            get
            {
                return __DLCMan;
            }
            set
            {
                __DLCMan = value;
            }
        }

        public UEEditLoadMan EditLoadMan
        {
            get
            {
                return __EditLoadMan;
            }
            set
            {
                __EditLoadMan = value;
            }
        }

        public UEDownLoadingMan LoadingMan
        {
            get
            {
                return __LoadingMan;
            }
        }

        public UEAssetLoadingMan AssetLoadingMan
        {
            get
            {
                return __AssetLoadingMan;
            }
        }

        public UELoadLocalResMan LocalLoadingMan
        {
            get
            {
                return __LocalLoadingMan;
            }
        }

        /// <summary>
        /// This setter changes only the stored level; SetLoadingLevel is what also updates the
        /// download cap and the DLC manager.
        /// </summary>
        internal RESOURCE_LOADING_LEVEL LoadingLevel
        {
            get
            {
                return __LoadingLevel;
            }
            set
            {
                __LoadingLevel = value;
            }
        }

        internal bool CompressedLoad
        {
            get
            {
                // CompressedLoad and LoadAsync forward straight to the DLC manager, so they may
                // only be used after Start has created it.
                return DLCMan.CompressedLoad;
            }
            set
            {
                DLCMan.CompressedLoad = value;
            }
        }

        internal bool LoadAsync
        {
            get
            {
                return DLCMan.LoadAsync;
            }
            set
            {
                DLCMan.LoadAsync = value;
            }
        }
        ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// 启动资源管理的相关东西
        /// </summary>
        internal void Start()
        {
            // Start must run before any member that uses a manager, because until then every
            // manager field is null.
            __DLCMan = new UEDLCMan();
            __EditLoadMan = new UEEditLoadMan();
            __LoadingMan = new UEDownLoadingMan();
            __AssetLoadingMan = new UEAssetLoadingMan();
            __LocalLoadingMan = new UELoadLocalResMan();
        }

        /// <summary>
        /// 设置加载级别
        /// </summary>
        internal void SetLoadingLevel(RESOURCE_LOADING_LEVEL level)
        {
            // The level is stored first and then mapped to a download cap: FASTEST gives 3
            // concurrent bundles, COMMONLY gives 2 and any other level gives 1. The DLC manager
            // receives the same level last.
            __LoadingLevel = level;

            if (level == RESOURCE_LOADING_LEVEL.FASTEST)
            {
                __LoadingMan.MaxLoadingNum = FASTEST_BUNDLE_COUNT;
            }
            else if (level == RESOURCE_LOADING_LEVEL.COMMONLY)
            {
                __LoadingMan.MaxLoadingNum = COMMENLY_BUNDLE_COUNT;
            }
            else
            {
                __LoadingMan.MaxLoadingNum = SLOW_BUNDLE_COUNT;
            }

            __DLCMan.SetLoadingLevel(level);
        }

        internal void Release()
        {
            // Release clears the ready flag and then releases and nulls each manager in turn.
            // After that, Update and the request methods would dereference null until Start runs
            // again.
            IsResReady = false;

            __LoadingMan.Release();
            __LoadingMan = null;

            __AssetLoadingMan.Release();
            __AssetLoadingMan = null;

            __DLCMan.Release();
            __DLCMan = null;

            __EditLoadMan.Release();
            __EditLoadMan = null;

            __LocalLoadingMan.Release();
            __LocalLoadingMan = null;
        }

        internal void Update()
        {
            // The three managers are pumped in a fixed order each frame; the edit and local
            // managers are not updated here.
            __AssetLoadingMan.Update();
            __LoadingMan.Update();
            __DLCMan.Update();
        }

        internal void OnEnterScene()
        {
            
        }

        internal void OnLeaveScene(bool skip = false)
        {
            __DLCMan.OnLeaveScene(skip);
        }

        internal bool OnSceneLevelLoaded()
        {
            // With no bundle loading there is no scene bundle to wait for, so the check succeeds
            // immediately.
            if (BelraVexRoot.LoadFromBundle == false)
            {
                return true;
            }

            return __DLCMan.OnSceneLevelLoaded();
        }

        /// <summary>
        /// 根据个数来决定是否可以加载下一个包
        /// </summary>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        public bool CanLoadBundleByCount(int maxCount)
        {
            // Only levels that compare at or above COMMONLY ask the DLC manager to limit by count;
            // lower levels never block the next bundle.
            if (LoadingLevel >= RESOURCE_LOADING_LEVEL.COMMONLY)
            {
                return __DLCMan.CanLoadBundleByCount(maxCount);
            }
            
            return true;
        }
        

        /// <summary>
        /// 垃圾回收
        /// </summary>
        public void GCCollect()
        {
            System.GC.Collect();
        }

        #region 资源数据相关方法
        /// <summary>
        /// 获取包名
        /// </summary>
        /// <param name="assetname">资源名</param>
        /// <returns>包名</returns>
        public string GetBundleName(string assetname)
        {
            // An asset with no owning bundle yields an empty string rather than null.
            UEBundle bundle = __DLCMan.GetBundleByAssetName(assetname);
            if (bundle != null)
            {
                return bundle.BundleName;
            }
            return string.Empty;
        }

        /// <summary>
        /// 是否已经已经下载了最新的版本
        /// </summary>
        /// <returns></returns>
        public bool IsDLCLatestVersion(uint version)
        {
            // Before the DLC manager has initialised, no version counts as latest. After that the
            // check is inclusive: an installed version 5 satisfies a request for 4 or 5, but not
            // 6.
            if (__DLCMan.HasInitialized == false)
            {
                return false;
            }

            return (__DLCMan.Version >= version);
        }

        /// <summary>
        /// 初始化资源管理器
        /// </summary>
        /// <returns></returns>
        public bool InitResourceMan()
        {
            // A second call after success returns at once without initialising again.
            if(IsResReady)
            {
                return true;
            }

            // 如果是编辑器下直接加载
            if (BelraVexRoot.LoadFromBundle == false)
            {
                // On the editor path only multi-language setups need the edit loader, and its
                // result becomes the ready flag.
                if (UEDistrictConf.IsMultiLanguage())
                {
                    IsResReady = __EditLoadMan.InitEditLoad();
                    return IsResReady;
                }
                else
                {
                    IsResReady = true;
                    return true;
                }
            }

            // The ready flag is set before the bundle map is loaded, and a failure of that load is
            // reported through the log.
            IsResReady = true;

            // 加载包映射列表
            if (!__DLCMan.InitDLCMan())
            {
                UELogMan.LogError("init res man error load bundlemap error!", LoggerFile.LF_DEFAULT);
            }

            return IsResReady;
        }

        /// <summary>
        /// 是否已经初始化了资源
        /// </summary>
        /// <returns></returns>
        public bool IsGameDataInit()
        {
            // 编辑器下的直接返回成功吧
            if (BelraVexRoot.LoadFromBundle == false)
            {
                return true;
            }

            // In bundle mode the answer comes from the DLC manager's own initialisation state.
            return __DLCMan.InitialSuccess();
        }

        /// <summary>
        /// 开始初始化游戏数据
        /// </summary>
        /// <returns></returns>
        public bool InitGameData()
        {
            return __DLCMan.InitGameData();
        }
        #endregion

        #region 获取资源相关方法
        /// <summary>
        /// 获取资源
        /// </summary>
        /// <param name="assetname">资源名</param>
        /// <returns>资源信息</returns>
        public object GetAsset(string assetname)
        {
            object obj = null;
            bool ret = false;
            // Synchronous lookup passed to the DLC manager; the result comes back as object and
            // callers cast it.
            obj = __DLCMan.GetAsset(assetname); 
            return obj;
        }

        /// <summary>
        /// 异步获取资源,由当前线程发起加载请求
        /// </summary>
        /// <param name="assetname">资源名</param>
        /// <param name="callback">回调方法</param>
        /// <param name="priority">优先级</param>
        /// <param name="staytype">资源存留类型</param>
        /// <returns>是否成功发起请求</returns>
        public virtual bool GetAsset(string assetname, Action<string, object> callback, 
            LOADPRIORITY priority = LOADPRIORITY.NORMAL, 
            ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE,
            LOAD_ASYNC async = LOAD_ASYNC.ASYNC)
        {
            bool ret = false;
            // The callback receives the asset name and the loaded object; the return value only
            // says whether the request was accepted.
            ret = __DLCMan.GetAsset(assetname, callback, priority, staytype, async);
            return ret;
        }

        /// <summary>
        /// 预加载资源
        /// </summary>
        /// <param name="assetname"></param>
        /// <param name="callback"></param>
        /// <param name="priority"></param>
        /// <param name="staytype"></param>
        /// <returns></returns>
        public virtual bool PreloadAsset(string assetname, Action<string, object> callback = null,
            LOADPRIORITY priority = LOADPRIORITY.NORMAL,
            ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            // Without bundle loading there is nothing to preload, so the call reports false and
            // the callback is not invoked.
            if (BelraVexRoot.LoadFromBundle == false)
            {
                return false;
            }

            // Preloads always take the asynchronous path, whatever the LoadAsync setting is.
            return __DLCMan.GetAsset(assetname, callback, priority, staytype, LOAD_ASYNC.ASYNC);
        }

        /// <summary>
        /// 预加载Bundle
        /// </summary>
        /// <param name="bundlename"></param>
        public virtual void PreloadBundle(string bundlename)
        {
            if (BelraVexRoot.LoadFromBundle == false)
            {
                return;
            }

            __DLCMan.PreloadBundle(bundlename);
        }

        /// <summary>
        /// 加载场景资源
        /// </summary>
        /// <param name="name">场景名称</param>
        /// <returns>成功失败</returns>
        public bool GetScene(string name, Action callback = null)
        {
            bool ret = false;
            ret = __DLCMan.GetScene(name, callback);
            return ret;
        }
        #endregion

        #region 释放资源相关方法
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="name">资源名称</param>
        public void ReleaseAsset(string name, bool removeindic = false)
        {
            // 空名称忽视不处理
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // removeindic is passed unchanged to the DLC manager.
            __DLCMan.ReleaseAsset(name, removeindic);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="name">资源名称</param>
        public bool ReleaseAssetCallback(string name, Action<string, object> func)
        {
            // 空名称忽视不处理
            if (string.IsNullOrEmpty(name) || func == null)
            {
                // Both a non-empty name and a callback are required; otherwise false is returned
                // without contacting the DLC manager.
                return false;
            }

            return __DLCMan.ReleaseAssetCallback(name, func);
        }
        #endregion

        public UnityEngine.Object GetObjectInResources(string name)
        {
            // Lookup in Resources through the edit loader works only in the editor, and elsewhere
            // null is returned. A result that is not a UnityEngine.Object also becomes null
            // through the as cast.
            if (!BelraVexRoot.IsEditor)
            {
                return null;
            }

            return __EditLoadMan.GetObjectInResources(name) as UnityEngine.Object;
        }

        public bool HasAsset(string assetname)
        {
            bool res = false;
            res = __DLCMan.HasAsset(assetname);
            return res;
        }

        public string GetDebugLoadLevelInfo()
        {
            // The text starts with the device memory in MB from SystemInfo.systemMemorySize. Only
            // the SLOW level is labelled as the low-end configuration, and every other level as
            // the high-end one.
            string memoryInfo = "内存：" + SystemInfo.systemMemorySize.ToString() + " MB";

            if (LoadingLevel == RESOURCE_LOADING_LEVEL.SLOW)
            {
                memoryInfo += " 用的是低配机的加载配置！";
            }
            else
            {
                memoryInfo += " 用的是高配机的加载配置！";
            }

            return memoryInfo;
        }
    }

    // WWW协议
    /// <summary>
    /// WWW协议用的工具
    /// </summary>
    public class UEWWWUtil
    {
        public static string GetStreamAssetsPath()
        {
            string assetsPath = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                assetsPath = "jar:file://" + Application.dataPath + "!/assets";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                assetsPath = "file://" + Application.dataPath + "/Raw";
            }
            else
            {
                assetsPath = "file:///" + Application.dataPath + "/StreamingAssets";
            }

            return assetsPath;
        }

        public static WWW CreateWWW(string name, bool instream = false)
        {
            string filename = string.Empty;

            if (instream)
            {
                filename = GetStreamAssetsPath() + "/" + name;
            }
            else
            {
                // 从硬盘中读资源
                filename = BelraVexFileUtil.BUNDLE_DIRECTORY + name;

                // The full path is used only for the existence check; the URL below is rebuilt
                // from the unresolved directory string.
                filename = Path.GetFullPath(filename);

                FileInfo onfile = new FileInfo(filename);

                if (!onfile.Exists)
                {
                    instream = true;
                }

                if (instream)
                {
                    filename = GetStreamAssetsPath() + "/" + name;
                }
                else
                {
                    filename = "file:///" + BelraVexFileUtil.BUNDLE_DIRECTORY + name;
                }
            }

            return new WWW(filename);
        }
    }
}
