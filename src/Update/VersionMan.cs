/*
 * Compares a local and a server AssetVersion to decide whether assets must be updated and which
 * ones. Callers load both versions from files, may check NeedUpdate and IsTheRightPackage, then
 * call CalcVersionDiff to fill the download list, the delete list and DownloadSize.
 * GetNextAssetItem walks that download list one item at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Update
{
    // 版本管理器
    public class VersionMan
    {
        private AssetVersion mLocalVersion = new AssetVersion();        // 本地配置
        private AssetVersion mServerVersion = new AssetVersion();       // 服务端配置
        private AssetVersion mSeparateVersion = new AssetVersion();     // 分包配置
        private List<AssetItem> mLstDownload = new List<AssetItem>();   // 需要更新的资源
        private List<AssetItem> mLstDelete = new List<AssetItem>();     // 需要删除的资源

        #region get set
        public AssetVersion LocalVersion { get { return this.mLocalVersion; } }
        public AssetVersion ServerVersion { get { return this.mServerVersion; } }
        /// <summary>
        /// Sum of the Size of every item queued for download; CalcVersionDiff sets it, and Reset
        /// sets it to zero.
        /// </summary>
        public int DownloadSize { get; set; }
        public List<AssetItem> LstDownload { get { return this.mLstDownload; } }
        public List<AssetItem> LstDelete { get { return this.mLstDelete; } }
        #endregion get set

        public VersionMan()
        {
            Reset();
        }

        public void Reset()
        {
            this.LocalVersion.Clear();
            this.ServerVersion.Clear();
            this.DownloadSize = 0;
            this.mLstDownload.Clear();
            this.mLstDelete.Clear();
        }

        // 获取下一个需要更新的资源
        public AssetItem GetNextAssetItem(AssetItem item)
        {
            // Returns null here when nothing is queued for download.
            if (this.LstDownload == null || this.LstDownload.Count == 0)
            {
                return null;
            }

            // A null item starts the walk, so with a list [a, b, c] the calls go null→a, a→b, b→c,
            // c→null.
            if (item == null)
            {
                return this.LstDownload[0];
            }

            // IndexOf makes each step a linear search. An item not in the list, like the last
            // item, ends the walk with null.
            int index = this.LstDownload.IndexOf(item);
            if (index == -1)
            {
                return null;
            }

            if (index + 1 >= this.LstDownload.Count)
            {
                return null;
            }

            return this.LstDownload [index + 1];
        }
        
        /// <summary>
        /// 获取本地版本
        /// </summary>
        public bool LoadLocalVersionAccordingToFilePath(string localfilepath)
        {
            return this.mLocalVersion.LoadVersion(localfilepath);
        }

        /// <summary>
        /// 获取服务器版本
        /// </summary>
        public bool LoadServerVersionAccordingToFilePath(string localfilepath)
        {
            return this.mServerVersion.LoadVersion(localfilepath);
        }

        public bool IsTheRightPackage()
        {
            uint nSepCode = this.mServerVersion.SepVersion;
            // True only when the server's SepVersion is 13 or lower.
            return 13L >= nSepCode;
        }

        public bool NeedUpdate()
        {
            bool bRet = AssetVersion.IsLess(this.mLocalVersion, this.mServerVersion);
            return bRet;
        }

        // 计算版本差异
        public bool CalcVersionDiff()
        {
            // When the local version is already equal or newer, this returns false before the
            // clearing below, so the lists and size from an earlier call stay as they were.
            if (AssetVersion.IsLargeAndEqual(this.mLocalVersion, this.mServerVersion))
            {
                return false;
            }

            this.DownloadSize = 0;
            this.mLstDownload.Clear();
            this.mLstDelete.Clear();
            if (LocalVersion.Version == 0)
            {
                // For the initial version the download list receives every entry of the server's list,
                // the delete list stays empty, and the size is the server total.
                this.mLstDownload.AddRange(this.ServerVersion.LstAssetItem);   //0代表初始版本
                this.DownloadSize = this.ServerVersion.TotalSize;
            }
            else
            {
                // Queues each server item whose path is missing locally or whose MD5 differs, and
                // adds its size.
                for (int i = 0; i < this.ServerVersion.AssetNum; ++i)
                {
                    AssetItem serverItem = this.ServerVersion.LstAssetItem[i];
                    if (serverItem == null)
                    {
                        continue;
                    }

                    AssetItem localItem = this.LocalVersion.FindItem(serverItem.AssetPath);
                    if (localItem == null || localItem.MD5 != serverItem.MD5)
                    {
                        this.mLstDownload.Add(serverItem);
                        this.DownloadSize += serverItem.Size;
                    }
                }


                // Queues for deletion each local item whose path the server no longer lists. For
                // example, with local {x, y, w}, server {x, y′, z} and only y's MD5 changed, y′
                // and z are downloaded and w is deleted.
                for (int i = 0; i < this.LocalVersion.AssetNum; ++i)
                {
                    AssetItem localItem = this.LocalVersion.LstAssetItem[i];
                    if (localItem == null)
                    {
                        continue;
                    }

                    AssetItem serverItem = this.ServerVersion.FindItem(localItem.AssetPath);
                    if (serverItem == null)
                    {
                        this.mLstDelete.Add(localItem);
                    }
                }
            }

            return true;
        }
    }
}
