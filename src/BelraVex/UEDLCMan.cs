/*
 * Acts as the front for bundle-based asset loading. It owns the bundle info map and several asset
 * managers, and routes each request either to the compressed managers or to the plain AssetMan and
 * SceneMan, depending on CompressedLoad. Start-up runs as a small state machine. InitDLCMan tries
 * the persisted bundle info and otherwise downloads it, and OnLoadDLCFile sets FINISHED or FAILED.
 * The next Update's UpdateState then either reports the error or calls InitGameData to start
 * pretreatment. InitialSuccess reports readiness once the state is END and pretreatment has
 * finished. Update must run every frame to drive the download, the state machine and the active
 * managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Confuse;

namespace BelraVex 
{
    //dynamic loading content
    public class UEDLCMan
    {
        /// <summary>
        /// Asynchronous and compressed loading are on by default. Each manager receives this
        /// instance, and the BEGIN state lets InitDLCMan proceed.
        /// </summary>
        public UEDLCMan()
        {
            
            LoadAsync = true;
            CompressedLoad = true;
            BundleMap = new UEBundleInfoMap();
            AssetMan = new UECommonAssetMan(this);
            SceneMan = new UESceneAssetMan(this);
            CompressedAssetMan = new UECompressedAssetMan(this);
            CompressedSceneAssetMan = new UECompressedSceneAssetMan(this);
            Pretreatment = new UEBundlePretreatment(this);
            EffectLoadingMan = new UEEffectLoadingMan(this);
            mState = BUNDLE_FILE_LOAD_STATE.BEGIN;
        }
        
        /// <summary>
        /// Set from LoadDLCFileFromPersist in InitDLCMan; the download path leaves it unchanged,
        /// and Release sets it to false.
        /// </summary>
        public bool HasInitialized;

        // bundle's loaded or asset in bundle's loaded
        internal bool CompressedLoad { get; set; }
        public bool LoadAsync { get; set; }
        public uint Version { get; set; }
        public UECommonAssetMan AssetMan { get; private set; }
        public UESceneAssetMan SceneMan { get; private set; }
        public UEBundleInfoMap BundleMap { get; private set; }
        public UECompressedAssetMan CompressedAssetMan { get; private set; }
        public UECompressedSceneAssetMan CompressedSceneAssetMan { get; private set; }
        public UEEffectLoadingMan EffectLoadingMan { get; private set; }
        public UEBundlePretreatment Pretreatment { get; private set; }

        /// <summary>
        /// Bundle数量之底线
        /// 
        /// 初始化DLCMANAGER(Data.Bundle)的时候 至少需要下载一个bundle
        /// </summary>
        public int InitBundleCount { get; set; }
        #region public methods
        /// <summary>
        /// HARD gives the compressed and effect managers a 5 second delay before unloading bundles.
        /// COMMONLY and every other level use 0. No other manager is affected.
        /// </summary>
        internal void SetLoadingLevel(RESOURCE_LOADING_LEVEL level)
        {
            if (level == RESOURCE_LOADING_LEVEL.HARD)
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 5f;
                EffectLoadingMan.UnLoadBundleDelayTime = 5f;
            }
            else if (level == RESOURCE_LOADING_LEVEL.COMMONLY)
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 0f;
                EffectLoadingMan.UnLoadBundleDelayTime = 0f;
            }
            else
            {
                CompressedAssetMan.UnLoadBundleDelayTime = 0f;
                EffectLoadingMan.UnLoadBundleDelayTime = 0f;
			}
        }

        /// <summary>
        /// whether the number of loaded bundles is still below maxCount
        /// </summary>
        public bool CanLoadBundleByCount(int maxCount)
        {
            // Counts only the compressed manager's bundles, whatever CompressedLoad says.
            return CompressedAssetMan.GetLoadedBundleCount() < maxCount;
        }

        /// <summary>
        /// Counts only the active general manager's dictionary; scene and effect assets are not
        /// included.
        /// </summary>
        public int GetLoadedAssetCount()
        {
            int count = 0;
            if (CompressedLoad)
            {
                count = CompressedAssetMan.DicAsset.Count;
            }
            else
            {
                count = AssetMan.DicAsset.Count;
            }
            return count;
        }
        public int GetLoadingAssetCount()
        {
            int count = 0;
            if (CompressedLoad)
            {
                count = CompressedAssetMan.DicLoadingAsset.Count;
            }
            else
            {
                count = AssetMan.DicLoadingAsset.Count;
            }
            return count;
        }

        /// <summary>
        /// Returns the active manager's list as that manager gives it back.
        /// </summary>
        public List<UEAsset> GetRefAssetLst()
        {
            if (CompressedLoad)
            {
                return CompressedAssetMan.GetRefAssetLst();
            }
            else
            {
                return AssetMan.GetRefAssetLst();
            }
        }

        /// <summary>
        /// The order is pretreatment first, then each manager, then the bundle map. Every manager
        /// property is null afterwards, so the instance is not meant for further use. The state
        /// becomes END.
        /// </summary>
        public void Release()
        {
            HasInitialized = false;
            Pretreatment.Release();

            AssetMan.Release();
            AssetMan = null;
            SceneMan.Release();
            SceneMan = null;
            
            CompressedAssetMan.Release();
			CompressedAssetMan = null;
            CompressedSceneAssetMan.Release();
			CompressedSceneAssetMan = null;
            EffectLoadingMan.Release();
            EffectLoadingMan = null;
            BundleMap.Release();
            BundleMap = null;
            
            mState = BUNDLE_FILE_LOAD_STATE.END;
        }

        /// <summary>
        /// Forwarded to all five managers regardless of CompressedLoad.
        /// </summary>
        public void OnLeaveScene(bool skip = false)
        {
            AssetMan.OnLeaveScene( skip );
            SceneMan.OnLeaveScene( skip );

            CompressedAssetMan.OnLeaveScene( skip );
            CompressedSceneAssetMan.OnLeaveScene( skip );
            EffectLoadingMan.OnLeaveScene(skip);
        }

        internal bool OnSceneLevelLoaded()
        {
            return CompressedSceneAssetMan.OnSceneLevelLoaded();
        }

        /// <summary>
        /// Needs the END state, which ReleaseStateInfo or Release sets. A pretreatment error is
        /// reported to the main frame on every call that sees it, and the method returns false.
        /// Example: END with pretreatment still running gives false.
        /// </summary>
        internal bool InitialSuccess()
        {
            if (mState != BUNDLE_FILE_LOAD_STATE.END)
            {
				return false;
			}
            if (Pretreatment.IsError())
            {
                UEMainFrame.Get().OnDLCPretreatmentError();
                return false;
            }
            return Pretreatment.IsFinished();
        }

        /// <summary>
        /// Always returns true. The floor of one bundle is set before pretreatment begins.
        /// </summary>
        public bool InitGameData()
        {
            bool result = true;
            InitBundleCount = 1;

            Pretreatment.BeginPretreatment();
            
            return result;
        }
        
        /// <summary>
        /// Looks only in the bundle map, so true means some bundle holds the asset, not that it is
        /// loaded.
        /// </summary>
        public bool HasAsset(string assetname)
        {
            return GetBundleByAssetName(assetname) != null;
        }

        /// <summary>
        /// Checks the compressed, compressed scene and effect managers in that order; AssetMan and
        /// SceneMan are not consulted.
        /// </summary>
        public bool HasAssetInLoadedDic(string assetname)
        {
            if (CompressedAssetMan.HasAssetInLoadedDic(assetname))
            {
                return true;
            }
            if (CompressedSceneAssetMan.HasAssetInLoadedDic(assetname))
            {
                return true;
            }
            if (EffectLoadingMan.HasAssetInLoadedDic(assetname))
            {
                return true;
            }
            return false;
        }

        public UEBundle GetBundleByBundleName(string bundlename)
        {
            return BundleMap.GetBundle(bundlename);
        }

        public UEBundle GetBundleByAssetName(string assetname)
        {
            return BundleMap.GetBundleByAssetName(assetname);
        }

        /// <summary>
        /// Synchronous variant that asks the active manager for the asset at once through
        /// GetAssetInTime.
        /// </summary>
        internal object GetAsset(string assetname)
        {
            object asset = null;
            if (CompressedLoad)
            {
                asset = CompressedAssetMan.GetAssetInTime(assetname);
            }
            else
            {
                asset = AssetMan.GetAssetInTime(assetname);
            }
            return asset;
        }

        /// <summary>
        /// GetAssetMan returns null only for an empty name, and that case yields false without
        /// calling the callback.
        /// </summary>
        internal bool GetAsset(string assetname, Action<string, object> callback, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC async = LOAD_ASYNC.ASYNC)
        {
            UEAssetMan assetman = GetAssetMan(assetname);
            if (assetman != null)
            {
                return assetman.GetAsset(assetname, callback, staytype, priority, async);
            }
            return false;
        }
        
        /// <summary>
        /// Only compressed mode loads an initial bundle; otherwise it returns false without doing
        /// anything.
        /// </summary>
        internal bool InitGameData(string bundlename)
        {
            if (CompressedLoad)
            {
                return CompressedAssetMan.LoadInitBundle(bundlename);
            }
            return false;
        }

        internal void PreloadBundle(string bundlename)
        {
            if (CompressedLoad)
            {
                CompressedAssetMan.PreloadBundleAssets(bundlename);
            }
            else
            {
                AssetMan.PreloadBundle(bundlename);
            }
        }

        internal bool GetScene(string name, Action callback = null)
        {
            if (CompressedLoad)
            {
                return CompressedSceneAssetMan.GetScene(name, callback);
            }
            else
            {
                return SceneMan.GetScene(name, callback);
            }
        }
        

        internal void ReleaseAsset(string assetname, bool removeindic = false)
        {
            UEAssetMan assetman = GetAssetMan(assetname);
            if (assetman != null)
            {
                assetman.ReleaseAssetReference(assetname, removeindic);
            }
        }

        /// <summary>
        /// Rejects an empty name or a null callback before looking up a manager.
        /// </summary>
        internal bool ReleaseAssetCallback(string name, Action<string, object> func)
        {
            if (string.IsNullOrEmpty(name) || func == null)
            {
                return false;
            }
            UEAssetMan assetman = GetAssetMan(name);
            if (assetman != null)
            {
                return assetman.ReleaseAssetCallback(name, func);
            }
            return false;
        }

        /// <summary>
        /// 这个接口是直接调用bundle的接口加载资源，不做任何缓存处理
        /// 使用场景，加载一个动态贴图结束后直接释放资源（通过调用Resources.UnloadUnusedAssets）
        /// 上层接口切勿随便调用，调总会有意想不到的坑等着的
        /// </summary>
        public UnityEngine.Object LoadAssetByAssetName(string assetname)
        {
            // Loads straight from the bundle, bypassing every manager's cache and reference
            // counting. It returns null when no bundle lists the asset.
            UEBundle bundle = this.GetBundleByAssetName(assetname);
            if (bundle == null)
            {
                return null;
            }
            return bundle.LoadAsset(assetname);
        }
        /// <summary>
        /// UpdateState runs after the download is pumped, so a callback that sets FINISHED or
        /// FAILED during this frame is handled in the same frame. Only the manager set chosen by
        /// CompressedLoad is updated.
        /// </summary>
        public void Update()
        {
            if (mFileDownLoading != null)
            {
                if(mFileDownLoading.CanDestroy())
                {
                    mFileDownLoading.Release();
                    mFileDownLoading = null;
                }
                else
                {
                    mFileDownLoading.Update();
                }
            }
            UpdateState();

            if (CompressedLoad)
            {
                CompressedAssetMan.Update();
                CompressedSceneAssetMan.Update();
                EffectLoadingMan.Update();
            }
            else
            {
                AssetMan.Update();
                SceneMan.Update();
            }
        }
        #endregion
        /// <summary>
        /// Returns null for an empty name. Otherwise it returns the active general asset manager;
        /// scene and effect managers are never returned.
        /// </summary>
        protected UEAssetMan GetAssetMan(string assetname)
        {
            if (string.IsNullOrEmpty(assetname))
            {
                return null;
            }
            if (CompressedLoad)
            {
                return CompressedAssetMan;
            }
            else
            {
                return AssetMan;
            }
        }

        /// <summary>
        /// Both branches first call ReleaseStateInfo, which moves the state to END. Each branch
        /// therefore fires once, not on every later frame.
        /// </summary>
        private void UpdateState()
        {
            if (mState == BUNDLE_FILE_LOAD_STATE.FAILED)
            {
                ReleaseStateInfo();
                UEMainFrame.Get().OnInitDLCError();
            }
            else if (mState == BUNDLE_FILE_LOAD_STATE.FINISHED)
            {
                ReleaseStateInfo();
                InitGameData();
            }
        }

        private void ReleaseStateInfo()
        {
            mState = BUNDLE_FILE_LOAD_STATE.END;
            if (mFileDownLoading != null)
            {
                mFileDownLoading.Release();
                mFileDownLoading = null;
            }
        }

        /// <summary>
        /// Acts only in BEGIN or LOADING; in any other state it is a no-op. It always returns true,
        /// and the real outcome shows in the state and in InitialSuccess. The persisted bundle info
        /// is preferred. Otherwise the info file is downloaded, and this param is not marked
        /// FromStreamingAssets.
        /// </summary>
        public bool InitDLCMan()
        {
            if (mState != BUNDLE_FILE_LOAD_STATE.BEGIN && mState != BUNDLE_FILE_LOAD_STATE.LOADING)
            {
                return true;
            }

            HasInitialized = BundleMap.LoadDLCFileFromPersist();
            if (!HasInitialized)
            {
                mState = BUNDLE_FILE_LOAD_STATE.LOADING;
            
                UELoadParam param = new UELoadParam();
                param.Name = UEBundleInfoMap.BUNDLE_INFO_NAME;
                param.CallAction = OnLoadDLCFile;
                
                if (mFileDownLoading == null)
                {
                    mFileDownLoading = new UEDownLoading(param);
                }

                if(!mFileDownLoading.BeginLoad())
                {
                    // A load that cannot start is reported by UpdateState on the next Update.
                    mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                    return true;
                }
                mFileDownLoading.Update();
            }
            else
            {
                mState = BUNDLE_FILE_LOAD_STATE.FINISHED;
            }

            return true;
        }

        
        // load bundle file from www end
        private void OnLoadDLCFile(string name, UEDownLoading loading)
        {
            // Each failure below only sets FAILED; the error is raised later by UpdateState on the
            // main loop.
            if (loading == null || loading.WWWLoad == null)
            {
                UELogMan.LogError("OnLoadDLCFile loading is error " + name);
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

            if (loading.WWWLoad.error != null)
            {
                UELogMan.LogError("load bundle " + name + " error: " + loading.WWWLoad.error);
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }

            byte[] data = loading.WWWLoad.bytes;
            if (data == null)
            {
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }
            // A parse failure of the downloaded bytes counts as failed start-up, the same as a
            // failed download.
            if (!BundleMap.LoadFromBytes(data, true)) 
            {
                //一般来讲，大客户端最终是能取到bundle.info的
                mState = BUNDLE_FILE_LOAD_STATE.FAILED;
                return;
            }
            
            mState = BUNDLE_FILE_LOAD_STATE.FINISHED;
        }

        /// <summary>
        /// The same name and hash code are released in both the compressed and the effect managers.
        /// </summary>
        internal void ReleaseBundleReference(string assetname, int hashcode)
        {
            CompressedAssetMan.ReleaseBundleReference(assetname, hashcode);
            EffectLoadingMan.ReleaseBundleReference(assetname, hashcode);
        }

        internal void AddLoadedBundle(UEBundle bundle)
        {
            CompressedAssetMan.AddLoadedBundle(bundle);
        }

        #region debug functions

        /// <summary>
        /// Groups the compressed manager's staying assets under five fixed bundle names; assets in
        /// any other bundle are left out. Output order is Data, Config, male, female, interface,
        /// each a header followed by space-separated names. Example: two Data assets a and b and
        /// nothing else give "Data: a b", then the other headers on their own lines with no names.
        /// </summary>
        public string GetDebugStayAssetInfo()
        {
            String info = String.Empty;

            List<string> data = new List<string>();
            List<string> config = new List<string>();
            List<string> inter = new List<string>();
            List<string> male = new List<string>();
            List<string> female = new List<string>();

            List<UEAsset> lst = CompressedAssetMan.GetStayAssetLst();
            for (int i = 0; i < lst.Count; ++i)
            {
                UEBundle bundle = GetBundleByAssetName(lst[i].AssetName);
                if (bundle != null)
                {
                    if (bundle.BundleName.Equals("Data.bundle"))
                    {
                        data.Add(lst[i].AssetName);
                    }
                    else if (bundle.BundleName.Equals("Config.bundle"))
                    {
                        config.Add(lst[i].AssetName);
                    }
                    else if (bundle.BundleName.Equals("Interface.bundle"))
                    {
                        inter.Add(lst[i].AssetName);
                    }
                    else if (bundle.BundleName.Equals("Model&Player&base&male.bundle"))
                    {
                        male.Add(lst[i].AssetName);
                    }
                    else if (bundle.BundleName.Equals("Model&Player&base&female.bundle"))
                    {
                        female.Add(lst[i].AssetName);
                    }
                }  
            }

            info += "Data:";
            for (int i = 0; i < data.Count; ++i)
            {
                info += " " + data[i];
            }

            info += "\nConfig:";
            for (int i = 0; i < config.Count; ++i)
            {
                info += " " + config[i];
            }

            info += "\nmale:";
            for (int i = 0; i < male.Count; ++i)
            {
                info += " " + male[i];
            }

            info += "\nfemale:";
            for (int i = 0; i < female.Count; ++i)
            {
                info += " " + female[i];
            }

            info += "\ninterface:";
            for (int i = 0; i < inter.Count; ++i)
            {
                info += " " + inter[i];
            }
            return info;
        }

        /// <summary>
        /// Writes to AssetInfo.txt under the persistent data path. Close is called even when
        /// opening fails. In non-compressed mode the file is opened and closed without content
        /// being written here.
        /// </summary>
        public void SaveLoadedAssets()
        {
            string filepath = BelraVexRoot.PersistentDataPath + @"/AssetInfo.txt";

            UETextFile file = new UETextFile();
            if (!file.OpenWrite(filepath, OPEN_MODE.OPEN_WRITE_CREATE))
            {
                file.Close();
                return;
            }
            if (CompressedLoad)
            {
                CompressedAssetMan.SaveLoadedAssets(file);
                EffectLoadingMan.SaveLoadedAssets(file);
            }
            file.Close();
        }

        /// <summary>
        /// Sorts by descending Time. A null on either side compares as equal, and equal times
        /// return 1.
        /// </summary>
        static int SortDebugData(ResDebugData left, ResDebugData right)
        {
            if(left == null || right == null){
                return 0;
            }
            if(left.Time > right.Time){
                return -1;
            }else{
                return 1;
            }
        }
        #endregion

        /// <summary>
        /// Download of the bundle info file started by InitDLCMan; it is null otherwise.
        /// </summary>
        private UEDownLoading mFileDownLoading;
        /// <summary>
        /// Start-up state, moved by InitDLCMan, OnLoadDLCFile, ReleaseStateInfo and Release.
        /// </summary>
        private BUNDLE_FILE_LOAD_STATE mState;
    }
}
