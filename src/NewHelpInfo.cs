/*
 * Defines the numeric codes for beginner-guide hints, a HelpInfo record for one hint, and
 * UEHelpInfoConf, which builds a dictionary of those records from an XML document and serves
 * lookups by id. ParseData walks each element under the first HelpHintList and reads its PopLimit,
 * HintContentConf, CloseTypeConf, NextHelp and Operation children. It fills most absent values
 * from the entry already stored under id 0, so that entry acts as a template and must be stored
 * before any later entry relies on it. GetHelpInfo is the read side and returns null, with an
 * error log, for unknown ids.
 */
using UnityEngine;
using BelraVex;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Groups plain int constants in nested classes rather than enums, so the codes are ordinary ints.
/// </summary>
public class HelpInfoDef
{
    // 区域类型
    public class Rect
    {
        public const int LEFT = 0;
        public const int TOP = 1;
        public const int RIGHT = 2;
        public const int BOTTOM = 3;
    }
    // 框类型
    public class FrameType
    {
        public const int ALL = 0;
        public const int LEFTUP_RIGHTDOWN = 1;
        public const int LEFTDOWN_RIGHTUP = 2;
        public const int NO = 3;
        public const int BUTTON_SURROUD_EEFECT = 4;
    }
    // 说明类型 
    public class HintType
    {
        public const int ARROW = 0;
        public const int PORTRAIT = 1;
        public const int MOVING = 2;
        public const int ATTACKING = 3;
        /// <summary>
        /// NOHINT and OPENDLG sit at 9 and 10, leaving 4 to 8 unused, so the hint codes do not form
        /// a dense range.
        /// </summary>
        public const int NOHINT = 9;
        public const int OPENDLG = 10;
    }
    // 关闭条件类型
    public class CloseType
    {
        /// <summary>
        /// Close codes start at 1, so a value of 0 matches neither type.
        /// </summary>
        public const int HINT_CLOSE_UIGESTURE = 1;
        public const int HINT_CLOSE_TIMEOUT = 2;

    }
}

/// <summary>
/// 单个引导说明数据
/// </summary>
public class HelpInfo
{
    // 提示ID
    public int HelpId
    {
        get; set;
    }
    // 发送新手提示请求的玩家职业
    public int ReqProf
    {
        get; set;
    }
    // 发送新手提示请求的玩家等级下限
    public int ReqLvlMin
    {
        get; set;
    }
    // 发送新手提示请求的玩家等级上限
    public int ReqLvlMax
    {
        get; set;
    }
    // 出发新手提示最大次数
    public int TrigTimesMax
    {
        get; set;
    }
    // 说明开始延时
    public int DelayStartCnt
    {
        get; set;
    }
    // 是否使用遮罩
    public bool UseCover
    {
        get; set;
    }
    // 遮罩类型
    public int CoverType
    {
        get; set;
    }
    // 是否要求技能界面展开
    public bool SkillUnFold
    {
        get; set;
    }
    // 说明类型
    public int HintType
    {
        get; set;
    }
    /// <summary>
    /// 模型ID，模型NameID为-1时使用该ID
    /// </summary>
    public int ModelID
    {
        get; set;
    }
    /// <summary>
    /// 模型NameID，只有为-1时使用模型ID
    /// </summary>
    public int ModelNameID
    {
        get; set;
    }
    // 音频ID
    public int AudioID
    {
        get; set;
    }
    // 框类型
    public int FrameType
    {
        get; set;
    }
    // 文本内容
    public string HintText
    {
        get; set;
    }
    // 图标特效
    public string AlignImg
    {
        get; set;
    }
    // 道具栏阴影
    public int CellID
    {
        get; set;
    }
    // 对话框阴影
    public string AlignDlg
    {
        get; set;
    }
    // 扩展的提示框
    public int[] AlignRect
    {
        get; set;
    }
    // 引导道具ID
    public int AlignItemId
    {
        get; set;
    }
    // 引导技能按钮ID
    public int SkillBtnId
    {
        get; set;
    }
    // 引导进入指定的副本ID
    public int DungeonId
    {
        get; set;
    }
    public int DungeonButton
    {
        get; set;
    }
    // 关闭类型
    public int CloseType
    {
        get; set;
    }
    // 超时关闭所需时间
    public int TimeOutCnt
    {
        get; set;
    }
    // 手势关闭手势类型
    public int GestureType
    {
        get; set;
    }
    // 点击specialUI次数
    public int ClickTime
    {
        get; set;
    }
    // 手势点击关闭按钮
    public string TrigCloseImg
    {
        get; set;
    }
    // 手势点击关闭道具框
    public int TrigCell
    {
        get; set;
    }
    // 需要使用的物品ID
    public int TrigItemId
    {
        get; set;
    }
    // 紧跟后面的下一个说明ID
    public int NextHelp
    {
        get; set;
    }
    // 对白完成后触发
    public uint TrigTalk
    {
        // Unlike the other optional fields, this one is never copied from entry 0, so it stays 0
        // when the entry has no Operation element.
        get; set;
    }
}

