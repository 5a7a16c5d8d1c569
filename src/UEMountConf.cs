/*
 * Collects the id attribute of every child of the first MountConf element under a Minions root
 * into LstMountConf. A document without Minions leaves the list untouched. Ids are appended to
 * what is already there.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


using UEngine;
using BelraVex;


public class UEMountConf : UEXmlConfigBase
{
    //坐骑NPC表配置
    public List<Int32> LstMountConf = new List<int>();

    protected override void ParseData(XmlDocument document)
    {
        XmlElement rootNodes = document["Minions"];
        if (rootNodes == null)
        {
            return;
        }

        XmlNodeList rootNode = rootNodes.GetElementsByTagName("MountConf");
        if (rootNode != null && rootNode.Count > 0)
        {
            foreach (XmlElement strValue in rootNode[0])
            {
                int npcTid = UEXmlTools.GetInt(strValue, "id");
                LstMountConf.Add(npcTid);
            }
        }
    }
}
