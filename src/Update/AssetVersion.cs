/*
 * Loads, orders and saves an asset version list. Parse turns the text into a version pair plus
 * AssetItem entries. SaveVersion writes the same layout back, so a saved file loads again. Every
 * load calls Clear first, so a failed load leaves both versions at 0 and no items, not the
 * previous file's data. IsLess orders two loaded lists, and FindItem looks up an asset by its
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelraVex;

namespace Update
{
    /// <summary>
    /// A version file: a first line "version sepversion", then one asset a line,
    /// "path&lt;tab&gt;md5&lt;tab&gt;size". SepVersion counts the packages, Version the updates of one.
    /// </summary>
    public class AssetVersion
    {
        /// <summary>
        /// Only Parse fills this list. LstAssetItem hands out this same list, and changes made
        /// through it leave TotalSize as Parse set it.
        /// </summary>
        private List<AssetItem> mLstAssetItem = new List<AssetItem>();

        public uint Version { get; private set; }
        public uint SepVersion { get; private set; }
        public int TotalSize { get; private set; }

        public List<AssetItem> LstAssetItem
        {
            get { return mLstAssetItem; }
        }

        public int AssetNum
        {
            get { return mLstAssetItem.Count; }
        }

        // a is older than b
        public static bool IsLess(AssetVersion a, AssetVersion b)
        {
            // SepVersion decides first, so (Version 5, SepVersion 1) is less than (Version 2,
            // SepVersion 2).
            if (a.SepVersion != b.SepVersion)
            {
                return a.SepVersion < b.SepVersion;
            }
            return a.Version < b.Version;
        }

        public static bool IsLargeAndEqual(AssetVersion a, AssetVersion b)
        {
            return !IsLess(a, b);
        }

        public void Clear()
        {
            Version = 0;
            SepVersion = 0;
            TotalSize = 0;
            mLstAssetItem.Clear();
        }

        public AssetItem FindItem(string assetPath)
        {
            for (int i = 0; i < mLstAssetItem.Count; i++)
            {
                // The first exact, case-sensitive path match wins. Null slots are skipped, and no
                // match gives null.
                if (mLstAssetItem[i] != null && mLstAssetItem[i].AssetPath == assetPath)
                {
                    return mLstAssetItem[i];
                }
            }
            return null;
        }

        public bool LoadVersion(string path)
        {
            Clear();
            try
            {
                return Parse(File.ReadAllText(path, Encoding.UTF8));
            }
            catch (Exception e)
            {
                UELogMan.LogError("LoadVersion " + path + ": " + e.Message, LoggerFile.LF_DEFAULT);
                return false;
            }
        }

        // the file may not be there yet: then the version stays 0
        public bool LoadVersionForCheck(string path)
        {
            Clear();
            // A missing file returns false here and never reaches LoadVersion's error log.
            if (!File.Exists(path))
            {
                return false;
            }
            return LoadVersion(path);
        }

        public bool LoadVersionFromBytes(byte[] bytes)
        {
            Clear();
            if (bytes == null)
            {
                return false;
            }
            return Parse(Encoding.UTF8.GetString(bytes));
        }

        public void SaveVersion(string path)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Version).Append(' ').Append(SepVersion).Append('\n');
            for (int i = 0; i < mLstAssetItem.Count; i++)
            {
                AssetItem item = mLstAssetItem[i];
                // Parse splits on these tabs and newlines, so a path holding either would not load
                // back as one entry.
                sb.Append(item.AssetPath).Append('\t').Append(item.MD5).Append('\t').Append(item.Size).Append('\n');
            }
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        private bool Parse(string text)
        {
            string[] lines = text.Split('\n');
            // Split(' ') keeps empty parts, so the two numbers need exactly one space between
            // them. Empty text also fails here and returns false.
            string[] head = lines[0].Trim().Split(' ');
            uint version, sepVersion;
            if (head.Length < 2 || !uint.TryParse(head[0], out version) || !uint.TryParse(head[1], out sepVersion))
            {
                return false;
            }
            Version = version;
            SepVersion = sepVersion;
            // Lines without three tab fields or an integer size are skipped, such as the empty
            // line after the last newline. The result stays true.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] parts = lines[i].TrimEnd('\r').Split('\t');
                int size;
                if (parts.Length < 3 || !int.TryParse(parts[2], out size))
                {
                    continue;
                }
                AssetItem item = new AssetItem();
                item.AssetPath = parts[0];
                item.MD5 = parts[1];
                item.Size = size;
                mLstAssetItem.Add(item);
                TotalSize += size;
            }
            return true;
        }
    }
}
