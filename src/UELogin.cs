using System;
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;
using GNET.Rpcdata;
using BelraVex;

/// <summary>
/// The login stage: which login screen shows, the role list of the account, the wait for the
/// server, and the keys of the link kept for a reconnect.
/// </summary>
public class UELogin
{
    public class LOGIN_STATE
    {
        public const int NONE = 0;
        public const int SELECT_ROLE = 1;   // role select
        public const int CREATE_ROLE = 2;   // create role
        public const int LOGIN = 3;         // the login screen: account, password and server
        public const int ENTER_GAME = 4;    // a role is entering the game
    }

    // NetRoleInfo.status
    public class RoleStatus
    {
        public const sbyte STATUS_NORMAL = 0;
        public const sbyte STATUS_DELETING = 1;     // deleted, can be restored until the delete time passes

        public static bool IsStatusNormal(sbyte status)
        {
            return status == STATUS_NORMAL;
        }

        public static bool IsStatusDeleting(sbyte status)
        {
            return status == STATUS_DELETING;
        }
    }

    private const string SELECTED_ROLE_KEY = "selectedRoleId";
    private const uint RECONNECT_DELAY = 2000;      // ms before the session is opened again

    private static UELogin s_Instance = null;

    private int mLoginState = LOGIN_STATE.NONE;
    private bool mLoginWaiting = false;
    private List<NetRoleInfo> mRoleInfos = new List<NetRoleInfo>();
    private UEServerMan mServerListMan = new UEServerMan();
    private UELoginNoticeMan mLoginNoticeMan = new UELoginNoticeMan();
    private UEDemoPlayerMan mDemoPlayerMan = null;

    // the keys of the link, kept to set up the link again on a reconnect
    public Octets osKey = new Octets();
    public Octets isKey = new Octets();

    public static UELogin Get()
    {
        if (s_Instance == null)
        {
            s_Instance = new UELogin();
        }
        return s_Instance;
    }

    public UEServerMan ServerListMan
    {
        get { return mServerListMan; }
    }

    public UELoginNoticeMan LoginNoticeMan
    {
        get { return mLoginNoticeMan; }
    }

