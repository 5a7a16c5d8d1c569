using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BelraVex;

/// <summary>
/// The server list (Config/ServerList in Resources), the server chosen on the login screen, kept
/// in PlayerPrefs, and the line the host plays on.
/// </summary>
public class UEServerMan
{
    private const string SERVER_LIST_PATH = "Config/ServerList";
    private const string SERVER_SELECT_KEY = "ServerSelectRecord";

    private List<UEServerInfo> mServerList = new List<UEServerInfo>();
    private UEServerInfo mSelectInfo = null;
    private SERVER_LINK_LOAD_TYPE mLoadState = SERVER_LINK_LOAD_TYPE.INIT;

    public UEServerMan()
    {
        StartDownLoadServerLst();
        if (!LoadServerSelectRecord() && mServerList.Count > 0)
        {
            mSelectInfo = mServerList[0];
        }
    }

    public List<UEServerInfo> ServerList
    {
        get { return mServerList; }
    }

    public SERVER_LINK_LOAD_TYPE LoadState
    {
        get { return mLoadState; }
    }

    public UEServerInfo SelectInfo
    {
        get { return mSelectInfo; }
    }

    // the login screen opens the server select once the account is signed in
    public bool NeedOpenDlgServer { get; set; }

    // the host is moving to another line: the logout that comes with it is not a real one
    public bool ChangeLine { get; set; }

    public int CurLineID { get; set; }

    public UEServerInfo GetSelectServer()
    {
        return mSelectInfo;
    }

    public void SelectServer(UEServerInfo info)
    {
        if (info != null)
        {
            mSelectInfo = info;
        }
    }

    // reads the list again; the selected server stays chosen when it is still in the list
    public void StartDownLoadServerLst()
    {
        mLoadState = mServerList.Count > 0 ? SERVER_LINK_LOAD_TYPE.RELOADING : SERVER_LINK_LOAD_TYPE.LOADING;
        mServerList.Clear();

        TextAsset asset = Resources.Load<TextAsset>(SERVER_LIST_PATH);
        if (asset == null)
        {
            UELogMan.LogError("UEServerMan: no server list " + SERVER_LIST_PATH, LoggerFile.LF_DEFAULT);
            mLoadState = SERVER_LINK_LOAD_TYPE.ERROR;
            return;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(asset.text);
            XmlNodeList servers = doc.DocumentElement.GetElementsByTagName("Server");
            foreach (XmlElement elem in servers)
            {
                UEServerInfo info = new UEServerInfo();
                info.ServerName = elem.GetAttribute("name");
                info.ServerAddress = elem.GetAttribute("address");
                info.ServerClusterId = int.Parse(elem.GetAttribute("cluster"));
                info.State = (SERVER_STATE)int.Parse(elem.GetAttribute("state"));
                string[] ports = elem.GetAttribute("ports").Split(',');
                for (int i = 0; i < ports.Length; i++)
                {
                    info.Ports.Add(ushort.Parse(ports[i].Trim()));
                }
                mServerList.Add(info);
            }
        }
        catch (Exception e)
        {
            UELogMan.LogError("UEServerMan: bad server list, " + e.Message, LoggerFile.LF_DEFAULT);
            mLoadState = SERVER_LINK_LOAD_TYPE.ERROR;
            return;
        }

        if (mSelectInfo != null)
        {
            mSelectInfo = GetServerInfoByOriginalClusterID(mSelectInfo.ServerClusterId, true);
        }
        mLoadState = SERVER_LINK_LOAD_TYPE.LOADED;
    }

    /// <summary>
    /// The server of a cluster id; with none, the selected server when useSelect is set, else null.
    /// </summary>
    public UEServerInfo GetServerInfoByOriginalClusterID(int clusterID, bool useSelect = true)
    {
        for (int i = 0; i < mServerList.Count; i++)
        {
            if (mServerList[i].ServerClusterId == clusterID)
            {
                return mServerList[i];
            }
        }
        return useSelect ? mSelectInfo : null;
    }

    public void SaveServerSelectRecord()
    {
        if (mSelectInfo != null)
        {
            PlayerPrefs.SetInt(SERVER_SELECT_KEY, mSelectInfo.ServerClusterId);
            PlayerPrefs.Save();
        }
    }

    // false when no server was remembered or it left the list
    public bool LoadServerSelectRecord()
    {
        if (!PlayerPrefs.HasKey(SERVER_SELECT_KEY))
        {
            return false;
        }
        UEServerInfo info = GetServerInfoByOriginalClusterID(PlayerPrefs.GetInt(SERVER_SELECT_KEY), false);
        if (info == null)
        {
            return false;
        }
        mSelectInfo = info;
        return true;
    }

    public void ResetChangeLineInfo()
    {
        ChangeLine = false;
    }
}
