/*
 * Holds three independent pieces: a loader that turns an InstanceList XML document into
 * InstanceInfo records keyed by instance id, a breadth-first route finder over path-move points,
 * and a loader for item buy prices and purchase limits. Each loader overrides ParseData to rebuild
 * its dictionary from the document, then answers lookups by id. Display names are not read from
 * the XML; they are fetched from the config text table with keys built from the ids. The route
 * finder keeps no link to the loaded instances, so a caller has to feed it nodes with AddNode
 * before calling FindPath.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using UEngine;
using BelraVex;

/// <summary>
/// Instance configuration keyed by InstID and filled only by ParseData.
/// </summary>
public class UEInstance : UEXmlConfigBase
{
    // data
    public Dictionary<Int32, InstanceInfo> _instanceContainer = new Dictionary<Int32, InstanceInfo>();

    // functions
    public UEInstance()
    {

    }

    /// <summary>
    /// Returns null and writes an error log when the id was not loaded, so callers must null-check;
    /// a missing id does not throw.
    /// </summary>
    public InstanceInfo GetInstanceInfo(Int32 instanceId)
    {
        InstanceInfo instanceInfo = null;
        _instanceContainer.TryGetValue(instanceId, out instanceInfo);
        if (instanceInfo == null)
        {
            UELogMan.LogError("couldn't get the instance info, id = " + instanceId, LoggerFile.LF_DEFAULT);
        }
        return instanceInfo;
    }

    protected override void ParseData(XmlDocument document)
    {
        // Cleared first so a reload replaces every entry rather than merging with the previous
        // document.
        _instanceContainer.Clear();
        XmlElement rootElement = document["InstanceList"];
        // Each direct child of the root becomes one InstanceInfo; its attributes give the flat
        // settings and its own child elements give the optional blocks handled below.
        foreach (XmlElement instanceElement in rootElement)
        {
            InstanceInfo instanceInfo = new InstanceInfo();
            instanceInfo.InstID = UEXmlTools.GetInt(instanceElement, "id");
            // The name comes from the text table, e.g. id 12 gives key INST_NAME_12, while nameEn
            // is read straight from the attribute.
            String key = string.Format("INST_NAME_{0}", instanceInfo.InstID);
            instanceInfo.Name = UEXmlConfigMan.GetInstance().GetConfigText(key);
            instanceInfo.NameEn = UEXmlTools.GetStr(instanceElement, "nameEn", false);
            instanceInfo.NoSceneOpen = UEXmlTools.GetBool(instanceElement, "noSceneOpen", false);
            instanceInfo.DataSet = UEXmlTools.GetUInt(instanceElement, "dataSetID");
            instanceInfo.needLv = UEXmlTools.GetInt(instanceElement, "needlevel", false);
            // These integer flags count as true only when greater than zero, so 1 or 2 enable and
            // 0 or a negative value disables.
            instanceInfo.canswitchLine = UEXmlTools.GetInt(instanceElement, "canswitchline", false) > 0 ? true : false;
            instanceInfo.showpitcar = UEXmlTools.GetInt(instanceElement, "showpitcar", false) > 0 ? true : false;
            instanceInfo.leagueWarLine = UEXmlTools.GetInt(instanceElement, "leagueWarLine", false);
            instanceInfo.ForbidRide = UEXmlTools.GetInt(instanceElement,"forbidride", false) > 0?true:false;
            instanceInfo.NoLoading = UEXmlTools.GetBool(instanceElement, "noLoading", false);

            // path and music are child elements, not attributes, and their inner text is taken
            // as-is.
            instanceInfo.Path = instanceElement.SelectSingleNode("path").InnerText;
            instanceInfo.BackMusic = instanceElement.SelectSingleNode("music").InnerText;
            // Child elements are matched by exact name and unrecognised names are skipped;
            // repeated blocks of the single-value kinds overwrite earlier ones, while transPoint
            // and mapPoint accumulate in document order.
            foreach (XmlElement childElement in instanceElement)
            {
                if (childElement.Name == "bloom")
                {
                   instanceInfo.bloomParam = new InstanceInfo.BloomParam();

                    instanceInfo.bloomParam.bloomIntensity = UEXmlTools.GetFloat(childElement, "intensity");
                    instanceInfo.bloomParam.bloomThreshhold = UEXmlTools.GetFloat(childElement, "threshhold");
                    instanceInfo.bloomParam.bloomThreshholdColor = new Color();
                    // Channels are stored as 0–255 integers and divided by 255 after the cast to
                    // float, e.g. r=128 gives about 0.502 and r=255 gives 1.0; casting first keeps
                    // the result from being truncated to 0.
                    instanceInfo.bloomParam.bloomThreshholdColor.r = (float)UEXmlTools.GetInt(childElement, "r") / 255;
                    instanceInfo.bloomParam.bloomThreshholdColor.g = (float)UEXmlTools.GetInt(childElement, "g") / 255;
                    instanceInfo.bloomParam.bloomThreshholdColor.b = (float)UEXmlTools.GetInt(childElement, "b") / 255;
                    instanceInfo.bloomParam.bloomBlurIterations = UEXmlTools.GetInt(childElement, "iteration_Int");
                    instanceInfo.bloomParam.bloomBlurSpread = UEXmlTools.GetFloat(childElement, "blurSpread");
                }
                else if (childElement.Name == "shadow")
                {
                    instanceInfo.shadowRotationX = UEXmlTools.GetFloat(childElement, "rotationX", false);
                    instanceInfo.shadowRotationY = UEXmlTools.GetFloat(childElement, "rotationY", false);
                    // shadowEnable is only set when the attribute exists, so an absent enable
                    // leaves whatever value InstanceInfo already holds; any non-zero value means
                    // enabled.
                    if (childElement.HasAttribute("enable"))
                    {
                        instanceInfo.shadowEnable = !(UEXmlTools.GetInt(childElement, "enable") == 0);
                    }
                }
                else if (childElement.Name == "transPoint")
                {
                    InstanceInfo.TransPoint transPoint = new InstanceInfo.TransPoint();
                    transPoint.id = UEXmlTools.GetInt(childElement, "id");
                    transPoint.pos = new Vector3();
                    transPoint.pos.x = UEXmlTools.GetFloat(childElement, "posX");
                    transPoint.pos.y = UEXmlTools.GetFloat(childElement, "posY");
                    transPoint.pos.z =UEXmlTools.GetFloat(childElement, "posZ");
                    transPoint.radius = UEXmlTools.GetFloat(childElement, "radius");
                    instanceInfo.transPointList.Add(transPoint);
                }
                else if (childElement.Name == "leagueWarPoint")
                {
                    // Written component by component into the existing leagueWarPoint rather than
                    // into a new vector.
                    instanceInfo.leagueWarPoint.x = UEXmlTools.GetFloat(childElement, "posX", false);
                    instanceInfo.leagueWarPoint.y = UEXmlTools.GetFloat(childElement, "posY", false);
                    instanceInfo.leagueWarPoint.z = UEXmlTools.GetFloat(childElement, "posZ", false);
                }
                else if (childElement.Name == "nameText")
                {
                    instanceInfo.showPlayerName = UEXmlTools.GetInt(childElement, "playerNameShow") > 0;
                }
                else if (childElement.Name == "mapPostion")
                {
                    // Only x and z are set on the three corner vectors, so y stays 0 from new
                    // Vector3().
                    instanceInfo.mapPath = UEXmlTools.GetStr(childElement, "img");
                    instanceInfo.coordinaterLD = new Vector3();
                    instanceInfo.coordinaterLD.x = UEXmlTools.GetFloat(childElement, "leftDownPosX");
                    instanceInfo.coordinaterLD.z = UEXmlTools.GetFloat(childElement, "leftDownPosZ");
                    instanceInfo.coordinaterRU = new Vector3();
                    instanceInfo.coordinaterRU.x = UEXmlTools.GetFloat(childElement, "rightUpX");
                    instanceInfo.coordinaterRU.z = UEXmlTools.GetFloat(childElement, "rightUpZ");
                    instanceInfo.coordinaterLU = new Vector3();
                    instanceInfo.coordinaterLU.x = UEXmlTools.GetFloat(childElement, "leftUpX");
                    instanceInfo.coordinaterLU.z = UEXmlTools.GetFloat(childElement, "leftUpZ");
                    instanceInfo.mapWidth = UEXmlTools.GetFloat(childElement, "width");
                    instanceInfo.mapHeight = UEXmlTools.GetFloat(childElement, "height");
                    instanceInfo.mapPos = new Vector2();
                    instanceInfo.mapPos.x = UEXmlTools.GetFloat(childElement, "mapPosX");
                    instanceInfo.mapPos.y = UEXmlTools.GetFloat(childElement, "mapPosY");
                    instanceInfo.mapScale = UEXmlTools.GetFloat(childElement, "scale");
                    // Read as a float and compared exactly with 1, so only 1 shows the instance on
                    // the world map; 0, 2 or 0.5 all count as not shown.
                    instanceInfo.IsShowInMap = UEXmlTools.GetFloat(childElement, "IsShowInWorldMap") == 1f;
                }
                else if (childElement.Name == "mapPoint")
                {
                    InstanceInfo.MapPoint mapPoint = new InstanceInfo.MapPoint();
                    mapPoint.id = UEXmlTools.GetInt(childElement, "ptid");
                    // Point names also come from the text table, keyed by both ids, e.g. instance
                    // 12 point 3 gives INST_12_POINT_3.
                    String pointKey = string.Format("INST_{0}_POINT_{1}", instanceInfo.InstID, mapPoint.id);
                    mapPoint.name = UEXmlConfigMan.GetInstance().GetConfigText(pointKey);
                    mapPoint.pos = new Vector3();
                    mapPoint.pos.x = UEXmlTools.GetFloat(childElement, "posX");
                    mapPoint.pos.y = UEXmlTools.GetFloat(childElement, "posY");
                    mapPoint.pos.z = UEXmlTools.GetFloat(childElement, "posZ");
                    mapPoint.imgPath = UEXmlTools.GetStr(childElement, "img");
                    // Any non-zero showInList counts as shown.
                    mapPoint.showInList = !(UEXmlTools.GetInt(childElement, "showInList") == 0);
                    mapPoint.homeTid = UEXmlTools.GetInt(childElement, "home_tid", false);
                    instanceInfo.mapPointList.Add(mapPoint);
                }
                else if (childElement.Name == "pathMovePoint")
                {
                    InstanceInfo.PathMovePoint movePoint = new InstanceInfo.PathMovePoint();
                    movePoint.id = UEXmlTools.GetInt(childElement, "id");
                    movePoint.pos = new Vector3();
                    movePoint.pos.x = UEXmlTools.GetFloat(childElement, "posX");
                    movePoint.pos.y = UEXmlTools.GetFloat(childElement, "posY");
                    movePoint.pos.z = UEXmlTools.GetFloat(childElement, "posZ");
                    movePoint.tpos = new Vector3();
                    movePoint.tpos.x = UEXmlTools.GetFloat(childElement, "tposX");
                    movePoint.tpos.y = UEXmlTools.GetFloat(childElement, "tposY");
                    movePoint.tpos.z = UEXmlTools.GetFloat(childElement, "tposZ");
                    movePoint.targetId = new List<int>();
                    // targetId is a comma-separated list of neighbouring point ids; pieces that do
                    // not parse as int are dropped, e.g. "4,7,x" gives [4, 7].
                    String targetIds = UEXmlTools.GetStr(childElement, "targetId");
                    String[] idArray = targetIds.Split(',');
                    for (int i = 0; i < idArray.Length; i++)
                    {
                        int targetId = 0;
                        if (int.TryParse(idArray[i], out targetId))
                        {
                            movePoint.targetId.Add(targetId);
                        }
                    }
                    // Indexer assignment, so a later pathMovePoint with the same id replaces the
                    // earlier one without any log.
                    instanceInfo.pathMovePointDic[movePoint.id] = movePoint;
                }
                else if (childElement.Name == "HangUp")
                {
                    // Each HangUp setting is applied only when its attribute is present, leaving
                    // the InstanceInfo value in place otherwise; enable follows the
                    // non-zero-means-true rule.
                    if (childElement.HasAttribute("enable"))
                    {
                        instanceInfo.hangUpTickEnable = !(UEXmlTools.GetInt(childElement, "enable") == 0);
                    }
                    if (childElement.HasAttribute("autoClickReady"))
                    {
                        instanceInfo.autoClickReadyTick = UEXmlTools.GetUInt(childElement, "autoClickReady", false);
                    }
                    if (childElement.HasAttribute("clickInTick"))
                    {
                        instanceInfo.clickInTick = UEXmlTools.GetUInt(childElement, "clickInTick", false);
                    }
                    if (childElement.HasAttribute("autoInTick"))
                    {
                        instanceInfo.autoInTick = UEXmlTools.GetUInt(childElement, "autoInTick", false);
                    }
                }

            }

            // On a repeated id the first instance stays, and the later one is logged and
            // discarded.
            if (!_instanceContainer.ContainsKey(instanceInfo.InstID))
            {
                _instanceContainer.Add(instanceInfo.InstID, instanceInfo);
            }
            else
            {
                UELogMan.LogError("Load UEInstance data error :　instanceContainer.ContainsKey, instanceInfo.InstID == " + instanceInfo.InstID, LoggerFile.LF_DEFAULT);
            }
        }
    }

}




/// <summary>
/// Breadth-first route search over PathMovePoint nodes linked by their targetId lists; neighbours
/// are resolved only through the nodes registered with AddNode.
/// </summary>
public class FindPathSimple
{
    /// <summary>
    /// Registered nodes; FindNode scans this list in order, so if two nodes share an id the first
    /// one added wins.
    /// </summary>
    List<InstanceInfo.PathMovePoint> AllNode = new List<InstanceInfo.PathMovePoint>();
    /// <summary>
    /// Set by a successful FindPath to the node sequence from a begin node to the end node, both
    /// included.
    /// </summary>
    public List<InstanceInfo.PathMovePoint> realPath = null;
    public FindPathSimple()
    {
    }

    /// <summary>
    /// Returns true and sets realPath to the node list of the first path that reaches any end node.
    /// Returns false when a list is null or empty, or when no path can be extended. Each node id
    /// is entered at most once, so a cycle in the graph cannot make the search repeat.
    /// </summary>
    public bool FindPath(List<InstanceInfo.PathMovePoint> beginList, List<InstanceInfo.PathMovePoint> endList)
    {
        if (beginList == null || beginList.Count == 0)
        {
            return false;
        }
        if (endList == null || endList.Count == 0)
        {
            return false;
        }
        // Numbers the paths of the current round; it is reset each round, and its final value
        // tells how many new paths were made.
        Int32 arrayKey = 0;
        Dictionary<int, SimplePath> pathQ = new Dictionary<int, SimplePath>();
        // Ids are marked when a path first reaches them, not when expanded, so two paths never
        // enter the same node and the loop runs at most one round per reachable node.
        HashSet<int> visited = new HashSet<int>();
        for (int i = 0; i < beginList.Count; i++)
        {
            SimplePath tmp = new SimplePath();
            tmp.NodeList.Add(beginList[i]);
            tmp.CurNode = beginList[i];
            // Begin nodes are marked up front so no path can loop back to a start.
            visited.Add(beginList[i].id);
            pathQ[arrayKey] = tmp;
            arrayKey++;
        }
        // Each pass checks the current frontier for an end node, then grows every path by one
        // step; because all paths grow in lockstep, the first hit is a path with the fewest steps,
        // and a begin node that is also an end gives a one-node path. Example: begin 1 with
        // targets 2 and 3, node 2 targeting 4, node 3 with none, end 4: round one gives [1,2] and
        // [1,3], round two gives [1,2,4], and the next check returns it.
        while (true)
        {
            Dictionary<int, SimplePath>.Enumerator it;
            it = pathQ.GetEnumerator();
            while (it.MoveNext())
            {
                SimplePath sPath = it.Current.Value;
                // The check compares ids, not references, so the end list may hold different
                // PathMovePoint objects with the same ids.
                for (int j = 0; j < endList.Count; j++)
                {
                    if (endList[j].id == sPath.CurNode.id)
                    {
                        realPath = sPath.NodeList;
                        return true;
                    }
                }
            }
            // The next frontier goes into a new dictionary, so a path with no unvisited neighbours
            // simply drops out.
            Dictionary<int, SimplePath> tmpPathQ = new Dictionary<int, SimplePath>();
            arrayKey = 0;
            it = pathQ.GetEnumerator();
            while (it.MoveNext())
            {
                SimplePath sPath = it.Current.Value;
                SimplePath newPath;
                InstanceInfo.PathMovePoint pmp = sPath.CurNode;
                for (int i = 0; i < pmp.targetId.Count; i++)
                {
                    InstanceInfo.PathMovePoint newStation = FindNode(pmp.targetId[i]);
                    // Target ids with no registered node are ignored, and HashSet.Add returns
                    // false for an id already reached, which is what blocks revisits.
                    if (newStation != null && visited.Add(newStation.id))
                    {
                        // Each branch gets its own copy of the node list, so extending one path
                        // never changes its siblings.
                        newPath = sPath.Clone();
                        newPath.NodeList.Add(newStation);
                        newPath.CurNode = newStation;
                        tmpPathQ[arrayKey] = newPath;
                        arrayKey++;
                    }
                }
            }
            pathQ = tmpPathQ;
            // No path grew this round, so no end node can be reached from the begin nodes.
            if (arrayKey == 0)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Linear scan that returns null when the id was never added.
    /// </summary>
    private InstanceInfo.PathMovePoint FindNode(int id)
    {
        for (int i = 0; i < AllNode.Count; i++)
        {
            if (AllNode[i].id == id)
            {
                return AllNode[i];
            }
        }
        return null;
    }

    public void AddNode(InstanceInfo.PathMovePoint node)
    {
        AllNode.Add(node);
    }


    public class SimplePath
    {
        public InstanceInfo.PathMovePoint CurNode;
        public List<InstanceInfo.PathMovePoint> NodeList = new List<InstanceInfo.PathMovePoint>();


        public SimplePath()
        {
        }
        /// <summary>
        /// Copies the list of node references, not the nodes themselves, along with the current
        /// node.
        /// </summary>
        public SimplePath Clone()
        {
            SimplePath myNewPath = new SimplePath();
            for (int i = 0; i < this.NodeList.Count; i++)
            {
                myNewPath.NodeList.Add(this.NodeList[i]);
            }
            myNewPath.CurNode = this.CurNode;
            return myNewPath;
        }
    }
}


/// <summary>
/// Maps item tid to a buy price and purchase cap read from the first PriceList element of an
/// ItemPriceConfig document.
/// </summary>
public class UEItemPriceConf : UEXmlConfigBase
{
    Dictionary<int, ItemBuyInfo> mDictItemPrice;
    public UEItemPriceConf()
    {

    }

    private void InitDic()
    {
        mDictItemPrice = new Dictionary<int, ItemBuyInfo>();
    }

    protected override void ParseData(XmlDocument document)
    {
        // A fresh dictionary is made on each parse, so the Clear that follows acts on a map that
        // is already empty.
        InitDic();
        XmlElement rootElement = document["ItemPriceConfig"];
        XmlNodeList itemList = rootElement.GetElementsByTagName("PriceList");
        mDictItemPrice.Clear();
        if (itemList != null)
        {
            if (itemList.Count > 0)
            {
                // Only the first PriceList is read, and each of its child elements is one item.
                XmlNode privateOrder = itemList[0];
                if (privateOrder != null)
                {
                    foreach (XmlElement item in privateOrder)
                    {
                        int tid = UEXmlTools.GetInt(item, "tid");
                        int price = UEXmlTools.GetInt(item, "needCash");
                        int maxCount = UEXmlTools.GetInt(item, "maxCount", false);

                        ItemBuyInfo itemBuyInfo = new ItemBuyInfo();
                        itemBuyInfo.maxCount = maxCount;
                        itemBuyInfo.price = price;

                        // Dictionary.Add throws ArgumentException if the same tid appears twice in
                        // the list.
                        mDictItemPrice.Add(tid, itemBuyInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 for a tid with no entry.
    /// </summary>
    public int GetPrice(int tid)
    {
        ItemBuyInfo itemBuyInfo;
        mDictItemPrice.TryGetValue(tid, out itemBuyInfo);
        if (itemBuyInfo == null)
        {
            return 0;
        }
        return itemBuyInfo.price;
    }

    /// <summary>
    /// Returns -1 for a tid with no entry.
    /// </summary>
    public int GetMaxCount(int tid)
    {
        ItemBuyInfo itemBuyInfo;
        mDictItemPrice.TryGetValue(tid, out itemBuyInfo);
        if (itemBuyInfo == null)
        {
            return -1;
        }
        return itemBuyInfo.maxCount;
    }
    class ItemBuyInfo
    {
        public int price;
        public int maxCount;
    }
}
