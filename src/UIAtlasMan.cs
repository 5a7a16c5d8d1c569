/*
 * A single instance, created on first use, caches UI atlases by type and loads each one from
 * Resources on its first request.
 */
using System.Collections.Generic;
using UnityEngine;

// The shared UI atlases, loaded once by name from Interface&Atlas&<name>&<name>
public class UIAtlasMan
{
    public enum AtlasType
    {
        Main,
        Item,
    }

    public const string ATLAS_PATH = "Interface&Atlas&{0}&{0}";

    private static UIAtlasMan msInstance = null;

    private Dictionary<AtlasType, UIAtlas> mAtlases = new Dictionary<AtlasType, UIAtlas>();

    public static UIAtlasMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UIAtlasMan();
            }
            return msInstance;
        }
    }

    public UIAtlas GetAltas(AtlasType type)
    {
        UIAtlas atlas;
        // A cached null is retried, so an atlas that is missing now is looked for again on the
        // next call.
        if (!mAtlases.TryGetValue(type, out atlas) || atlas == null)
        {
            // The type name fills both slots, and each '&' becomes '/': Main gives
            // Interface/Atlas/Main/Main.
            string path = string.Format(ATLAS_PATH, type.ToString()).Replace('&', '/');
            atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
            mAtlases[type] = atlas;
        }
        return atlas;
    }
}
