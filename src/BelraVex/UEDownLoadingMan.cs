/*
 * Queues downloads and runs at most MaxLoadingNum of them at once. AddDownLoading only queues.
 * Each Update first advances the running downloads and drops those that have reported, then starts
 * waiting ones in the order they were added until the limit is reached. A download that cannot
 * start is logged and dropped, so its callback never runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 下载队列: 同时下载的个数不超过MaxLoadingNum
    /// </summary>
    public class UEDownLoadingMan
    {
        public UEDownLoadingMan()
        {
            // The limit can be changed at any time and takes effect on the next Update.
            MaxLoadingNum = UEResourceMan.FASTEST_BUNDLE_COUNT;
        }

        public int MaxLoadingNum { get; set; }

        public void AddDownLoading(UELoadParam param)
        {
            mWaiting.Add(new UEDownLoading(param));
        }

        public int GetDownLoadingCount()
        {
            return mLoading.Count;
        }

        public int GetWaitingCount()
        {
            return mWaiting.Count;
        }

        public void Update()
        {
            // Walking backwards lets RemoveAt run inside the loop without skipping the next entry.
            for (int i = mLoading.Count - 1; i >= 0; --i)
            {
                mLoading[i].Update();
                if (mLoading[i].CanDestroy())
                {
                    mLoading[i].Release();
                    mLoading.RemoveAt(i);
                }
            }
            // Example: with a limit of 3, 3 running of which 1 finished this frame, and 5 waiting,
            // the sweep leaves 2 running, so one waiting entry starts and 4 stay queued.
            while (mWaiting.Count > 0 && mLoading.Count < MaxLoadingNum)
            {
                UEDownLoading loading = mWaiting[0];
                mWaiting.RemoveAt(0);
                if (loading.BeginLoad())
                {
                    mLoading.Add(loading);
                }
                else
                {
                    UELogMan.LogError("begin download error: " + loading.Name, LoggerFile.LF_DEFAULT);
                }
            }
        }

        public void Release()
        {
            for (int i = 0; i < mLoading.Count; ++i)
            {
                mLoading[i].Release();
            }
            mLoading.Clear();
            // Waiting entries were never started, so they are dropped without any callback.
            mWaiting.Clear();
        }

        private List<UEDownLoading> mLoading = new List<UEDownLoading>();
        private List<UEDownLoading> mWaiting = new List<UEDownLoading>();
    }
}
