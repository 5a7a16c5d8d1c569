using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 包映射表的加载状态
    /// </summary>
    public enum BUNDLE_FILE_LOAD_STATE
    {
        BEGIN = 0,
        LOADING = 1,
        FINISHED = 2,
        FAILED = 3,
        END = 4,
    }

    /// <summary>
    /// 版本文件的检查状态
    /// </summary>
    public enum DLCFILE_STATE
    {
        BEGIN = 0,
        LOADING = 1,
        FINISHED = 2,
    }

    /// <summary>
    /// 用WWW下载一个文件, 完成后回调一次
    /// </summary>
    public class UEDownLoading
    {
        public UEDownLoading(UELoadParam param)
        {
            mParam = param;
        }

        public WWW WWWLoad
        {
            get { return mWWW; }
        }

        public string Name
        {
            get { return mParam != null ? mParam.Name : string.Empty; }
        }

        public bool BeginLoad()
        {
            // Without a name, nothing is created and WWWLoad stays null.
            if (mParam == null || string.IsNullOrEmpty(mParam.Name))
            {
                return false;
            }
            mWWW = UEWWWUtil.CreateWWW(mParam.Name, mParam.FromStreamingAssets);
            // Clearing mCalled lets a restarted download report again.
            mCalled = false;
            return mWWW != null;
        }

        /// <summary>
        /// 下载完成(成功或失败)时回调
        /// </summary>
        public void Update()
        {
            if (mWWW == null || mCalled || !mWWW.isDone)
            {
                return;
            }
            // Set before invoking the callback, so a callback that calls Update again does not
            // fire a second time.
            mCalled = true;
            if (mParam.CallAction != null)
            {
                mParam.CallAction(mParam.Name, this);
            }
        }

        public bool IsValid()
        {
            // A finished download with an empty error string counts as success; a download still
            // in progress is never valid.
            return mWWW != null && mWWW.isDone && string.IsNullOrEmpty(mWWW.error);
        }

        public bool CanDestroy()
        {
            // A loader that never got a WWW can be dropped at once.
            return mCalled || mWWW == null;
        }

        public void Release()
        {
            mWWW = null;
            // After Release, CanDestroy is true and Update does nothing.
            mCalled = true;
        }

        private UELoadParam mParam;
        private WWW mWWW;
        private bool mCalled;
    }
}
