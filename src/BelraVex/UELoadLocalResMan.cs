/*
 * Serves assets read from a Resources folder under the persistent data path. LoadAndRegisterAsset
 * must run first. It lists every file there, skips .meta files and stores each file's contents
 * keyed by its path name: .bytes files as byte arrays, all others as text. GetAsset reads only
 * that cache and calls back synchronously, never touching disk. HasAsset, by contrast, checks
 * Unity Resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Confuse;
using UnityEngine;

namespace BelraVex 
{
    public class UELoadLocalResMan
    {
        private const string META_END = ".meta";
        public UELoadLocalResMan()
        {
        }

        /// <summary>
        /// A cache miss returns false without calling func. An empty name calls func with null.
        /// </summary>
        public bool GetAsset(string name,Action<string, object> func)
        {
            if (string.IsNullOrEmpty(name))
            {
                if(func != null){
                    func(name, null);
                }
                return false;
            }
            
            object ret = null;

            if (mDicFileObject.TryGetValue(name, out ret))
            {
                if (func != null)
                {
                    func(name, ret);
                }
                return true;
            }

            return false;
        }

        public void LoadAndRegisterAsset()
        {
            // Without this directory, or with no files in it, the method logs and leaves the cache
            // unchanged.
            string path = BelraVexRoot.PersistentDataPath + "/Resources";
            if (!Directory.Exists(path))
            {
                UELogMan.LogError("ueloadlocalresman. LoadAndRegisterAsset error dir is exist! " + path);
                return;
            }

            List<string> ret = BelraVexFileUtil.GetAllFileInPath(path);
            if (ret == null || ret.Count == 0)
            {
                UELogMan.LogError("ueloadlocalresman. LoadAndRegisterAsset error dir is exist! " + path);
                return;
            }
            for (int i = 0; i < ret.Count; ++i)
            {
                if(ret[i].EndsWith(META_END)){
                    continue;
                }
                LoadFile(ret[i]);
            }
        }

        /// <summary>
        /// The first file registered under a name wins; later files with the same name are ignored
        /// and return false. Read errors are not caught, so they stop LoadAndRegisterAsset part
        /// way.
        /// </summary>
        private bool LoadFile(string filepath)
        {
            string name = BelraVexFileUtil.GetPathNameByPath(filepath);

            bool isbytes = filepath.EndsWith(".bytes")? true: false;
            object data = null;
            if (isbytes)
            {
                data = File.ReadAllBytes(filepath);
            }
            else
            {
                data = File.ReadAllText(filepath);
            }

            if (!mDicFileObject.ContainsKey(name))
            {
                mDicFileObject.Add(name, data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queries Unity Resources, not the files cached by LoadAndRegisterAsset.
        /// </summary>
        internal bool HasAsset(string assetname)
        {
            string fullname = BelraVexFileUtil.GetResourcesLoadPathByName(assetname);
            UnityEngine.Object ret = Resources.Load(fullname, typeof(UnityEngine.Object));
            return ret != null;
        }

        internal void Release()
        {
            mDicFileObject.Clear();
            mDicFilePath.Clear();
        }

        private Dictionary<string, string> mDicFilePath = new Dictionary<string, string>();
        private Dictionary<string, object> mDicFileObject = new Dictionary<string, object>();

    }
}