    public UELoginRoleConf LoginConf
    {
        get { return UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole); }
    }

    public int GetLoginState()
    {
        return mLoginState;
    }

    /// <summary>
    /// Shows the screen of a login state. Back at the login screen, a link still open is closed at
    /// the next tick, once the logout that goes with it has been sent.
    /// </summary>
    public void SetLoginState(int state)
    {
        UELogMan.LogMsg("SetLoginState: " + mLoginState + " -> " + state, LoggerFile.LF_DEFAULT);
        mLoginState = state;
        UIManager uiMan = UEGlobal.GetUIMan();
        switch (state)
        {
            case LOGIN_STATE.LOGIN:
                {
                    EndLoginWait();
                    ReleaseDemoPlayers();
                    uiMan.CloseDialog<DlgSelectRole>();
                    uiMan.CloseDialog<DlgCreateRole>();
                    DlgLogin dlg = uiMan.OpenDialog<DlgLogin>(false);
                    if (dlg != null)
                    {
                        dlg.EnableLoginOp(true);
                        dlg.SetServerInfo();
                    }
                }
                break;
            case LOGIN_STATE.SELECT_ROLE:
                {
                    EndLoginWait();
                    uiMan.CloseDialog<DlgLogin>();
                    uiMan.CloseDialog<DlgCreateRole>();
                    // opened again so that it reads the role list as it is now
                    uiMan.CloseDialog<DlgSelectRole>();
                    SetLoginCamera();
                    DlgSelectRole dlg = uiMan.OpenDialog<DlgSelectRole>(false);
                    if (dlg != null)
                    {
                        long roleId = 0;
                        long.TryParse(PlayerPrefs.GetString(SELECTED_ROLE_KEY), out roleId);
                        dlg.SelectRole(roleId);
                    }
                }
                break;
            case LOGIN_STATE.CREATE_ROLE:
                uiMan.CloseDialog<DlgLogin>();
                uiMan.CloseDialog<DlgSelectRole>();
                SetLoginCamera();
                uiMan.OpenDialog<DlgCreateRole>(false);
                break;
            case LOGIN_STATE.ENTER_GAME:
                EndLoginWait();
                ReleaseDemoPlayers();
                uiMan.CloseDialog<DlgLogin>();
                uiMan.CloseDialog<DlgSelectRole>();
                uiMan.CloseDialog<DlgCreateRole>();
                break;
            default:
                break;
        }
    }

    // the camera of the login scene looks at where the roles stand
    private void SetLoginCamera()
    {
        UECamCtrlMan camCtrlMan = UEGlobal.GetCamCtrlMan();
        if (camCtrlMan != null && camCtrlMan.GetCurCtrlAsLogin() == null)
        {
            camCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.LOGIN, true);
        }
    }

    public void Tick(uint deltime)
    {
        UESession session = UEGlobal.GetSession();
        if (mLoginState == LOGIN_STATE.LOGIN && !mLoginWaiting && session != null && !session.IsDisconnect()
            && UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN)
        {
            session.Close();
        }
        if (mDemoPlayerMan != null)
        {
            mDemoPlayerMan.Tick(deltime);
        }
    }

    #region wait
    // the login is sent: wait for the server
    public void StartLoginWait()
    {
        mLoginWaiting = true;
        DlgWaitingForLogin dlg = UEGlobal.GetUIMan().OpenDialog<DlgWaitingForLogin>(false);
        if (dlg != null)
        {
            dlg.SetReconnect(false);
            dlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.LOGIN_WAIT);
        }
    }

    public void EndLoginWait()
    {
        mLoginWaiting = false;
        UEGlobal.GetUIMan().CloseDialog<DlgWaitingForLogin>();
    }

    // the link is lost in the game: the waiting dialog opens the session again after a delay
    public void StartReconnect()
    {
        mLoginWaiting = true;
        DlgWaitingForLogin dlg = UEGlobal.GetUIMan().OpenDialog<DlgWaitingForLogin>(false);
        if (dlg != null)
        {
            dlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.LOGIN_WAIT);
            dlg.SetReconnect(true);
            dlg.Reconnect(RECONNECT_DELAY);
        }
    }
    #endregion

    #region roles
    public List<NetRoleInfo> GetRoleInfos()
    {
        return mRoleInfos;
    }

    public NetRoleInfo GetRoleInfo(long roleId)
    {
        for (int i = 0; i < mRoleInfos.Count; i++)
        {
            if (mRoleInfos[i].id == roleId)
            {
                return mRoleInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The account's role list has come: on a reconnect the role of the game enters again at once,
    /// else role select shows, or create role when there is no role yet.
    /// </summary>
    public void SetRoleInfos(List<NetRoleInfo> roles)
    {
        mRoleInfos = roles != null ? roles : new List<NetRoleInfo>();
        UEGame game = UEGlobal.GetGame();
        if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT && game.reconnectInfo.roleId > 0)
        {
            NetRoleInfo role = GetRoleInfo(game.reconnectInfo.roleId);
            if (role != null && RoleStatus.IsStatusNormal(role.status))
            {
                EndLoginWait();
                SelectRole(role);
                return;
            }
        }
        UEMainFrame.Get().ClientState = UEMainFrame.CLIENT_STATE.GAMELOGIN;
        SetLoginState(mRoleInfos.Count > 0 ? LOGIN_STATE.SELECT_ROLE : LOGIN_STATE.CREATE_ROLE);
    }

    // a created role, or a role that changed (deleted, restored)
    public void UpdateRoleInfo(NetRoleInfo role)
    {
        if (role == null)
        {
            return;
        }
        bool found = false;
        for (int i = 0; i < mRoleInfos.Count; i++)
        {
            if (mRoleInfos[i].id == role.id)
            {
                mRoleInfos[i] = role;
                found = true;
                break;
            }
        }
        if (!found)
        {
            mRoleInfos.Add(role);
            PlayerPrefs.SetString(SELECTED_ROLE_KEY, role.id.ToString());
        }
        SetLoginState(LOGIN_STATE.SELECT_ROLE);
    }

    public void RemoveRoleInfo(long roleId)
    {
        NetRoleInfo role = GetRoleInfo(roleId);
        if (role != null)
        {
            mRoleInfos.Remove(role);
        }
        SetLoginState(mRoleInfos.Count > 0 ? LOGIN_STATE.SELECT_ROLE : LOGIN_STATE.CREATE_ROLE);
    }

    private void SelectRole(NetRoleInfo role)
    {
        UEGameRun gameRun = UEGlobal.GetGameRun();
        gameRun.SelRoleInfo = role;
        UEC2SDlv.SelectRole(role.id, UEPlatform.Platform.DefaultLine, 0);
    }

    /// <summary>
    /// The server accepted the selected role: the game starts and waits for the world.
    /// </summary>
    public void OnEnterGame()
    {
        SetLoginState(LOGIN_STATE.ENTER_GAME);
        UEMainFrame.Get().ClientState = UEMainFrame.CLIENT_STATE.GAMEGAME;
        UEGlobal.GetGameRun().StartGame();
    }
    #endregion

    #region demo player
    // the model of the selected role stands in the login scene
    public void OnSelectDemoPlayer(int index, DemoPlayerInfo info)
    {
        if (mDemoPlayerMan == null)
        {
            mDemoPlayerMan = new UEDemoPlayerMan();
        }
        mDemoPlayerMan.Release();
        UEDemoPlayer demoPlayer = mDemoPlayerMan.CreateDemoPlayer(info);
        UELoginRoleConf conf = LoginConf;
        if (demoPlayer != null && conf != null && conf.GetSelectRoleInfo() != null)
        {
            demoPlayer.SetPos(conf.GetSelectRoleInfo().pos);
            demoPlayer.SetDir(conf.GetSelectRoleInfo().dir, Vector3.up);
        }
    }

    private void ReleaseDemoPlayers()
    {
        if (mDemoPlayerMan != null)
        {
            mDemoPlayerMan.Release();
        }
    }
    #endregion
}
