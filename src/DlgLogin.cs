/*
 * Drives the login screen: it wires button callbacks, restores the saved account, password and
 * server-dialog flag, and every frame brings the visible panels in line with the channel SDK's
 * init and login state. Without the channel SDK, the login button copies the typed credentials
 * into the session. With it, the same button first starts SDK init, then SDK login, and opens the
 * game session only once both report success. Tick also retries SDK init every 3 seconds and
 * triggers one automatic SDK login a second after init.
 */
using UnityEngine;
using GNET.Common;
using BelraVex;

public class DlgLogin : DlgPanel
{
    public UIInput _account;
    public UIInput _password;
    public DlgButton _loginButton;
    public DlgButton _chooseSeverButton;
    public UILabel _curServer;
    public DlgContainer _mainLogin;
    public UITexture _loginLogo;
    public GameObject ForPCNode; //针对非SDK状况,如PC测试用的界面
    public GameObject ForNormalNode;//正常时显示的节点
    public GameObject ForSouthEastNode; //东南亚模式显示的节点
    public DlgButton LoginGuestButton;//游客登陆
    public DlgButton LoginLineButton;//line登陆
    public DlgButton LoginGoogleButton;//google登陆
    public GameObject ForRussiaNode;//俄罗斯服务器显示的节点
    public DlgButton LoginRussiaButton;//俄罗斯登录按钮
    /// <summary>
    /// Hidden in OnInit; Tick shows it once SDK login succeeds, whenever no channel SDK is used, or
    /// when UEDistrictConf.CanShowLoginButton allows it, and hides it otherwise.
    /// </summary>
    public GameObject afterSDKLoginNode;

    /// <summary>
    /// Both counters are advanced by Tick in milliseconds: sdkInitCounter paces init retries and
    /// sdkLoginCounter delays the automatic login.
    /// </summary>
    UECounter sdkInitCounter = new UECounter();
    UECounter sdkLoginCounter = new UECounter();
    /// <summary>
    /// The same key requests the logo in OnInit and releases it in OnClose, so both calls must keep
    /// using this one value.
    /// </summary>
    public static string LOGIN_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_BG&Login_logo_ico";


    UILabel mVersionText = null;//本地显示的版本信息
    UILabel mNoticeText = null;//显示登录公告
    public int CurServerIndex;
    // Use this for initialization
    public override void OnInit()
    {
        base.OnInit();
        // The logo is requested only when none is assigned, so a texture already set on the widget
        // is kept and no load callback runs.
        if (null != _loginLogo && null == _loginLogo.mainTexture)
        {
            UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded);
        }
        _loginButton.SetOnClickCallback(OnLoginButtonClick);
        _chooseSeverButton.SetOnClickCallback(OnChooseSeverButtonClick);
		if (LoginGuestButton != null)
        {
			LoginGuestButton.SetOnClickCallback(onLineGuestButttonClick);
		}
		if (LoginLineButton != null) {
			LoginLineButton.SetOnClickCallback(onLineButttonClick);
		}
		// The implicit bool test used for the Google and Russia buttons also treats a destroyed
		// Unity object as missing, not only a null reference.
		if (LoginGoogleButton) {
			LoginGoogleButton.SetOnClickCallback(onGoogleButttonClick);
		}
        if (LoginRussiaButton)
        {
            LoginRussiaButton.SetOnClickCallback(OnRussiaLoginClick);
        }

        // Must run before SetLocalVersionAndLoginNotice, which OnShow calls, because that method
        // only writes to the labels found here.
        this.InitVersionLabelAndNoticeLabel();
        // Writes the saved values into _account and _password without null checks, so both inputs
        // must be assigned in the prefab.
        LoadUserMsgFromLocal();

        // Periods are in milliseconds: at 60 fps each tick adds (uint)16.67 = 16 ms, so the 3000
        // ms init counter fires after about 188 ticks.
        sdkInitCounter.period = 3000;   // init sdk 计数器  3秒
        sdkInitCounter.Reset(false);

        sdkLoginCounter.period = 1000;  // sdk　登陆计数器 1秒
        sdkLoginCounter.Reset(false);
		// Every region-specific node starts hidden; the south-east node is switched back on below
		// only in one SDK state.
		if (null != ForSouthEastNode)
				ForSouthEastNode.SetActive (false);
        if (null != this.ForRussiaNode)
            this.ForRussiaNode.SetActive(false);
        if (this.afterSDKLoginNode != null)
            this.afterSDKLoginNode.SetActive(false);

