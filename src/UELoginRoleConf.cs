/*
 * Reads login-screen placement from a LoginRoleConf document: one pose for the role selection view
 * and a list of poses for character creation, one per profession and gender. Rotations are stored
 * as Euler angles and turned into facing vectors by rotating Vector3.forward, so callers get
 * directions rather than angles. GetSelectRoleInfo and GetCreateRoleInfo return the parsed
 * objects, or null when nothing matched.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


using UEngine;
using BelraVex;


public class UELoginRoleConf : UEXmlConfigBase
{
    SelectRoleInfo mSelectRoleInfo;
    List<CreateRoleInfo> mCreateRoleInfos = new List<CreateRoleInfo>();
    public class SelectRoleInfo
    {
        public Vector3 pos;
        public Vector3 dir;
        public Vector3 camPos;
        public Vector3 camDir;
    }

    public class ROLE_OPEN
    {
        public const int INVALID = 0;//不开放
        public const int COMMING = 1;//开放中
        public const int OPEN = 2;//已开放
    }
    public class CreateRoleInfo
    {
        public Int32 prof;
        public Int32 gender;
        public Int32 open;
        public Vector3 pos;
        public Vector3 dir;
        public UInt32 skin;
        public UInt32 weapon;
        public Vector3 camPos;
        public Vector3 camDir;
        public string camAnimPath;
        public string icon;
    }
    public UELoginRoleConf()
    {
    }
    protected override void ParseData(XmlDocument document)
    {
        XmlElement rootElement = document["LoginRoleConf"];

        XmlNodeList selectRoleList = rootElement.GetElementsByTagName("SelectRoleConf");
        // Scratch Euler angles reused for every rotate attribute below; e.g. (0, 90, 0) turns
        // forward (0,0,1) into about (1,0,0).
        Vector3 rotate=Vector3.zero;
        if (selectRoleList != null && selectRoleList.Count > 0)
        {
            // Created as soon as a SelectRoleConf exists, so if that node is not an element the
            // object stays with all-zero vectors.
            mSelectRoleInfo = new SelectRoleInfo();
            XmlElement roleConf = selectRoleList[0] as XmlElement;
            if( roleConf!=null)
            {
                mSelectRoleInfo.pos = UEXmlTools.GetVector3(roleConf, "pos");
                rotate = UEXmlTools.GetVector3(roleConf, "rotate");
                mSelectRoleInfo.dir = Quaternion.Euler(rotate) * Vector3.forward;
                mSelectRoleInfo.camPos = UEXmlTools.GetVector3(roleConf, "campos");
                rotate= UEXmlTools.GetVector3(roleConf, "camrotate");
                mSelectRoleInfo.camDir = Quaternion.Euler(rotate) * Vector3.forward;
            }
        }

        // Cleared before refilling so a reload does not duplicate entries.
        mCreateRoleInfos.Clear();
        selectRoleList = rootElement.GetElementsByTagName("CreateRoleList");
        if (selectRoleList != null && selectRoleList.Count > 0)
        {
           
            XmlNode privateOrder = selectRoleList[0];
            if (privateOrder != null)
            {
                // Each element child of the first CreateRoleList is a profession section, and
                // non-element nodes such as comments are skipped by the as-cast.
                foreach (XmlNode sectionNode in privateOrder)
                {
                    XmlElement section = sectionNode as XmlElement;
                    if (section == null)
                        continue;
                    // GetElementsByTagName searches all descendants, so Player elements nested
                    // deeper inside the section are collected too.
                    XmlNodeList players = section.GetElementsByTagName("Player");
                    foreach (XmlElement one in players)
                    {
                        CreateRoleInfo roleInfo = new CreateRoleInfo();
                        // The profession comes from the enclosing section's id, so every player
                        // under one section shares it.
                        roleInfo.prof = UEXmlTools.GetInt(section, "id");
                        roleInfo.gender = UEXmlTools.GetInt(one, "gender");
                        roleInfo.open = UEXmlTools.GetInt(one, "open");
                        roleInfo.pos = UEXmlTools.GetVector3(one, "pos");
                        rotate = UEXmlTools.GetVector3(one, "rotate");
                        roleInfo.dir = Quaternion.Euler(rotate) * Vector3.forward;
                        roleInfo.skin = UEXmlTools.GetUInt(one, "skin");
                        roleInfo.weapon = UEXmlTools.GetUInt(one, "weapon");
                        roleInfo.icon = UEXmlTools.GetStr(one, "icon");
                        XmlElement camera = one.SelectSingleNode("Camera") as XmlElement;
                        // Without a Camera child, camPos and camDir keep Vector3's zero default;
                        // without an Animation child, camAnimPath stays null.
                        if( camera!=null)
                        {
                            roleInfo.camPos = UEXmlTools.GetVector3(camera, "initpos");
                            rotate = UEXmlTools.GetVector3(camera, "initrotate");
                            roleInfo.camDir = Quaternion.Euler(rotate) * Vector3.forward;
                        }
                        XmlElement anim = one.SelectSingleNode("Animation") as XmlElement;
                        if(anim != null)
                        {
                            roleInfo.camAnimPath = anim.InnerText;
                        }
                        mCreateRoleInfos.Add(roleInfo);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Returns the first entry matching both profession and gender, so a later duplicate pair is
    /// never returned; returns null when none matches.
    /// </summary>
    public CreateRoleInfo GetCreateRoleInfo(int prof,int gender)
    {
        if(mCreateRoleInfos!=null)
        {
            for(int i=0;i<mCreateRoleInfos.Count;i++)
            {
                if(mCreateRoleInfos[i].prof == prof && mCreateRoleInfos[i].gender==gender )
                {
                    return mCreateRoleInfos[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Null until a parse has found a SelectRoleConf element.
    /// </summary>
    public SelectRoleInfo GetSelectRoleInfo()
    {       
        return mSelectRoleInfo;
    }
}
