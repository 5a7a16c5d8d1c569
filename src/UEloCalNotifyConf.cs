/*
 * Parses a NotifyMsgList document into three lists of local notification texts: fixed calendar
 * times, times that repeat every day, and first-login entries built from a day start plus an
 * offset. Each list is cleared and refilled from the child elements of the first matching section.
 * When the root is missing, all three lists keep their previous contents.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


using UEngine;
using BelraVex;
public class UELocalNotifyConf : UEXmlConfigBase
{
    //固定时间的Notify配置
    public class FixDateNotify
    {
        public string Content;
        public DateTime Date;
    }
    public List<FixDateNotify> LstFixDateNotify = new List<FixDateNotify>();

    public class DayRepeatNotify
    {
        public string Content;
        public int Hour;
        public int Minute;
        public int Second;
    }
    public List<DayRepeatNotify> LstDayRepeatNotify = new List<DayRepeatNotify>();

    public class FirstLoginNotify
    {
        public string Content;
        public int DayBeginHour;
        public int DayBeginMinute;
        public int OffsetSeconds;
    }

    public List<FirstLoginNotify> LstFirstLoginNotify = new List<FirstLoginNotify>();


    protected override void ParseData(XmlDocument document)
    {
        XmlElement rootNodes = document["NotifyMsgList"];
        if( rootNodes==null)
        {
            return;
        }
        LstFixDateNotify.Clear();
        XmlNodeList rootNode = rootNodes.GetElementsByTagName("FixDateNotify");
        if (rootNode != null && rootNode.Count > 0)
        {
            foreach (XmlElement strValue in rootNode[0])
            {
                string content = UEXmlTools.GetStr(strValue, "content");
                string date = UEXmlTools.GetStr(strValue, "date");
                DateTime dt;
                // Entries whose date fails DateTime.TryParse, which uses the current culture, are
                // dropped without a log.
                if( DateTime.TryParse(date,out dt)==true)
                {
                    FixDateNotify node = new FixDateNotify();
                    node.Content = content;
                    node.Date = dt;                   

                    LstFixDateNotify.Add(node);
                }
            }
        }

        LstDayRepeatNotify.Clear();
        rootNode = rootNodes.GetElementsByTagName("DayRepeatNotify");
        if (rootNode != null && rootNode.Count > 0)
        {
            foreach (XmlElement strValue in rootNode[0])
            {
                DayRepeatNotify node = new DayRepeatNotify();
                node.Content = UEXmlTools.GetStr(strValue, "content");
                string time = UEXmlTools.GetStr(strValue, "time");
                // Accepts H:M or H:M:S, e.g. 21:30 gives 21, 30, 0, while a value with one or four
                // parts is skipped; a part that is not a number makes int.Parse throw.
                string[] dt = time.Split(':');
                if( dt.Length == 2)
                {
                    node.Hour = int.Parse(dt[0]);
                    node.Minute = int.Parse(dt[1]);
                    node.Second = 0;
                }else if( dt.Length==3)
                {
                    node.Hour = int.Parse(dt[0]);
                    node.Minute = int.Parse(dt[1]);
                    node.Second = int.Parse(dt[2]);
                }
                else
                {
                    continue;
                }
                LstDayRepeatNotify.Add(node);
            }
        }

        LstFirstLoginNotify.Clear();
        rootNode = rootNodes.GetElementsByTagName("FirstLoginNotify");
        if (rootNode != null && rootNode.Count > 0)
        {
            foreach (XmlElement strValue in rootNode[0])
            {
                FirstLoginNotify node = new FirstLoginNotify();
                node.Content = UEXmlTools.GetStr(strValue, "content");
                // All three numbers go through int.Parse, so a non-numeric value throws and ends
                // the parse instead of skipping this entry.
                node.DayBeginHour = int.Parse(UEXmlTools.GetStr(strValue, "dayBeginHour"));
                node.DayBeginMinute = int.Parse(UEXmlTools.GetStr(strValue, "dayBeginMinute"));
                node.OffsetSeconds = int.Parse(UEXmlTools.GetStr(strValue, "offsetSeconds"));
                LstFirstLoginNotify.Add(node);
            }
        }
    }
}