/// <summary>
/// 新手引导说明配置数据
/// </summary>
public class UEHelpInfoConf : UEXmlConfigBase
{
    /// <summary>
    /// Keyed by HelpId and rebuilt from scratch by each ParseData call.
    /// </summary>
    public Dictionary<int, HelpInfo> HelpInfos = new Dictionary<int, HelpInfo>();
    public UEHelpInfoConf()
    {
    }

    /// <summary>
    /// Builds HelpInfos from the first HelpHintList found below the HelpHintConf root. Entries are
    /// processed in document order, and each is added before the next is read, so the fallback
    /// reads of HelpInfos[0] see only entries above. The id 0 entry must come before any entry that
    /// omits a value, and it must itself supply every attribute and child it reads, because
    /// indexing key 0 while it is absent throws KeyNotFoundException. A missing HelpHintConf root
    /// leaves conf null, and the tag search then throws.
    /// </summary>
    protected override void ParseData(XmlDocument document)
    {
        XmlElement conf = document["HelpHintConf"];
        XmlNodeList nodeList = conf.GetElementsByTagName("HelpHintList");
        // Cleared before searching, so a reload drops entries from an earlier document. The clear
        // happens even if no HelpHintList exists, which leaves the dictionary empty.
        HelpInfos.Clear();
        if (null != nodeList && 0 < nodeList.Count)
        {
            XmlNode helpList = nodeList[0];
            if (null != helpList)
            {
                // Iterates direct children only; comments, text and other non-element nodes fail
                // the cast below and are skipped.
                foreach (XmlNode helpNode in helpList)
                {
                    XmlElement xmlElement = helpNode as XmlElement;
                    if (xmlElement == null)
                    {
                        continue;
                    }
                    HelpInfo info = new HelpInfo();
                    // HelpId comes from the entry element itself and is never defaulted.
                    info.HelpId = UEXmlTools.GetInt(xmlElement, "id", true);
                    // 设置出发App事件类型和条件                  
                    XmlElement poplimitElment = xmlElement.SelectSingleNode("PopLimit") as XmlElement;
                    if (poplimitElment != null)
                    {
                        info.ReqProf = UEXmlTools.GetInt(poplimitElment, "profReq", false);
                        // The fallback tests whether the attribute exists, not the value GetInt
                        // returned. So an explicit profReq of 0 is kept, while an absent one is
                        // replaced by entry 0's ReqProf.
                        if (poplimitElment.GetAttributeNode("profReq") == null)
                        {
                            info.ReqProf = HelpInfos[0].ReqProf;
                        }
                        info.ReqLvlMin = UEXmlTools.GetInt(poplimitElment, "lvlReqMin", false);
                        if (poplimitElment.GetAttributeNode("lvlReqMin") == null)
                        {
                            info.ReqLvlMin = HelpInfos[0].ReqLvlMin;
                        }
                        info.ReqLvlMax = UEXmlTools.GetInt(poplimitElment, "lvlReqMax", false);
                        if (poplimitElment.GetAttributeNode("lvlReqMax") == null)
                        {
                            info.ReqLvlMax = HelpInfos[0].ReqLvlMax;
                        }
                        info.TrigTimesMax = UEXmlTools.GetInt(poplimitElment, "trigTimesMax", false);
                        if (poplimitElment.GetAttributeNode("trigTimesMax") == null)
                        {
                            info.TrigTimesMax = HelpInfos[0].TrigTimesMax;
                        }
                        info.DelayStartCnt = UEXmlTools.GetInt(poplimitElment, "delayStartCnt", false);
                        if (poplimitElment.GetAttributeNode("delayStartCnt") == null)
                        {
                            info.DelayStartCnt = HelpInfos[0].DelayStartCnt;
                        }
                        // 设置弹出提示遮罩
                        info.UseCover = UEXmlTools.GetInt(poplimitElment, "useCover", false) == 1 ? true : false;
                        info.CoverType = UEXmlTools.GetInt(poplimitElment, "coverType", false);
                        if (poplimitElment.GetAttributeNode("coverType") == null)
                        {
                            info.CoverType = HelpInfos[0].CoverType;
                        }
                        info.SkillUnFold = UEXmlTools.GetInt(poplimitElment, "skillunfold", false) == 1 ? true : false;
                    }
                    else
                    {
                        // Without a PopLimit element, all eight trigger fields are copied from
                        // entry 0 as a block.
                        info.ReqProf = HelpInfos[0].ReqProf;
                        info.ReqLvlMin = HelpInfos[0].ReqLvlMin;
                        info.ReqLvlMax = HelpInfos[0].ReqLvlMax;
                        info.TrigTimesMax = HelpInfos[0].TrigTimesMax;
                        info.DelayStartCnt = HelpInfos[0].DelayStartCnt;
                        info.UseCover = HelpInfos[0].UseCover;
                        info.CoverType = HelpInfos[0].CoverType;
                        info.SkillUnFold = HelpInfos[0].SkillUnFold;
                    }

                    // 设置说明文字，文字从文本库里读取
                    XmlElement hintContentElment = xmlElement.SelectSingleNode("HintContentConf") as XmlElement;
                    if (hintContentElment != null)
                    {
                        info.HintType = UEXmlTools.GetInt(hintContentElment, "hintType", false);
                        if (hintContentElment.GetAttributeNode("hintType") == null)
                        {
                            info.HintType = HelpInfos[0].HintType;
                        }
                        // 设置模型信息  
                        info.ModelID = UEXmlTools.GetInt(hintContentElment, "modelID", false);
                        if (hintContentElment.GetAttributeNode("modelID") == null)
                        {
                            info.ModelID = HelpInfos[0].ModelID;
                        }
                        info.ModelNameID = UEXmlTools.GetInt(hintContentElment, "modelNameID", false);
                        if (hintContentElment.GetAttributeNode("modelNameID") == null)
                        {
                            info.ModelNameID = HelpInfos[0].ModelNameID;
                        }
                        info.AudioID = UEXmlTools.GetInt(hintContentElment, "audioID", false);
                        if (hintContentElment.GetAttributeNode("audioID") == null)
                        {
                            info.AudioID = HelpInfos[0].AudioID;
                        }
                        // 设置边框类型
                        info.FrameType = UEXmlTools.GetInt(hintContentElment, "frame", false);
                        if (hintContentElment.GetAttributeNode("frame") == null)
                        {
                            info.FrameType = HelpInfos[0].FrameType;
                        }
                        // 设置文本
                        string strId = string.Format("HELP_HINT_TEXT_{0}", info.HelpId);
                        info.HintText = UEXmlConfigMan.GetInstance().GetConfigText(strId);
                        // 设置图片特效      
                        if (hintContentElment.SelectSingleNode("alignImg") != null)
                        {
                            info.AlignImg = hintContentElment.SelectSingleNode("alignImg").InnerText;
                        }
                        else
                        {
                            info.AlignImg = HelpInfos[0].AlignImg;
                        }
                        // 设置道具栏的阴影         
                        info.CellID = UEXmlTools.GetInt(hintContentElment, "cellID", false);
                        if (hintContentElment.GetAttributeNode("cellID") == null)
                        {
                            info.CellID = HelpInfos[0].CellID;
                        }
                       
                        // AlignDlg and AlignRect take whatever UEXmlTools returns for a missing
                        // attribute. Unlike their neighbours, they are not replaced by entry 0's
                        // values here, only in the branch where HintContentConf is absent.
                        info.AlignDlg = UEXmlTools.GetStr(hintContentElment, "alignDlg", false);
                        // 指引扩展头像框
                        info.AlignRect = UEXmlTools.GetIntArray(hintContentElment, "alignRect", false);
                        //指引道具
                        info.AlignItemId = UEXmlTools.GetInt(hintContentElment, "alignItem", false);
                        if (hintContentElment.GetAttributeNode("alignItem") == null)
                        {
                            info.AlignItemId = HelpInfos[0].AlignItemId;
                        }
                        //指引技能按钮
                        info.SkillBtnId = UEXmlTools.GetInt(hintContentElment, "skillBtn", false);
                        if (hintContentElment.GetAttributeNode("skillBtn") == null)
                        {
                            info.SkillBtnId = HelpInfos[0].SkillBtnId;
                        }
                        //指引进入副本
                        info.DungeonId = UEXmlTools.GetInt(hintContentElment, "DungeonId", false);
                        if (hintContentElment.GetAttributeNode("DungeonId") == null)
                        {
                            info.DungeonId = HelpInfos[0].DungeonId;
                        }
                        info.DungeonButton = UEXmlTools.GetInt(hintContentElment, "DungeonButton", false);
                        if (hintContentElment.GetAttributeNode("DungeonButton") == null)
                        {
                            info.DungeonButton = HelpInfos[0].DungeonButton;
                        }
                    }
                    else
                    {
                        // Without HintContentConf the whole display block is copied from entry 0,
                        // including HintText. This entry then shows entry 0's text rather than
                        // text looked up by its own id.
                        info.HintType = HelpInfos[0].HintType;
                        info.ModelID = HelpInfos[0].ModelID;
                        info.ModelNameID = HelpInfos[0].ModelNameID;
                        info.AudioID = HelpInfos[0].AudioID;
                        info.FrameType = HelpInfos[0].FrameType;
                        info.HintText = HelpInfos[0].HintText;
                        info.AlignImg = HelpInfos[0].AlignImg;
                        info.CellID = HelpInfos[0].CellID;
                        info.AlignDlg = HelpInfos[0].AlignDlg;
                        info.AlignRect = HelpInfos[0].AlignRect;
                        info.AlignItemId = HelpInfos[0].AlignItemId;
                        info.SkillBtnId = HelpInfos[0].SkillBtnId;
                        info.DungeonId = HelpInfos[0].DungeonId;
                        info.DungeonButton = HelpInfos[0].DungeonButton;
                    }

                    // 设置新手提示关闭类型
                    XmlElement closeTypeElment = xmlElement.SelectSingleNode("CloseTypeConf") as XmlElement;
                    if (closeTypeElment != null)
                    {
                        info.CloseType = UEXmlTools.GetInt(closeTypeElment, "hintCloseType", false);
                        if (closeTypeElment.GetAttributeNode("hintCloseType") == null)
                        {
                            info.CloseType = HelpInfos[0].CloseType;
                        }
                        info.TimeOutCnt = UEXmlTools.GetInt(closeTypeElment, "timeOutCnt", false);
                        if (closeTypeElment.GetAttributeNode("timeOutCnt") == null)
                        {
                            info.TimeOutCnt = HelpInfos[0].TimeOutCnt;
                        }
                        info.GestureType = UEXmlTools.GetInt(closeTypeElment, "trigGesType", false);
                        if (closeTypeElment.GetAttributeNode("trigGesType") == null)
                        {
                            info.GestureType = HelpInfos[0].GestureType;
                        }
                        info.ClickTime = UEXmlTools.GetInt(closeTypeElment, "clickTime", false);
                        if (closeTypeElment.GetAttributeNode("clickTime") == null)
                        {
                            info.ClickTime = HelpInfos[0].ClickTime;
                        }
                        // TrigCloseImg, like AlignDlg, has no attribute-level fallback to entry 0.
                        info.TrigCloseImg = UEXmlTools.GetStr(closeTypeElment, "trigObj", false);
                        info.TrigCell = UEXmlTools.GetInt(closeTypeElment, "trigCellID", false);
                        if (closeTypeElment.GetAttributeNode("trigCellID") == null)
                        {
                            info.TrigCell = HelpInfos[0].TrigCell;
                        }
                        info.TrigItemId = UEXmlTools.GetInt(closeTypeElment, "trigItemId", false);
                        if (closeTypeElment.GetAttributeNode("trigItemId") == null)
                        {
                            info.TrigItemId = HelpInfos[0].TrigItemId;
                        }
                    }
                    else
                    {
                        // Without CloseTypeConf, all seven closing fields come from entry 0.
                        info.CloseType = HelpInfos[0].CloseType;
                        info.TimeOutCnt = HelpInfos[0].TimeOutCnt;
                        info.GestureType = HelpInfos[0].GestureType;
                        info.ClickTime = HelpInfos[0].ClickTime;
                        info.TrigCloseImg = HelpInfos[0].TrigCloseImg;
                        info.TrigCell = HelpInfos[0].TrigCell;
                        info.TrigItemId = HelpInfos[0].TrigItemId;   
                    }

                    // 设置NextHelp
                    XmlElement nextHelpElment = xmlElement.SelectSingleNode("NextHelp") as XmlElement;
                    // Entry 0's NextHelp is inherited when this child is missing. A non-zero
                    // NextHelp on entry 0 therefore chains every entry lacking the child to the
                    // same follow-up id.
                    if (nextHelpElment != null)
                    {
                        info.NextHelp = UEXmlTools.GetInt(nextHelpElment, "nextHelp", true);
                    }
                    else
                    {
                        info.NextHelp= HelpInfos[0].NextHelp;
                    }

                    // Add throws ArgumentException when two entries share an id, which stops
                    // parsing of all remaining entries. Once the id 0 entry passes this line, the
                    // fallbacks in later entries can succeed.
                    HelpInfos.Add(info.HelpId, info);

                    // 设置增加暂停对白ID
                    XmlElement operationElment = xmlElement.SelectSingleNode("Operation") as XmlElement;
                    if (operationElment != null)
                    {
                        info.TrigTalk = UEXmlTools.GetUInt(operationElment, "trigTalk", true);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Returns the entry for helpId, or null after logging an error when no entry has that id, so
    /// callers must handle null.
    /// </summary>
    public HelpInfo GetHelpInfo(int helpId)
    {
        HelpInfo info = null;
        HelpInfos.TryGetValue(helpId, out info);
        if (info == null)
        {
            UELogMan.LogError("couldn't get the help info, id = " + helpId);
        }
        return info;
    }
}
