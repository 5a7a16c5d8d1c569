/*
 * Loads a Links document into a map from each child's id attribute to the raw XmlElement, leaving
 * callers to read the element's other data. A repeated id is logged, and the later element
 * replaces the earlier one. Lookups of unknown ids return null.
 */
using System.Xml;
using System.Collections.Generic;

using UEngine;
using BelraVex;
public class UELinkOperateConfig : UEXmlConfigBase
{

    Dictionary<int, XmlElement> linkMap = new Dictionary<int, XmlElement>();

    protected override void ParseData(XmlDocument document)
    {
        // 添加到链表
        XmlElement rootElement = document["Links"];
        int id = -1;
        foreach (XmlElement linkElement in rootElement)
        {
            id = UEXmlTools.GetInt(linkElement, "id");
            if (linkMap.ContainsKey(id))
            {
                UELogMan.LogError("LinkOperate.xml id不能重复 " + id, LoggerFile.LF_DEFAULT);
            }
            linkMap[id] = linkElement;
           
        }
    }

    public XmlElement GetLinkInfoById(int linkId)
    {
        XmlElement el;
        linkMap.TryGetValue(linkId, out el);
        return el;
    }
}
