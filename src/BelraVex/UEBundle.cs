using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A resource bundle (bundle.info names its assets). Its assets are loaded from the game's
    /// resources, "&amp;" in an asset name standing for a folder and the extension left out; the
    /// bundle counts the assets loaded from it.
    /// </summary>
    public class UEBundle
    {
        private HashSet<string> mLoaded = new HashSet<string>();

        public UEBundle(string name)
        {
            BundleName = name;
        }

        public string BundleName { get; private set; }

        public Object LoadAsset(string assetname)
        {
            if (string.IsNullOrEmpty(assetname))
            {
                return null;
            }
            string path = assetname.Replace('&', '/');
            int dot = path.LastIndexOf('.');
            if (dot > path.LastIndexOf('/'))
            {
                path = path.Substring(0, dot);
            }
            Object asset = Resources.Load(path);
            if (asset != null)
            {
                mLoaded.Add(assetname);
            }
            return asset;
        }

        public int GetReferenceCount()
        {
            return mLoaded.Count;
        }
    }
}
