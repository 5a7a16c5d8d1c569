/*
 * Maps game events to beginner-guide hint ids. The UEHelpEvent enum gives the event type codes.
 * ParseData fills one lookup table per type from lists in an XML document. GetEventHelpID picks
 * the table by type and looks up the event parameter, returning -1 when nothing matches. Buff
 * events use a list of (buff, level, hint) triples because they need two keys, while the other
 * types use dictionaries keyed by a single int; ParseData must run first, since the tables are
 * created only there.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 需要弹出新手提示的各种事件的类型定义，也就是条件配置表中event的值
/// </summary>
public enum UEHelpEvent
{
    /// <summary>
    /// 角色达到指定等级
    /// </summary>
    REACH_LEVEL = 0,
    /// <summary>
    /// 接受指定任务
    /// </summary>
    TASK_ACCEPT = 1,
    /// <summary>
    /// 完成指定任务
    /// </summary>
    TASK_FINISH = 2,
    /// <summary>
    /// 获得指定物品
    /// </summary>
    GAIN_ITEM = 3,
    /// <summary>
    /// 使用指定物品
    /// </summary>
    USE_ITEM = 4,
    /// <summary>
    /// 装备指定物品
    /// </summary>
    EQUIP_ITEM = 5,
    /// <summary>
    /// 完成指定剧情
    /// </summary>
    FINISH_TALK = 6,
    /// <summary>
    /// 无参数事件
    /// </summary>
    NO_PARAM = 7,
    /// <summary>
    /// Buff 达到指定等级
    /// </summary>
    REACH_BUFF = 8,
    /// <summary>
    /// 开始指定对话
    /// </summary>
    START_TALK = 9
}

/// <summary>
/// The tables are null until ParseData runs, so calling GetEventHelpID earlier with any of the ten
/// known event types throws NullReferenceException.
/// </summary>
public class UEHelpEventConf : UEXmlConfigBase
{
    /// <summary>
    /// 角色达到指定等级所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictReachLevel;
    /// <summary>
    /// 接受指定任务所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictTaskAccept;
	/// <summary>
	/// 完成指定任务所对应的提示ID
	/// </summary>
	private Dictionary<int, int> mDictTaskFinish;
    /// <summary>
    /// 获得指定物品所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictGainSpecItem;
    /// <summary>
    /// 使用指定物品所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictUseSpecItem;
    /// <summary>
    /// 装备指定物品所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictEquipSpecItem;
    /// <summary>
    /// 完成该剧情对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictFinishSpecTalk;
    /// <summary>
    /// 无参数事件对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictNoParam;
    /// <summary>
    /// BUFF等级对应提示ID
    /// </summary>
    private List<BuffPair> mListBuffLevel;
    /// <summary>
    /// 开始指定对话所对应的提示ID
    /// </summary>
    private Dictionary<int, int> mDictStartSpecTalk;

    public UEHelpEventConf()
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitDic()
    {
        // initialize all the dictionries
        mDictReachLevel = new Dictionary<int, int>();
        mDictTaskAccept = new Dictionary<int, int>();
        mDictTaskFinish = new Dictionary<int, int>();
        mDictGainSpecItem = new Dictionary<int, int>();
        mDictUseSpecItem = new Dictionary<int, int>();
        mDictEquipSpecItem = new Dictionary<int, int>();
        mDictFinishSpecTalk = new Dictionary<int, int>();
        mDictNoParam = new Dictionary<int, int>();
        // The buff table is a list rather than a dictionary, so repeated (buff, level) pairs are
        // kept and the lookup scan decides between them.
        mListBuffLevel = new List<BuffPair>();
        mDictStartSpecTalk = new Dictionary<int, int>();
    }

    /// <summary>
    /// 读取配置文件
    /// </summary>
    /// <param name="document"></param>
    protected override void ParseData(XmlDocument document)
    {
        // Replaces every table with a new empty one on each parse, so a reload discards all
        // earlier mappings; the Clear calls below then act on already-empty collections.
        InitDic();

        // A missing HelpEventConf root leaves element null, and the first tag search throws
        // NullReferenceException.
        XmlElement element = document["HelpEventConf"];
        XmlNodeList nodeList;

        // 无参数事件
        nodeList = element.GetElementsByTagName("NoParamList");
        mDictNoParam.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode noParamList = nodeList[0];
            if (null != noParamList)
            {
                // The foreach casts each child to XmlElement, so each list may contain only
                // elements; an XML comment inside it raises InvalidCastException.
                foreach (XmlElement xmlElement in noParamList)
                {
                    int eventId = UEXmlTools.GetInt(xmlElement, "eventID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    // Add throws ArgumentException on a repeated eventID, which aborts the parse
                    // and leaves every later list's table empty.
                    mDictNoParam.Add(eventId, helpHintId);
                }
            }
        }
        
        // 角色达到指定等级的事件
        nodeList = element.GetElementsByTagName("ReachLevelList");
        mDictReachLevel.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode reachLevelList = nodeList[0];
            if (null != reachLevelList)
            {
                foreach (XmlElement xmlElement in reachLevelList)
                {
                    // The lookup matches only the exact level; a parameter of 11 finds nothing
                    // under key 10.
                    int level = UEXmlTools.GetInt(xmlElement, "level", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictReachLevel.Add(level, helpHintId);
                }
            }
        }

        // 接受指定任务的事件
        nodeList = element.GetElementsByTagName("TaskAcceptList");
        mDictTaskAccept.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode taskAcceptList = nodeList[0];
            if (null != taskAcceptList)
            {
                foreach (XmlElement xmlElement in taskAcceptList)
                {
                    // Accept and finish tables read the same taskID attribute but stay separate,
                    // so one task can map to different hints for accepting and for finishing.
                    int taskId = UEXmlTools.GetInt(xmlElement, "taskID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictTaskAccept.Add(taskId, helpHintId);
                }
            }
        }

        // 完成指定任务的事件
        nodeList = element.GetElementsByTagName("TaskFinishList");
        mDictTaskFinish.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode taskFinishList = nodeList[0];
            if (null != taskFinishList)
            {
                foreach (XmlElement xmlElement in taskFinishList)
                {
                    int taskId = UEXmlTools.GetInt(xmlElement, "taskID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictTaskFinish.Add(taskId, helpHintId);
                }
            }
        }

        // 获得指定物品的事件
        nodeList = element.GetElementsByTagName("GainSpecItemList");
        mDictGainSpecItem.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode gainSpecItem = nodeList[0];
            if (null != gainSpecItem)
            {
                foreach (XmlElement xmlElement in gainSpecItem)
                {
                    // Gain, use and equip lists share the itemID attribute, but each fills its own
                    // table.
                    int itemId = UEXmlTools.GetInt(xmlElement, "itemID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictGainSpecItem.Add(itemId, helpHintId);
                }
            }
        }

        // 使用指定物品的事件
        nodeList = element.GetElementsByTagName("UseSpecItemList");
        mDictUseSpecItem.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode useSpecItem = nodeList[0];
            if (null != useSpecItem)
            {
                foreach (XmlElement xmlElement in useSpecItem)
                {
                    int itemId = UEXmlTools.GetInt(xmlElement, "itemID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictUseSpecItem.Add(itemId, helpHintId);
                    }
                }
            }

        // 装备指定物品的事件
        nodeList = element.GetElementsByTagName("EquipSpecItemList");
        mDictEquipSpecItem.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode equipSpecItem = nodeList[0];
            if (null != equipSpecItem)
            {
                foreach (XmlElement xmlElement in equipSpecItem)
                {
                    int itemId = UEXmlTools.GetInt(xmlElement, "itemID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictEquipSpecItem.Add(itemId, helpHintId);
                }
            }
        }

        // 完成指定剧情的事件
        nodeList = element.GetElementsByTagName("FinishSpecTalkList");
        mDictFinishSpecTalk.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode taskFinishList = nodeList[0];
            if (null != taskFinishList)
            {
                foreach (XmlElement xmlElement in taskFinishList)
                {
                    int talkId = UEXmlTools.GetInt(xmlElement, "talkID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictFinishSpecTalk.Add(talkId, helpHintId);
                }
            }
        }

        // 将获得buff的等级对应到提示ID
        nodeList = element.GetElementsByTagName("BuffToSpecLevel");
        // Read from the BuffToSpecLevel element, whose children each carry buffID, level and
        // helpHintID. Duplicate triples are not rejected here.
        mListBuffLevel.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode buffToSpecLevel = nodeList[0];
            if (null != buffToSpecLevel)
            {
                foreach (XmlElement xmlElement in buffToSpecLevel)
                {
                    int buffId = UEXmlTools.GetInt(xmlElement, "buffID", true);
                    int level = UEXmlTools.GetInt(xmlElement, "level", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    BuffPair temp = new BuffPair(buffId, level, helpHintId);
                    // Triples keep their document order, which decides which match wins in
                    // GetEventHelpID.
                    mListBuffLevel.Add(temp);
                }
            }
        }

        // 开始指定剧情的事件
        nodeList = element.GetElementsByTagName("StartSpecTalk");
        // The start-talk list is found by the tag StartSpecTalk, without the List suffix used by
        // the other list tags, and like the finish list it keys on talkID.
        mDictStartSpecTalk.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode taskFinishList = nodeList[0];
            if (null != taskFinishList)
            {
                foreach (XmlElement xmlElement in taskFinishList)
                {
                    int talkId = UEXmlTools.GetInt(xmlElement, "talkID", true);
                    int helpHintId = UEXmlTools.GetInt(xmlElement, "helpHintID", true);
                    mDictStartSpecTalk.Add(talkId, helpHintId);
                }
            }
        }

    }

    /// <summary>
    /// 根据给定的事件类型及其参数值，查找相应的提示ID
    /// </summary>
    /// <param name="evttype"></param>
    /// <param name="evtparam"></param>
    /// <returns></returns>
    public int GetEventHelpID(int evttype, int evtparam, int extraParam)
    {
        // Starts at -1, which is returned unchanged when the type is none of the ten UEHelpEvent
        // values or when its table has no entry for evtparam.
        int helpHintID = -1;
        // extraParam is read only by the REACH_BUFF case; every other case keys on evtparam alone.
        switch ((UEHelpEvent)evttype)
        {
            case UEHelpEvent.REACH_LEVEL:
                {
                    int hintID;
                    if (mDictReachLevel.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.TASK_ACCEPT:
                {
                    int hintID;
                    if (mDictTaskAccept.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
           case UEHelpEvent.TASK_FINISH:
                {
                    int hintID;
                    if (mDictTaskFinish.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.GAIN_ITEM:
                {
                    int hintID;
                    if (mDictGainSpecItem.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.USE_ITEM:
                {
                    int hintID;
                    if (mDictUseSpecItem.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.EQUIP_ITEM:
                {
                    int hintID;
                    if (mDictEquipSpecItem.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.FINISH_TALK:
                {
                    int hintID;
                    if (mDictFinishSpecTalk.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            // For NO_PARAM, evtparam carries the eventID from NoParamList, so these events still
            // need a parameter to select their hint.
            case UEHelpEvent.NO_PARAM:
                {
                    int hintID;
                    if (mDictNoParam.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            case UEHelpEvent.REACH_BUFF:
                {
                    // Scans the whole list without stopping, so when several triples match, the
                    // last one in document order wins; e.g. triples (5,2,300) and (5,2,310) with
                    // evtparam 5 and extraParam 2 return 310. Buff id and level must both match
                    // exactly.
                    for (int i = 0; i < mListBuffLevel.Count; i++)
                    {
                        if (mListBuffLevel[i].buffID == evtparam && mListBuffLevel[i].level == extraParam)
                        {
                            helpHintID = mListBuffLevel[i].helphintID;
                        }
                    }
                    break;
                }
            case UEHelpEvent.START_TALK:
                {
                    int hintID;
                    if (mDictStartSpecTalk.TryGetValue(evtparam, out hintID))
                    {
                        helpHintID = hintID;
                    }
                    break;
                }
            default:
                break;
        }
        return helpHintID;
    }

}
