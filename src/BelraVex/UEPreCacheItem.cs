/*
 * Tracks the preload of one asset path for a scene and reports completion to its owning
 * UEScnPreCacheMan. BeginCache sends paths ending in ".mod" through a UEModelData and all other
 * paths through ResMgrImp.PreloadAsset. Both completion callbacks set State to LOADED and Cached
 * to true. For BLOCKING items they also call ScnParent.DecCount. Reset and OnLeaveScene undo the
 * previous load so the item can be cached again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEPreCacheItem
    {
        /// <summary>
        /// Created once in the constructor and reused for every LoadModel call; its finish callback
        /// is wired to OnModelFinished.
        /// </summary>
        private UEModelData mModelData;

        public UEPreCacheItem(string pathname, PRECACHETYPE ctype, ASSET_STAY_TYPE stype, LOADPRIORITY priority)
        {
            PreCacheType = ctype;
            PathName = pathname;
            StayType = stype;
            Priority = priority;
            State = PRE_CACHE_STATE.INIT_DATA;
            // model relative
            mModelData = new UEModelData();
            mModelData.LoadPriority = priority;
            mModelData.StayType = stype;
            mModelData.OnFinishedCallBack = OnModelFinished;
        }
        public UEScnPreCacheMan ScnParent
        {
            set;
            get;
        }
        public PRECACHETYPE PreCacheType
        {
            get;
            set;
        }
        public string PathName
        {
            get;
            set;
        }
        public ASSET_STAY_TYPE StayType
        {
            get;
            set;
        }
        public LOADPRIORITY Priority
        {
            get;
            set;
        }

        public List<int> NpcTid
        {
            get;
            set;
        }
        
        public PRE_CACHE_STATE State
        {
            get;
            set;
        }
        public bool Cached
        {
            get;
            set;
        }
        public bool IsMonsterInLst(int tid)
        {
            if (NpcTid == null)
                return false;
            return NpcTid.Contains(tid);
        }
        public bool IsLoaded()
        {
            return State == PRE_CACHE_STATE.LOADED;
        }
        public void Reset()
        {
            Cached = false;
            OnLeaveScene();
        }
        /// <summary>
        /// The return value means "nothing to wait for". It is true for an empty path, which is
        /// marked FAILED, and for UNBLOCK items, which are marked LOADED without waiting. Otherwise
        /// it returns the inverse of the load call's result, so a call that reports true yields
        /// false, and UEScnPreCacheMan.PreCache counts that item as pending.
        /// </summary>
        public bool BeginCache()
        {
            if (string.IsNullOrEmpty(PathName))
            {
                State = PRE_CACHE_STATE.FAILED;
                Cached = true;
                return true;
            }
            // clear;
            Reset();
            bool ret = true;
            if (PathName.EndsWith(".mod"))
            {
                ret = mModelData.LoadModel(PathName);
            }
            else
            {
                ret = BelraVexRoot.ResMgrImp.PreloadAsset(PathName, OnCacheLoaded,
                    Priority, StayType);
            }

            // Applied after the load has started. A later callback sets LOADED again, but because
            // the item is not BLOCKING it never calls DecCount.
            if (PreCacheType == PRECACHETYPE.UNBLOCK)
            {
                State = PRE_CACHE_STATE.LOADED;
                Cached = true;
                return true;
            }

            State = PRE_CACHE_STATE.LOADING;
            return !ret;
        }

        private void OnModelFinished()
        {
            State = PRE_CACHE_STATE.LOADED;
            Cached = true;
            if (PreCacheType == PRECACHETYPE.BLOCKING && ScnParent != null)
                ScnParent.DecCount();
        }

        /// <summary>
        /// Marks the item loaded, then at once releases the manager's reference to the asset by
        /// name, passing false.
        /// </summary>
        private void OnCacheLoaded(string name, System.Object obj)
        {
            State = PRE_CACHE_STATE.LOADED;
            Cached = true;
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
            if (PreCacheType == PRECACHETYPE.BLOCKING && ScnParent != null)
                ScnParent.DecCount();
        }
        /// <summary>
        /// For non-model paths, the callback is unregistered only once State compares at or above
        /// LOADED, which relies on the declared order of PRE_CACHE_STATE values. PathName must not
        /// be null here, since EndsWith is called on it. Model data is released whenever it exists.
        /// </summary>
        public void OnLeaveScene()
        {
            if (!PathName.EndsWith(".mod") && State >= PRE_CACHE_STATE.LOADED)
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(PathName, OnCacheLoaded);
            if (mModelData != null)
                mModelData.Release();
        }
    }
}
