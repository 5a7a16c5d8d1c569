/*
 * Keeps one md5 string per scene data file name and prints them as text sorted by name.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 调试用: 记录加载的场景数据文件的md5
    /// </summary>
    public class DebugScnDataMd5
    {
        public bool IsInit
        {
            get { return mMd5.Count > 0; }
        }

        public void AddData(string name, byte[] data)
        {
            // Adding the same name again replaces its earlier md5.
            mMd5[name] = UESysUtil.GetMD5Str(new System.IO.MemoryStream(data));
        }

        /// <summary>
        /// 每个文件一行: 名字 md5
        /// </summary>
        public string GetScnDataMd5()
        {
            // Returns an empty string when nothing has been added. The SortedDictionary yields the
            // lines in name order.
            string ret = string.Empty;
            foreach (KeyValuePair<string, string> kv in mMd5)
            {
                ret += kv.Key + " md5: " + kv.Value + "\n";
            }
            return ret;
        }

        private SortedDictionary<string, string> mMd5 = new SortedDictionary<string, string>();
    }
}
