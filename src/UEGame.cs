using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

// The game: creates its parts at start and ticks them each frame
public class UEGame
{
    public enum ONLINE_TYPE
    {
        NORMAL_LOCAL,           // logged in to a server of the server list
        CS_TO_CENTRALCS,        // moved from the server to the central server
        DIRECT_TO_CENTRAILCS,   // logged in to the central server directly
    }

    public enum LOADING_TYPE
    {
        FIRST_LOGIN,    // the first world after login
        START_GAME,     // a world change in the game
    }

    // what a reconnect needs: the role to log in again and, off the server list, the server
    public class ReconnectInfo
    {
        public long roleId = 0;
        public int flag = 0;
        public UEServerInfo changeServerInfo = null;
    }

    private const string GLOBAL_STR_PATH = "Text/GlobalStr";
    private const string LUA_TABLE_PATH = "Text/LuaTable";
    private const string NET_ERROR_MSG_PATH = "Text/NetErrorMsg";
    private const string GS_ERROR_MSG_PATH = "Text/GSErrorMsg";
    private const string BAD_NAMES_PATH = "Text/BadNames";
    private const string BAD_WORDS_PATH = "Text/BadWords";

    private UEGameRun mGameRun = null;
    private UESession mGameSession = null;
    private UEConfig mConfig = null;
    private DataMan mDataMan = null;
    private UIDataMan mUIDataMan = null;
    private SkillsMan mSkillDataMan = null;
    private UETaskMan mTaskMan = null;
    private UEActionNames mActionNames = null;
    private UEStrMap mGlobalStrMap = null;
    private UEStrMap mLuaTableMap = null;
    private UEStrMap mNetErrorMsgMap = null;
    private UEStrMap mGSErrorMsgMap = null;
    private List<string> mLstBadNames = new List<string>();
    private List<string> mLstBadWords = new List<string>();
    private UELocalInfo mLocalInfo = null;
    private UEMusicMan mMusicMan = null;
    private ReconnectInfo mReconnectInfo = new ReconnectInfo();

    private uint mTickTime = 0;             // this frame's game time, in ms
    private uint mRealTickTime = 0;         // this frame's real time, in ms
    private uint mLastRealTime = 0;

    private int mServTimeOffset = 0;        // server clock less the local clock, in s
    private int mTimeZonebias = 0;          // the server's time zone, in minutes east of GMT
    private int mServOpenStampTime = 0;
    private int mServerMerageStampTime = 0;

    public UEGameRun GameRun
    {
        get { return mGameRun; }
    }

    public UESession GameSession
    {
        get { return mGameSession; }
    }

    public UEConfig Config
    {
        get { return mConfig; }
    }

    public DataMan DataMan
    {
        get { return mDataMan; }
    }

    public UIDataMan UIDataMan
    {
        get { return mUIDataMan; }
    }

    public SkillsMan SkillDataMan
    {
        get { return mSkillDataMan; }
    }

    public UETaskMan TaskMan
    {
        get { return mTaskMan; }
    }

    public UEActionNames ActionNames
    {
        get { return mActionNames; }
    }

    public UEStrMap GlobalStrMap
    {
        get { return mGlobalStrMap; }
    }

    public UEStrMap LuaTableMap
    {
        get { return mLuaTableMap; }
    }

    public UEStrMap NetErrorMsgMap
    {
        get { return mNetErrorMsgMap; }
    }

    public UEStrMap GSErrorMsgMap
    {
        get { return mGSErrorMsgMap; }
    }

    public List<string> LstBadNames
    {
        get { return mLstBadNames; }
    }

    public List<string> LstBadWords
    {
        get { return mLstBadWords; }
    }

    public UELocalInfo LocalInfo
    {
        get { return mLocalInfo; }
    }

    public UEMusicMan MusicMan
    {
        get { return mMusicMan; }
    }

    public ONLINE_TYPE OnlineType { get; set; }
    public ONLINE_TYPE PlayerOnlineType { get; set; }
    public LOADING_TYPE LoadType { get; set; }

    public ReconnectInfo reconnectInfo
    {
        get { return mReconnectInfo; }
    }

    public uint TickTime
    {
        get { return mTickTime; }
    }

    public uint RealTickTime
    {
        get { return mRealTickTime; }
    }

    public int TimeZonebias
    {
        get { return mTimeZonebias; }
    }

