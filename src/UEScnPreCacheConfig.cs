/*
 * Builds per-instance lists of assets to pre-cache from a ScnPreCacheList document and serves them
 * by instance id. Each child of the root is one instance, and each child of that is one asset. An
 * asset's text is its path, and its attributes give the cache type, stay type and load priority,
 * which are cast directly to their enums.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using UEngine;
using BelraVex;

public class PreCacheInfo
{
    public int InstID;//副本ID
    public string Name;
    public List<UEPreCacheItem> LstCache = new List<UEPreCacheItem>();
}

public class UEScnPreCacheConfig : UEXmlConfigBase
{
    // data
    protected Dictionary<Int32, PreCacheInfo> mCacheMap = new Dictionary<Int32, PreCacheInfo>();

    // functions
    public UEScnPreCacheConfig()
    {

    }

    /// <summary>
    /// Logs and returns null for an id with no entry.
    /// </summary>
    public PreCacheInfo GetPreCacheInfo(Int32 instanceId)
    {
        PreCacheInfo instanceInfo = null;
        mCacheMap.TryGetValue(instanceId, out instanceInfo);
        if (instanceInfo == null)
        {
            UELogMan.LogError("couldn't get the PreCacheInfo info, id = " + instanceId, LoggerFile.LF_DEFAULT);
        }
        return instanceInfo;
    }

    protected override void ParseData(XmlDocument document)
    {
        mCacheMap.Clear();
        XmlElement rootElement = document["ScnPreCacheList"];
        foreach (XmlElement instanceElement in rootElement)
        {
            PreCacheInfo instanceInfo = new PreCacheInfo();
            instanceInfo.InstID = UEXmlTools.GetInt(instanceElement, "id");
            instanceInfo.Name = UEXmlTools.GetStr(instanceElement, "name");
            foreach (XmlElement childElement in instanceElement)
            {
                string path = childElement.InnerText;
                int pType = UEXmlTools.GetInt(childElement, "PreCacheType");
                int sType = UEXmlTools.GetInt(childElement, "StayType");
                int priority = UEXmlTools.GetInt(childElement, "Priority");
                // Casting an int to an enum does no range check, so a number outside the defined
                // members is kept as that raw value.
                UEPreCacheItem newCache = new UEPreCacheItem(path, (PRECACHETYPE)pType,(ASSET_STAY_TYPE) sType, (LOADPRIORITY)priority);
                instanceInfo.LstCache.Add(newCache);
            }

            // The first definition of an id wins, and later duplicates are logged and dropped.
            if (!mCacheMap.ContainsKey(instanceInfo.InstID))
            {
                mCacheMap.Add(instanceInfo.InstID, instanceInfo);
            }
            else
            {
                UELogMan.LogError("Load scn PreCacheInfo data error :　PreCacheInfo.ContainsKey, instanceInfo.InstID == " + instanceInfo.InstID, LoggerFile.LF_DEFAULT);
            }

        }
    }
}
