/*
 * Tracks which scene is requested and whether it counts as loaded. GetScene only records the name.
 * The next Update marks it as loaded and invokes the callback once. UEScene polls
 * OnSceneLevelLoaded to know when to fire its own enter event. Leaving or releasing clears the
 * name, the flag and any pending callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景资源管理: 场景只登记名字(引擎场景不随工程发布), 下一帧回调加载完成
    /// </summary>
    public class UESceneAssetMan
    {
        public UESceneAssetMan(UEDLCMan man)
        {
            mDLCMan = man;
        }

        public string CurSceneName
        {
            get { return mSceneName; }
        }

        public bool GetScene(string name, Action callback)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            mSceneName = name;
            // A new request resets the flag, so a scene that was already loaded is reported as not
            // loaded until the next Update.
            mLoaded = false;
            mCallBack = callback;
            return true;
        }

        public bool HasAssetInLoadedDic(string name)
        {
            // True only for the current scene name, and only after Update has marked it as loaded.
            return mLoaded && name == mSceneName;
        }

        internal bool OnSceneLevelLoaded()
        {
            return mLoaded;
        }

        public void OnLeaveScene(bool skip)
        {
            mSceneName = string.Empty;
            mLoaded = false;
            mCallBack = null;
        }

        public void Update()
        {
            // Nothing happens when no scene is requested or the current one is already marked as
            // loaded.
            if (mLoaded || string.IsNullOrEmpty(mSceneName))
            {
                return;
            }
            mLoaded = true;
            if (mCallBack != null)
            {
                Action callback = mCallBack;
                // The callback field is cleared before the call, so a callback that calls GetScene
                // again keeps its new callback.
                mCallBack = null;
                callback();
            }
        }

        public void Release()
        {
            OnLeaveScene(false);
        }

        protected UEDLCMan mDLCMan;
        protected string mSceneName = string.Empty;
        protected bool mLoaded = false;
        protected Action mCallBack;
    }
}