        // isNearEast is true only when SDK init is over, the first-login flag is set and login has
        // not yet succeeded; any completed login keeps the south-east node hidden.
        bool isNearEast = false;
        if (SDKMan.GetInstance().isSDKInitOver && SDKMan.GetInstance().isLineFirstLogin && !SDKMan.GetInstance().isLoginSuccess)
        {
            isNearEast = true;
        }
        else
        {
            isNearEast = false;
        }
		if (null != ForSouthEastNode)
			ForSouthEastNode.SetActive(isNearEast);
		// The guest button is always hidden after its callback is wired, so that callback can fire
		// only if other code re-activates the button.
		if (null != this.LoginGuestButton)
        {
			this.LoginGuestButton.gameObject.SetActive(false);
		}
    }

    public override void OnShow()
    {
        base.OnShow();    
        // Runs on every show, so a notice loaded after OnInit still appears the next time the
        // panel opens.
        this.SetLocalVersionAndLoginNotice();
    }

    public override void OnClose()
    {
        base.OnClose();
        if (null != _loginLogo)
        {
            // The reference is cleared before the release so the widget stops showing the texture;
            // the release gets the same path and callback as the request.
            _loginLogo.mainTexture = null;
            UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded, true);
        }
    }

    public void ShowAfterLoginNode(bool show)
    {
        if (afterSDKLoginNode != null)
        {
            afterSDKLoginNode.SetActive(show);
        }
    }
     

    void OnTextureLoaded(string str, object obj)
    {
        // A null load result leaves the current texture in place.
        if (obj == null)
        {
            return;
        }
        if (null != _loginLogo)
        {
            // The as cast yields null for an asset that is not a Texture, which clears the logo.
            _loginLogo.mainTexture = obj as Texture;
        }
    }

    public void SetServerInfo()
    {
        // Blank text when no server is selected; Tick calls this once a saved server record has
        // been restored.
        UEServerInfo info = UEGlobal.GetServerListMan().GetSelectServer();
        if (info == null)
        {
            _curServer.text = string.Empty;
            return;
        }
        _curServer.text = info.ServerName;
    }
    public void OnLoginButtonClick()
    {
        // Without a server manager or a selected server the click does nothing at all.
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (servMan == null)
        {
            return;
        }
        if (servMan.SelectInfo == null)
        {
            return;
        }

        UEGame game = UEGlobal.GetGame();
        if (game != null)
        {
            // The online type is set before any early return, so even a click that only starts SDK
            // init or login marks the game as NORMAL_LOCAL.
            game.OnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;
            UELogMan.LogMsg("OnLoginButtonClick,set OnlineType=" + game.OnlineType + " time=" + game.GetServGMTTime(), LoggerFile.LF_DEFAULT);
        }

        if (UEGlobal.IsUseChannelSDK())
        {
			UELogMan.LogError("Click Button, SDK inited:" + SDKMan.GetInstance().isSDKInitOver.ToString(), LoggerFile.LF_DEFAULT);
            // Each click advances the SDK one step: a click before init starts init, a later click
            // starts login, and only when both are done does control fall through to open the
            // session.
            if (!SDKMan.GetInstance().isSDKInitOver)
            {
                SDKMan.GetInstance().InitSDK();
                return; // 初始化sdk失败，不给往下执行
            }
            UELogMan.LogError("Click Button, SDK loginsucceed:" + SDKMan.GetInstance().isLoginSuccess.ToString(), LoggerFile.LF_DEFAULT);
            if (!SDKMan.GetInstance().IsLoginSucced())
            {
                SDKMan.GetInstance().Login();
                return;  // 不给往下执行，否则会继续 UEMainFrame.Get().Game.GameSession.Open(); 
            }
        }
        else
        {
            // Non-SDK path: the typed account and password are written into the session as Octets
            // before it opens.
            UESession session = UEGlobal.GetSession();
            if (session == null
                || _account == null
                || _password == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_account.value) ||
                string.IsNullOrEmpty(_password.value))
            {
                // An empty account or password shows a message box and stops before anything is
                // saved or opened.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("USER_PASSWORD_EMPTY"), string.Empty, null);
                return;
            }
            session.AccountName = new Octets(_account.value);
            session.Password = new Octets(_password.value);
        }
        // Shared tail for both paths, in this order: log the event, save credentials and server
        // choice, open the session, then start the login wait.
        SDKMan.GetInstance().LineSequentialEvent("GAME_LOGIN_S", "INFLOW_SEQUENTIAL");
        SaveUserMsgToLocal();
        UEMainFrame.Get().Game.GameSession.Open();
        UELogin.Get().StartLoginWait();
    }

    /// <summary>
    /// 游客登陆
    /// </summary>
	public void onLineGuestButttonClick() 
    {
		// Each of the three south-east buttons only passes its login type to SDKMan; Tick picks up
		// the outcome by polling isLoginSuccess.
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.GUEST);
	}
    /// <summary>
    /// line 登陆
    /// </summary>
	public void onLineButttonClick()
    {
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.LINE);
	}
    /// <summary>
    /// google 登陆
    /// </summary>
	public void onGoogleButttonClick()
    {
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.GOOGLEPLAY);
	}

    private void OnRussiaLoginClick()
    {
        // Unlike the main login button, this does not start init itself; it logs and returns,
        // leaving init retries to Tick.
        if (!SDKMan.GetInstance().isSDKInitOver)
        {
            UELogMan.LogError("OnRussiaLoginClick: isSDKInitOver: " + SDKMan.GetInstance().isSDKInitOver, LoggerFile.LF_DEFAULT);
            return; // 初始化sdk失败，不给往下执行
        }
        SDKMan.GetInstance().Login();
    }

    public void OnChooseSeverButtonClick()
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (servMan != null)
        {
            // A fresh server list download starts before the selection dialog opens.
            servMan.StartDownLoadServerLst();
        }

        // If the dialog cannot be opened the main login container stays visible; otherwise it is
        // hidden so only the selector shows.
        DlgServerSelect dlg = UEGlobal.GetUIMan().OpenDialog<DlgServerSelect>(false);
        if (null == dlg)
        {
            return;
        }

        dlg.Show();
        dlg.SetInfo();

        if (_mainLogin != null)
        {
            _mainLogin.Hide();
        }
    }

    /// <summary>
    /// 登陆成功后保存
    /// </summary>
    private void SaveUserMsgToLocal()
    {
        // Stored under the keys userName and password, which LoadUserMsgFromLocal reads back on
        // the next init.
        PlayerPrefs.SetString("userName", _account.value);
        PlayerPrefs.SetString("password", _password.value);

        // 服务器信息统一在ServerSelect选择处保存
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (servMan != null)
        {
            servMan.SaveServerSelectRecord();
        }
    }

    private void LoadUserMsgFromLocal()
    {
        // GetString returns an empty string for a missing key, so a first run starts with empty
        // fields.
        _account.value = PlayerPrefs.GetString("userName");
        _password.value = PlayerPrefs.GetString("password");

        UEServerMan mServerMan = UEGlobal.GetServerListMan();
        if (mServerMan == null)
        {
            return;
        }
        // Marks the server choice as still to be settled; Tick consumes and clears this once SDK
        // login succeeds.
        mServerMan.NeedOpenDlgServer = true;

    }

    public void EnableLoginOp(bool enable)
    {
        if (null != ForPCNode)
        {
            // The PC node shows only when enabled and no channel SDK is used; with enable=true in
            // an SDK build it stays hidden while the normal node shows.
            ForPCNode.SetActive(enable && !UEGlobal.IsUseChannelSDK());
        }

        if (null != ForNormalNode)
        {
            ForNormalNode.SetActive(enable);
        }

        if (enable)
        {
            // Enabling resets the display tween and disabling plays it.
            UEUITools.ResetTween(this, (int)DISPLAY_INDEX.DISPALY_ANIMATE, true);
        }
        else
        {
            UEUITools.PlayTween(this, (int)DISPLAY_INDEX.DISPALY_ANIMATE, true);
        }


    }

    protected override void Tick()
    {
        base.Tick();
        // Each frame reads SDKMan's flags and brings panels and SDK calls in line with them; none
        // of this runs without the channel SDK.
        if (UEGlobal.IsUseChannelSDK())
        {
            if (SDKMan.GetInstance().isSDKInitOver && !SDKMan.GetInstance().isLoginSuccess)
            {
                // The south-east input node is shown only while init is done, login is pending and
                // it is a first login.
                if (SDKMan.GetInstance().isLineFirstLogin && this.ForSouthEastNode != null && !this.ForSouthEastNode.activeInHierarchy) // 显示line账号密码输入框
                    this.ForSouthEastNode.SetActive(true);
                // 初始化完，尚未登陆 1 秒后主动调用登陆 ，此时登陆line与创建line帐号会有弹出框回调　
                if (sdkLoginCounter.IncCounter((uint)(Time.deltaTime * 1000)))
                {
                    UELogMan.LogMsg("SetLineSDKInitAndLogin: SDKMan.GetInstance().Login()!", LoggerFile.LF_DEFAULT);
                    SDKMan.GetInstance().Login();
                    // Reset and pause after firing, so the automatic Login runs once instead of
                    // every second.
                    sdkLoginCounter.Reset(false);
                    sdkLoginCounter.pause = true;
                }
            }

            // Init is retried only while SDKMan reports init unfinished and the underlying SDK
            // instance exists and is not mid-initialization, so a running attempt is never
            // restarted.
            if (!SDKMan.GetInstance().isSDKInitOver && Trident.TridentSDK.getInstance() != null && !Trident.TridentSDK.getInstance().isInitializing())
            {
                if (sdkInitCounter.IncCounter((uint)(Time.deltaTime * 1000)))
                {   // 初始化失败　3　秒钟又会重新初始化
                    SDKMan.GetInstance().InitSDK();
                    sdkInitCounter.Reset(false);
                }
            }

            if (SDKMan.GetInstance().isLoginSuccess)
            {
                if (null != this.ForSouthEastNode)
                {
                    ForSouthEastNode.SetActive(false);
                }
            }

            if (SDKMan.GetInstance().isSDKInitOver && SDKMan.GetInstance().isLoginSuccess)
            {
                UEServerMan mServerMan = UEGlobal.GetServerListMan();
                if (mServerMan != null && mServerMan.NeedOpenDlgServer)
                {

                    // Runs once per login: a saved server record shows its name, otherwise the
                    // server selector opens; clearing NeedOpenDlgServer stops this from repeating
                    // on later ticks.
                    if (!mServerMan.LoadServerSelectRecord())
                    {
                        this.OnChooseSeverButtonClick();
                    }
                    else
                    {
                        this.SetServerInfo();
                    }
                    mServerMan.NeedOpenDlgServer = false;
                }

                if (afterSDKLoginNode != null && !afterSDKLoginNode.activeInHierarchy)
                {
                    UELogMan.LogMsg("SetLineSDKInitAndLogin: begin show server! " + SDKMan.GetInstance().isLoginSuccess, LoggerFile.LF_DEFAULT);
                    afterSDKLoginNode.SetActive(true);
                }
            }
            else
            { // 获取登录内容消息
                // Before SDK login completes, the district configuration decides whether the
                // after-login node shows; the activeInHierarchy checks skip redundant SetActive
                // calls.
                if (UEDistrictConf.CanShowLoginButton())
                {
                    if (afterSDKLoginNode != null && !afterSDKLoginNode.activeInHierarchy)
                    {
                        afterSDKLoginNode.SetActive(true);
                    }
                }
                else
                {
                    if (afterSDKLoginNode != null && afterSDKLoginNode.activeInHierarchy)
                    {
                        afterSDKLoginNode.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (afterSDKLoginNode != null)
            {
                // Without a channel SDK the node is forced visible on every frame.
                afterSDKLoginNode.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 设置本地显示的版本信息与登录公告
    /// </summary>
    public void SetLocalVersionAndLoginNotice()
    {
        UELoginNoticeMan noticeman = UELogin.Get().LoginNoticeMan;
        if (noticeman != null)
        {
            // Version text shows only when the notice manager allows it.
            this.SetVersionInfo(noticeman.CanShowLocalVersion, noticeman.GetVersionFromLocal());
            this.SetLoginNoticeInfo(noticeman.NoticeContent);
        }
        else
        {
            // With no notice manager both labels are blanked rather than left with old text.
            this.SetVersionInfo(false, string.Empty);
            this.SetLoginNoticeInfo(string.Empty);
        }
    }


    /// <summary>
    /// 填充本地显示的版本信息
    /// </summary>
    /// <param name="bshow"></param>
    /// <param name="text"></param>
    private void SetVersionInfo(bool bshow, string text)
    {
        // Both label setters do nothing when InitVersionLabelAndNoticeLabel did not find their
        // label.
        if (null == this.mVersionText)
        {
            return;
        }
        if (bshow)
        {
            this.mVersionText.text = text;
        }
        else
        {
            this.mVersionText.text = string.Empty;
        }
    }

    /// <summary>
    /// 填充登录公告内容
    /// </summary>
    /// <param name="content"></param>
    public void SetLoginNoticeInfo(string content)
    {
        if (null == this.mNoticeText)
        {
            return;
        }
        this.mNoticeText.text = content;
    }

    /// <summary>
    /// 初始化右下角显示的版本显示标签与登录公告显示处
    /// </summary>
    private void InitVersionLabelAndNoticeLabel()
    {
        if (null == this._mainLogin)
        {
            return;
        }

        // The notice label is searched under _mainLogin but the version label under the whole
        // panel; with no _mainLogin neither is looked up.
        this.mNoticeText = UEMonoTools.GetComponentInChildrenByName<UILabel>(this._mainLogin.gameObject, "NoticeTxt");
        this.mVersionText = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "LocalVer");
    }
}
