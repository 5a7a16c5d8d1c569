/*
 * Runs the pre-game step: when assets come from bundles, it loads each of INIT_BUNDLES through
 * UEDLCMan.InitGameData, then reports the outcome through IsError and IsFinished. It also requests
 * and later releases every asset listed for the home animation bundle. A flag makes repeated
 * preload or release calls do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 进游戏前的预处理: 把数据包和配置包整个加载进来
    /// </summary>
    public class UEBundlePretreatment
    {
        // 预处理时加载的包
        public static readonly string[] INIT_BUNDLES = new string[] { "Data.bundle", "Config.bundle" };
        // 家园动作的包
        public const string JIAYUAN_ANIM_BUNDLE = "Animation&JiaYuan.bundle";

        public UEBundlePretreatment(UEDLCMan man)
        {
            mDLCMan = man;
        }

        /// <summary>
        /// 不从包加载时没有要预处理的; 否则任一初始包加载失败为错误
        /// </summary>
        public void BeginPretreatment()
        {
            mError = false;
            mFinished = false;
            // Without bundle loading there is nothing to prepare, so the step finishes at once.
            if (BelraVexRoot.LoadFromBundle)
            {
                for (int i = 0; i < INIT_BUNDLES.Length; ++i)
                {
                    if (!mDLCMan.InitGameData(INIT_BUNDLES[i]))
                    {
                        UELogMan.LogError("pretreatment load bundle error: " + INIT_BUNDLES[i], LoggerFile.LF_DEFAULT);
                        mError = true;
                        // Stops at the first failing bundle, leaving IsFinished false and IsError
                        // true, so Config.bundle is not tried if Data.bundle fails.
                        return;
                    }
                }
            }
            mFinished = true;
        }

        public bool IsError()
        {
            return mError;
        }

        public bool IsFinished()
        {
            return mFinished;
        }

        /// <summary>
        /// 进家园时预载家园动作, 离开时释放
        /// </summary>
        public void PreLoadJiaYuanAnim()
        {
            if (mJiaYuanAnimLoaded)
            {
                return;
            }
            // Set before the loop; if the bundle isn't in the map, the asset list is empty and
            // nothing is requested, yet the flag stays set until ReleaseJiaYuanAnim.
            mJiaYuanAnimLoaded = true;
            List<string> assets = mDLCMan.BundleMap.GetAssetNames(JIAYUAN_ANIM_BUNDLE);
            for (int i = 0; i < assets.Count; ++i)
            {
                // Each asset is requested asynchronously at low priority with a null callback;
                // nothing here waits for the load.
                mDLCMan.GetAsset(assets[i], null, LOADPRIORITY.LOW, ASSET_STAY_TYPE.SCENE_LIEF, LOAD_ASYNC.ASYNC);
            }
        }

        public void ReleaseJiaYuanAnim()
        {
            if (!mJiaYuanAnimLoaded)
            {
                return;
            }
            mJiaYuanAnimLoaded = false;
            List<string> assets = mDLCMan.BundleMap.GetAssetNames(JIAYUAN_ANIM_BUNDLE);
            for (int i = 0; i < assets.Count; ++i)
            {
                mDLCMan.ReleaseAsset(assets[i], true);
            }
        }

        public void Release()
        {
            // Only the flags are reset.
            mError = false;
            mFinished = false;
            mJiaYuanAnimLoaded = false;
        }

        private UEDLCMan mDLCMan;
        private bool mError;
        private bool mFinished;
        private bool mJiaYuanAnimLoaded;
    }
}