    public bool Init()
    {
        mLastRealTime = (uint)(Time.realtimeSinceStartup * 1000);
        OnlineType = ONLINE_TYPE.NORMAL_LOCAL;
        PlayerOnlineType = ONLINE_TYPE.NORMAL_LOCAL;
        LoadType = LOADING_TYPE.FIRST_LOGIN;
        // until the server tells its time, its clock is this machine's
        mTimeZonebias = (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;

        mConfig = new UEConfig();
        if (!mConfig.Init())
        {
            UELogMan.LogError("UEGame: config init failed", LoggerFile.LF_DEFAULT);
        }

        mGlobalStrMap = CreateStrMap(GLOBAL_STR_PATH);
        mLuaTableMap = CreateStrMap(LUA_TABLE_PATH);
        mNetErrorMsgMap = CreateStrMap(NET_ERROR_MSG_PATH);
        mGSErrorMsgMap = CreateStrMap(GS_ERROR_MSG_PATH);
        mLstBadNames = UEStrMap.LoadList(BAD_NAMES_PATH);
        mLstBadWords = UEStrMap.LoadList(BAD_WORDS_PATH);

        mDataMan = new DataMan();
        mDataMan.Init();
        mUIDataMan = new UIDataMan();
        mSkillDataMan = new SkillsMan();
        mTaskMan = new UETaskMan();
        mActionNames = new UEActionNames();
        mLocalInfo = new UELocalInfo();
        mMusicMan = new UEMusicMan();

        mGameSession = new UESession();
        mGameRun = new UEGameRun();

        // dialogs are registered before any dialog opens
        UIConfig.Register();
        return true;
    }

    // a missing table leaves the map empty: the callers then show the keys
    private UEStrMap CreateStrMap(string path)
    {
        UEStrMap map = new UEStrMap();
        map.Load(path);
        return map;
    }

    public void Tick()
    {
        uint now = (uint)(Time.realtimeSinceStartup * 1000);
        mRealTickTime = now - mLastRealTime;
        mLastRealTime = now;
        mTickTime = (uint)(Time.deltaTime * 1000);

        if (mGameSession != null)
        {
            mGameSession.ProcessProtocols();
            mGameSession.Tick(mRealTickTime);
        }
        if (mConfig != null)
        {
            mConfig.Tick(mTickTime);
        }
        UELogin.Get().Tick(mTickTime);
        if (mGameRun != null)
        {
            mGameRun.Tick(mTickTime);
        }
    }

    // the world has finished loading
    public void OnLoadingFinished()
    {
        LoadType = LOADING_TYPE.START_GAME;
        // a later world change: the host is already set up, so nothing else closes the loading screen
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
        if (host != null && host.CID != 0 && dlgLoading != null && dlgLoading.IsShow())
        {
            dlgLoading.DelayClose(1.0f);
        }
    }

    #region server time
    /// <summary>
    /// Keeps the server clock as an offset from this machine's clock; timeZonebias is in minutes.
    /// </summary>
    public void SetServerTime(int servGMTTime, int timeZonebias)
    {
        mServTimeOffset = servGMTTime - UETimeUtil.GetTime();
        mTimeZonebias = timeZonebias;
    }

    public void SetServerStampTime(int openStampTime, int merageStampTime)
    {
        mServOpenStampTime = openStampTime;
        mServerMerageStampTime = merageStampTime;
    }

    // the server's unix time, in s
    public int GetServGMTTime()
    {
        return UETimeUtil.GetTime() + mServTimeOffset;
    }

    public int GetCurServStampTime()
    {
        return GetServGMTTime();
    }

    // a server time stamp as the server's wall clock shows it
    public DateTime GetServDateTime(int stampTime)
    {
        return UETimeUtil.MakeTime(stampTime + mTimeZonebias * 60, DateTimeKind.Unspecified);
    }

    public DateTime GetServLocalTime()
    {
        return GetServDateTime(GetServGMTTime());
    }

    public int GetServOpenStampTime()
    {
        return mServOpenStampTime;
    }

    public int GetServerMerageStampTime()
    {
        return mServerMerageStampTime;
    }
    #endregion

    public void Release()
    {
        if (mGameRun != null)
        {
            mGameRun.EndGame();
            mGameRun = null;
        }
        if (mGameSession != null)
        {
            mGameSession.Close();
            mGameSession = null;
        }
    }
}
