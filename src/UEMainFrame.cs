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

    // LEVEL_0 is the best device level
    public class ResourceLoadLevel
    {
        public static readonly RESOURCE_LOADING_LEVEL LEVEL_0 = RESOURCE_LOADING_LEVEL.FASTEST;
    }

    // the UI is laid out for this screen height
    private const float DESIGN_SCREEN_HEIGHT = 720.0f;

    private static UEMainFrame s_Instance = null;
    private static RESOURCE_LOADING_LEVEL s_ResourceLoadLevel = RESOURCE_LOADING_LEVEL.FASTEST;

    private UEGame mGame = null;
    private CLIENT_STATE mClientState = CLIENT_STATE.GAMELOGIN;
    private bool mAppPaused = false;
    private bool mAppFocused = true;
    private bool mDLCErrorShown = false;    // the error box is shown once

    public static UEMainFrame Get()
    {
        return s_Instance;
    }

    public static RESOURCE_LOADING_LEVEL GetResourceLoadLevel()
    {
        return s_ResourceLoadLevel;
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

    public float ScreenScale
    {
        get { return Screen.height / DESIGN_SCREEN_HEIGHT; }
    }

    void Awake()
    {
        s_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        UELogMan.LogMsg("MainFrame start", LoggerFile.LF_DEFAULT);
        // less memory loads fewer resources at once
        s_ResourceLoadLevel = BelraVexRoot.GetLoadingLevelByMemory(SystemInfo.systemMemorySize);
        if (!BelraVexRoot.Init())
        {
            UELogMan.LogError("MainFrame: engine init failed", LoggerFile.LF_DEFAULT);
        }
        mClientState = CLIENT_STATE.GAMELOGIN;
        mGame = new UEGame();
        if (!mGame.Init())
        {
            UELogMan.LogError("MainFrame: game init failed", LoggerFile.LF_DEFAULT);
            return;
        }
        UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.LOGIN);
    }

    void Update()
    {
        // the device's back key asks before the game is left
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UEGlobal.GetUIMan().OpenDialog<DlgQuitGame>(false);
        }
        BelraVexRoot.Tick();
        if (mGame != null)
        {
            mGame.Tick();
        }
    }

    /// <summary>
    /// Leaves the game: RESELROLE keeps the link and goes back to role select, RECONNECT keeps the
    /// role to log in again, EXIT quits, the others close the link and go back to the login screen.
    /// </summary>
    public void LogoutGame(LOGOUT_TYPE type)
    {
        UELogMan.LogMsg("LogoutGame: " + type, LoggerFile.LF_DEFAULT);
        if (mGame == null)
        {
            return;
        }

        UESession session = mGame.GameSession;
        if (type != LOGOUT_TYPE.RESELROLE && session != null && !session.IsDisconnect())
        {
            session.Close();
        }
        mGame.GameRun.EndGame();

        switch (type)
        {
            case LOGOUT_TYPE.EXIT:
                Application.Quit();
                break;
            case LOGOUT_TYPE.RESELROLE:
                mClientState = CLIENT_STATE.GAMELOGIN;
                UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.SELECT_ROLE);
                break;
            case LOGOUT_TYPE.RECONNECT:
                mClientState = CLIENT_STATE.RECONNECT;
                break;
            default:
                mClientState = CLIENT_STATE.GAMELOGIN;
                mGame.reconnectInfo.roleId = 0;
                UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.LOGIN);
                break;
        }
    }

    // the resources could not be prepared: nothing can be loaded, so the player may only quit
    public void OnInitDLCError()
    {
        if (mDLCErrorShown)
        {
            return;
        }
        mDLCErrorShown = true;
        UELogMan.LogError("MainFrame: DLC init error", LoggerFile.LF_DEFAULT);
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("DLC_INIT_ERROR"), string.Empty, OnDLCErrorMsgBox);
    }

    public void OnDLCPretreatmentError()
    {
        if (mDLCErrorShown)
        {
            return;
        }
        mDLCErrorShown = true;
        UELogMan.LogError("MainFrame: DLC pretreatment error", LoggerFile.LF_DEFAULT);
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("DLC_PRETREATMENT_ERROR"), string.Empty, OnDLCErrorMsgBox);
    }

    private void OnDLCErrorMsgBox(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
    {
        LogoutGame(LOGOUT_TYPE.EXIT);
    }

    void OnApplicationPause(bool pause)
    {
        mAppPaused = pause;
        // back from the background: the link may have dropped meanwhile
        if (!pause && mGame != null && mGame.GameSession != null)
        {
            mGame.GameSession.DoReconnectWhenBackToGame();
        }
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
        BelraVexRoot.Release();
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
}
