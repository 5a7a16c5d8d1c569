using System;
using UnityEngine;
using BelraVex;

// The main frame: the MonoBehaviour on "MainFramework" that the start scene holds; it owns the game and ticks it each frame
public class UEMainFrame : MonoBehaviour
{
    public enum CLIENT_STATE
    {
        GAMELOGIN,      // login, role select
        GAMEGAME,       // in the game world
        RECONNECT,      // reconnecting to the game
    }

    public enum LOGOUT_TYPE
    {
        BACKLOGIN,      // back to the login screen
        EXIT,           // quit the application
        RESELROLE,      // back to role select
        DATAMIGRATE,    // data migrated: back to the login screen
        RECONNECT,      // the link is lost: log in again with the same role
    }

    private static UEMainFrame s_Instance = null;

    private UEGame mGame = null;
    private CLIENT_STATE mClientState = CLIENT_STATE.GAMELOGIN;
    private bool mAppPaused = false;
    private bool mAppFocused = true;

    public static UEMainFrame Get()
    {
        return s_Instance;
    }

    public UEGame Game
    {
        get { return mGame; }
    }

    public CLIENT_STATE ClientState
    {
        get { return mClientState; }
        set { mClientState = value; }
    }

    public bool AppPaused
    {
        get { return mAppPaused; }
    }

    public bool AppFocused
    {
        get { return mAppFocused; }
    }

    void Awake()
    {
        s_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        UELogMan.LogMsg("MainFrame start", LoggerFile.LF_DEFAULT);
        mGame = new UEGame();
        if (!mGame.Init())
        {
            UELogMan.LogError("MainFrame: game init failed", LoggerFile.LF_DEFAULT);
        }
        mClientState = CLIENT_STATE.GAMELOGIN;
    }

    void Update()
    {
        if (mGame != null)
        {
            mGame.Tick();
        }
    }

    void OnApplicationPause(bool pause)
    {
        mAppPaused = pause;
    }

    void OnApplicationFocus(bool focus)
    {
        mAppFocused = focus;
    }

    void OnDestroy()
    {
        if (mGame != null)
        {
            mGame.Release();
            mGame = null;
        }
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
}
