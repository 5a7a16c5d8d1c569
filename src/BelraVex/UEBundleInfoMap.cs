/*
 * Parses the bundle mapping table into three lookups: bundle name to UEBundle, bundle name to its
 * asset names, and asset name to the bundle that holds it. The table comes either from the copy
 * already stored under the bundle directory or from bytes passed in, which can also be written
 * there. Lookups return null, or an empty list, for unknown or empty names. GetNotUnloadBundle
 * scans every bundle's reference count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 包映射表(bundle.info): UTF-8文本, 每行一个包, 包名后跟它的资源名, 用Tab分隔
    /// </summary>
    public class UEBundleInfoMap
    {
        public const string BUNDLE_INFO_NAME = "bundle.info";

        public int GetCount()
        {
            return mBundles.Count;
        }

        public UEBundle GetBundle(string bundlename)
        {
            UEBundle bundle = null;
            if (!string.IsNullOrEmpty(bundlename))
            {
                mBundles.TryGetValue(bundlename, out bundle);
            }
            return bundle;
        }

        public UEBundle GetBundleByAssetName(string assetname)
        {
            UEBundle bundle = null;
            if (!string.IsNullOrEmpty(assetname))
            {
                mAssetToBundle.TryGetValue(assetname, out bundle);
            }
            return bundle;
        }

        public List<string> GetAssetNames(string bundlename)
        {
            List<string> lst = null;
            if (string.IsNullOrEmpty(bundlename) || !mBundleAssets.TryGetValue(bundlename, out lst))
            {
                return new List<string>();
            }
            // The stored list itself is returned, so changes the caller makes to it change the
            // map.
            return lst;
        }

        /// <summary>
        /// 还有资源引用着的包
        /// </summary>
        public List<UEBundle> GetNotUnloadBundle()
        {
            List<UEBundle> lst = new List<UEBundle>();
            foreach (KeyValuePair<string, UEBundle> kv in mBundles)
            {
                if (kv.Value.GetReferenceCount() > 0)
                {
                    lst.Add(kv.Value);
                }
            }
            return lst;
        }

        /// <summary>
        /// 读包目录下已下载的映射表
        /// </summary>
        public bool LoadDLCFileFromPersist()
        {
            string path = BelraVexFileUtil.BUNDLE_DIRECTORY + BUNDLE_INFO_NAME;
            // A missing file gives false and leaves the current map untouched.
            if (!File.Exists(path))
            {
                return false;
            }
            // Passed with save false, since the data came from that same file.
            return LoadFromBytes(File.ReadAllBytes(path), false);
        }

        /// <summary>
        /// 解析映射表, save时同时写到包目录
        /// </summary>
        public bool LoadFromBytes(byte[] data, bool save)
        {
            // Empty data is rejected before Release, so the previous map survives it.
            if (data == null || data.Length == 0)
            {
                return false;
            }
            // Cleared before parsing, so a successful load replaces any earlier table instead of
            // merging with it.
            Release();
            string text = Encoding.UTF8.GetString(data);
            // Splitting on both \r and \n with empty entries removed handles CRLF and LF line
            // endings and skips blank lines.
            string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; ++i)
            {
                string[] parts = lines[i].Split('\t');
                // A repeated bundle name skips the whole later line, so the first line for a
                // bundle wins.
                if (parts.Length == 0 || string.IsNullOrEmpty(parts[0]) || mBundles.ContainsKey(parts[0]))
                {
                    continue;
                }
                UEBundle bundle = new UEBundle(parts[0]);
                List<string> assets = new List<string>();
                mBundles.Add(parts[0], bundle);
                mBundleAssets.Add(parts[0], assets);
                for (int j = 1; j < parts.Length; ++j)
                {
                    // Example: the lines "a.bundle\tx\ty" then "b.bundle\ty\tz" map y to a.bundle
                    // only, so b.bundle lists just z; empty fields from doubled tabs are skipped
                    // too.
                    if (!string.IsNullOrEmpty(parts[j]) && !mAssetToBundle.ContainsKey(parts[j]))
                    {
                        mAssetToBundle.Add(parts[j], bundle);
                        assets.Add(parts[j]);
                    }
                }
            }
            // A table with no bundles fails and is not saved, though the old map has already been
            // cleared.
            if (mBundles.Count == 0)
            {
                return false;
            }
            if (save)
            {
                Directory.CreateDirectory(BelraVexFileUtil.BUNDLE_DIRECTORY);
                // The original bytes are written unchanged, so the saved file reloads to the same
                // map.
                File.WriteAllBytes(BelraVexFileUtil.BUNDLE_DIRECTORY + BUNDLE_INFO_NAME, data);
            }
            return true;
        }

        public void Release()
        {
            mBundles.Clear();
            mBundleAssets.Clear();
            mAssetToBundle.Clear();
        }

        private Dictionary<string, UEBundle> mBundles = new Dictionary<string, UEBundle>();
        private Dictionary<string, List<string>> mBundleAssets = new Dictionary<string, List<string>>();
        private Dictionary<string, UEBundle> mAssetToBundle = new Dictionary<string, UEBundle>();
    }
}
