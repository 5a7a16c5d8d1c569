/*
 * Drives the client's network session, attaching NetworkCallback to the GLinkClient singleton so
 * link events set the Connected and Broken flags. Open calls Connect, which registers protocols,
 * arms a challenge timeout and starts ConnectThreadRun, a thread that waits until Connected or
 * mExitConnect is set. Protocols enter a locked queue through AddNewProtocol and are handled in
 * ProcessProtocols, where a handler result of 2 defers them to a delay queue. Tick advances the
 * timeout and calls LinkBroken on timeout or a broken link; LinkBroken closes the session, then
 * reconnects or opens a dialog. It also keeps an RPC handle table and batches player brief-info
 * requests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using UnityEngine;
using GNET;
using GNET.IO;
using UEGSC;
using GNET.Common;
using UEGSP;
using BelraVex;

public class UESession
{
    private const uint MAX_RECONNECT_TIME = 5;      //最大重连次数
    private const uint MAX_PROCL_DELAY_CNT = 30000; //处理延迟的协议最大等待的时间，30s
    /// <summary>
    /// Guards both protocol queues; AddNewProtocol, ProcessProtocols and CleanUnHandledProtocols
    /// all take it, so enqueueing and draining never interleave.
    /// </summary>
    private object mQueueLocker = new object();
    private Queue mQueNewProtocol = new Queue();        //接受到的新协议消息队列
    private Queue mQueDelayProtocol = new Queue();      //协议处理延迟的协议列表
    
    //////////////////////////////////////////////////////////

    int mCurRPC = 0;    //当前的RPC 调用号
    /// <summary>
    /// Maps handles from AddRPC to their protocols; mCurRPC is pre-incremented from 0, so handles
    /// start at 1 and 0 is left for the null case.
    /// </summary>
    Dictionary<int, Protocol> mDictRPC = new Dictionary<int, Protocol>();  //RPC调用
	/// <summary>
	/// Timeout state shared by DoOvertimeCheck, GetOvertimeCnt and Tick: curCnt grows by each
	/// Tick's reldeltime until it reaches totalCnt, and idCheck selects the reaction in
	/// OnOvertimeHappen.
	/// </summary>
	public class OvertimeCheck
	{
		public bool	check;		// true, 控制超时检测
		public uint	totalCnt;	// 超时总时间
		public uint	curCnt;		// 当前检测过的时间
		
		public int idCheck;		//检测对象的id，用于区分是那个超市检测
		public const int OT_CHALLENGE = 0;	//检测是否与服务器连接成功
		public const int OT_ENTERGAME = 1;	//检测是否进入游戏

	};
	/// <summary>
	/// Read by the connect thread's wait loop; EVENT_DELSESSION and a challenge timeout set it so
	/// the loop ends even if Connected never becomes true.
	/// </summary>
	bool	mExitConnect;	//退出连接服务器
	OvertimeCheck mOvertimeCheck = new OvertimeCheck();	//超时检测
    UECounter mCntReconnectWait;

    /// <summary>
    /// Each instance attaches its callback once here and resets idZone to 0 on the object
    /// GetInstance returns.
    /// </summary>
    public UESession()
    {
        this.NetManager = GLinkClient.GetInstance();
        NetManager.idZone = 0;
        NetManager.Attach(this.NetworkCallback);

        curSever = null;

        ReconnectTimes = 0;
    }

    ProtocolHandler mPrtclHander = new ProtocolHandler();               //所有协议的处理类

    public GLinkClient NetManager { get; set; }         //网络管理对象

    public bool Connected { get; set; }                 //是否已经登陆上LS
    public bool Broken { get; set; }                    //是否已经bNetBroken

    public Octets AccountName { get; set; }             //角色的账号
    public Octets Password { get; set; }                //密码
    public string AccountID { get; set; }               //网络登陆中使用的AccountID
    public long CharacterID { get; set; }               //当前登陆的游戏角色ID

    public UEServerInfo curSever { get; private set; }      //当前选中的服务器

    public uint ReconnectTimes { get; set; }    //当前前重连次数

    /// <summary>
    /// 登陆接口
    /// </summary>
    /// <returns>true:成功 false:失败</returns>
    public bool Open()
    {
        UELogMan.LogMsg("Session Open!", BelraVex.LoggerFile.LF_DEFAULT);
        // A connect is started only from the CLOSED link state; any other state returns false
        // without touching the link.
        if (NetManager.linkState == GLinkClient.LinkState.CLOSED)
        {
            return Connect();
        }
        return false;
    }

    //关闭网络连接
    public bool Close()
    {
        // Tears down link and polling, clears both flags and stops any timeout before discarding
        // queued protocols; ReconnectTimes is left alone, so the reconnect count survives a close.
        NetManager.Disconnect();      //断开连接
        PollIO.CloseIO();
        Broken = false;
        Connected = false;

        DoOvertimeCheck(false, 0, 0);

        CleanUnHandledProtocols();      //清理未处理的协议

        return true;
    }

    /// <summary>
    /// 网络事件的处理函数
    /// </summary>
    /// <param name="Session"></param>
    /// <param name="evt"></param>
    /// <returns>返回</returns>
    public int NetworkCallback(GNET.IO.Session Session, int evt)
    {
        switch (evt)
        {
            case GNetDef.EVENT_ADDSESSION:
                {
                    // Setting Connected ends the wait loop in ConnectThreadRun.
                    Connected = true;
                    Broken = false;                    
                }
                break;

            case GNetDef.EVENT_DELSESSION:
                {
                    BelraVex.UELogMan.LogMsg("NetworkCallback ---- GNetDef.EVENT_DELSESSION:", LoggerFile.LF_DEFAULT);
                    // Broken is acted on later, in Tick, not here.
                    Broken = true;
                    Connected = false;

                    //退出连接函数
                    mExitConnect = true;
                    CleanUnHandledProtocols();
                }
                break;

            // These events are accepted but change no state.
            case GNetDef.EVENT_ABORTSESSION:
                {
                }
                break;

            case GNetDef.EVENT_KILLSESSION:
                {
                }
                break;

            case GNetDef.EVENT_KICK_OUT:
                {
                }
                break;

            default:
                break;
        }
        // The return value is 0 for every event.
        return 0;
    }

    //连接线程
    void ConnectThreadRun()
    {
        UESession session = null;
        // Without a game the thread logs and ends without connecting.
        UEGame game = object.ReferenceEquals(UEMainFrame.Get(), null) ? null : UEMainFrame.Get().Game;
        if (game != null)
        {
            session = game.GameSession;
            // NORMAL_LOCAL takes the server chosen in the server list; any other online type takes
            // reconnectInfo.changeServerInfo.
            if (game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL)
            {
                UEServerMan server_man = UEGlobal.GetServerListMan();
                if (server_man != null)
                {
                    curSever = server_man.GetSelectServer();
                }
            }
            else
            {
                curSever = game.reconnectInfo.changeServerInfo;
            }
        }
        else
        {
            UELogMan.LogError("ConnectThreadReturn: game is null", LoggerFile.LF_DEFAULT);
            return;
        }

        if (session == null)
        {
            UELogMan.LogError("ConnectThreadReturn: session is null", LoggerFile.LF_DEFAULT);
            return;
        }

        if (curSever == null)
        {
            UELogMan.LogError("ConnectThreadReturn: curserver is null", LoggerFile.LF_DEFAULT);
            return;
        }

        mExitConnect = false;
        // A failed connect call puts the link back to CLOSED so a later Open can start again.
        if (!session.NetManager.Connect(curSever.ServerAddress, curSever.RadomPort()))
        {
            UELogMan.LogError("ConnectThreadReturn: addr " + curSever.ServerAddress + ":" + curSever.RadomPort(), LoggerFile.LF_DEFAULT);
            session.NetManager.linkState = GLinkClient.LinkState.CLOSED;
            return;
        }

        // Polls every 100 ms; only Connected (EVENT_ADDSESSION) or mExitConnect (EVENT_DELSESSION
        // or a challenge timeout) ends the wait.
        while (!Connected && !mExitConnect)
        {
            System.Threading.Thread.Sleep(100);
        }
    }

    //连接线程
    void ConnectThreadRunLS()
    {
        // Same flow as ConnectThreadRun, but connects through this instance's NetManager and skips
        // the GameSession lookup.
        UEGame game = object.ReferenceEquals(UEMainFrame.Get(), null) ? null : UEMainFrame.Get().Game;
        if (game != null)
        {
            if (game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL)
            {
                UEServerMan server_man = UEGlobal.GetServerListMan();
                if (server_man != null)
                {
                    curSever = server_man.GetSelectServer();
                }
            }
            else
            {
                curSever = game.reconnectInfo.changeServerInfo;
            }
        }
        else
        {
            UELogMan.LogError("ConnectThreadReturn: game is null", LoggerFile.LF_DEFAULT);
            return;
        }

        if (curSever == null)
        {
            UELogMan.LogError("ConnectThreadReturn: curserver is null", LoggerFile.LF_DEFAULT);
            return;
        }

        mExitConnect = false;
        if (!NetManager.Connect(curSever.ServerAddress, curSever.RadomPort()))
        {
            UELogMan.LogError("ConnectThreadReturn: addr " + curSever.ServerAddress + ":" + curSever.RadomPort(), LoggerFile.LF_DEFAULT);
            NetManager.linkState = GLinkClient.LinkState.CLOSED;
            return;
        }

        while (!Connected && !mExitConnect)
        {
            System.Threading.Thread.Sleep(100);
        }
    }

    /// <summary>
    /// 连接Login Server
    /// </summary>
    /// <returns></returns>
    bool Connect()
    {
        // Protocols and handlers are registered on every Connect, before the connect thread
        // starts.
        ProtocolList.RegisterProtocols();

        //注册协议处理回调
        mPrtclHander.RegisterPrtHandler();

		// 检测超时时间
		uint cnt;
		uint total;
		// A timeout already running is kept; only when none is active is a 20000 challenge timeout
		// armed, counted in Tick's reldeltime units. With reldeltime 33, curCnt is 19998 after 606
		// ticks and 20031 after 607, when it fires.
		if( !GetOvertimeCnt(out cnt, out total) )
			DoOvertimeCheck( true, OvertimeCheck.OT_CHALLENGE, 20000 );

        if (NetManager != null)
        {
            NetManager.ChangeState(NetManager.session, StateDef.State_LoginClient);
        } 
        
        // The blocking wait runs on this thread, so Connect returns true at once; success or
        // failure arrives later through NetworkCallback or the timeout.
        Thread t = new Thread(this.ConnectThreadRun);
        t.Start();

        return true;
    }

    /// <summary>
    /// 网络协议处理
    /// </summary>
    public void ProcessProtocols()
    {
        // With a closed link, queued protocols are discarded unhandled and the brief-info tick is
        // skipped.
        if (NetManager.linkState == GLinkClient.LinkState.CLOSED)
        {
            CleanUnHandledProtocols();      //清理未处理的协议
            return;
        }

        // The lock is held while handlers run, so AddNewProtocol blocks until the whole pass
        // finishes.
        lock (mQueueLocker)
        {
            //预先处理那些依旧没有被处理的协议
            if (mQueDelayProtocol.Count > 0)
            {
                // The count is taken before the loop so protocols deferred again are retried once
                // per call, not endlessly within one pass.
                int count = mQueDelayProtocol.Count;
                for (int i = 0; i < count; i++)
                {
                    ProtocolData protrol = mQueDelayProtocol.Dequeue() as ProtocolData;
                    int re = mPrtclHander.Process(protrol.protocal);
                    // A result of 2 keeps the protocol; any other result drops it from the queues.
                    if (re == 2)    //延迟处理
                    {
                        mQueDelayProtocol.Enqueue(protrol);
                    }
                }
            }

            //处理新协议
            while (mQueNewProtocol.Count > 0)
            {
                ProtocolData protrol = mQueNewProtocol.Dequeue() as ProtocolData;

                int re = mPrtclHander.Process(protrol.protocal);

                if (re == 2)    //延迟处理
                {                    
                    // Protocols deferred here wait for the next call, since the delay queue was
                    // already processed above.
                    mQueDelayProtocol.Enqueue(protrol);
                }
            }
        }

        TickRequestPlayerBriefInfo();
    }
    //添加服务器返回的协议
    public void AddNewProtocol(Protocol protocol)
    {
        lock (mQueueLocker)
        {
            //添加新协议到队列中
            ProtocolData prlData = new ProtocolData();
            prlData.protocal = protocol;
            prlData.receiveTime = 0;
            mQueNewProtocol.Enqueue(prlData);
        }
    }

    #region GS协议
    /// <summary>
    /// 网关的协议处理
    /// </summary>
    public bool SendGameData(UEGSCmd gsCmd)
    {
		// The session-state check is skipped only when the FUNC_GSCMD_NO_STATE_CHECK switch is on;
		// otherwise commands are sent only in the data-exchange state.
		if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_GSCMD_NO_STATE_CHECK) && !IsSessionGameState())
		{
			return false;
		}
        
        GNET.LineData lndata = new GNET.LineData();
        // The command is marshalled into LineData.command_data and sent as an ordinary protocol
        // through SendNetData.
        lndata.command_data = gsCmd.Marshal();

        bool result = SendNetData(lndata);
        return result;
	}
    #endregion

    #region gs处理
    public void OnPrtcErrorInfo(Protocol protocol)
    {
        // The caller must pass an ErrorInfo; any other type makes this cast throw.
        ErrorInfo info = (ErrorInfo)protocol;

        UELogMan.LogError("error code: " + (NET_ERROR)info.errcode + "(" + info.errcode + ")", LoggerFile.LF_DEFAULT);
        UELogMan.LogError("error des: " + info.info.ToString(), LoggerFile.LF_DEFAULT);

        switch ((NET_ERROR)info.errcode)
        {
            // These three codes go through LinkBroken(true), which can start an automatic
            // reconnect; every other code closes the session and offers only the way back to
            // login.
            case NET_ERROR.ERR_ACCOUNT_LOCKED:
            case NET_ERROR.ERR_MULTI_LOGIN:
            case NET_ERROR.ERR_NO_LINE_AVALIABLE:
                {
                    string error_des = UEGlobal.GetNetErrorMsg((NET_ERROR)info.errcode) + UEGlobal.GetString("NEWLINE") + UEGlobal.GetString("CLICK_RECONNECT");
                    LinkBroken(true, error_des);
                }
                break;
            default:
                {
                    Close();
                    string error_des = UEGlobal.GetNetErrorMsg((NET_ERROR)info.errcode) + UEGlobal.GetString("NEWLINE") + UEGlobal.GetString("CLICK_BACK_TO_LOGIN");
                    DlgFailedToLogin dlg_connect = UEGlobal.GetUIMan().OpenDialog<DlgFailedToLogin>(false);
                    if (dlg_connect != null)
                    {
                        dlg_connect.SetWaitState(DlgFailedToLogin.RECONNET_STATE.BACK_TO_LOGIN);
                        dlg_connect.SetErrorReason(error_des);
                    }
                }
                break;
        }
    }
    #endregion

    public void LinkBroken(bool disconnect, string errTip = null)
    {
        UELogMan.LogError("LinkBroken disconnect:" + disconnect, LoggerFile.LF_DEFAULT);
        // Every path starts with Close, so flags, timeout and queues are reset before any
        // reconnect or dialog.
        Close();

        if (!disconnect)
        {            
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("FAILED_TO_CONNECT"), string.Empty, null, null, null, null, false, true, false);
        }
        else
        {
            // ReconnectTimes counts from 0, so automatic attempts run at 0 through 4; after five
            // DoReconnect calls a further break opens the reconnect dialog instead. A non-empty
            // errTip replaces the default text in either dialog.
            bool reconnect = CanDoReconnect();
            if (reconnect)
            {
                if (ReconnectTimes < MAX_RECONNECT_TIME)
                {
                    DoReconnect();
                }
                else
                {
                    DlgFailedToLogin dlg_connect = UEGlobal.GetUIMan().OpenDialog<DlgFailedToLogin>(false);
                    if (dlg_connect != null)
                    {
                        dlg_connect.SetWaitState(DlgFailedToLogin.RECONNET_STATE.RECONNET);
                        dlg_connect.Reconnect();
                        string error_des = (string.IsNullOrEmpty(errTip)) ? (UEGlobal.GetString("FAILED_TO_RECONNECT")) : errTip;
                        dlg_connect.SetErrorReason(error_des);
                    }
                }
            }
            else
            {
                DlgFailedToLogin dlg_connect = UEGlobal.GetUIMan().OpenDialog<DlgFailedToLogin>(false);
                if (dlg_connect != null)
                {
                    dlg_connect.SetWaitState(DlgFailedToLogin.RECONNET_STATE.BACK_TO_LOGIN);
                    dlg_connect.Reconnect();
                    string error_des = (string.IsNullOrEmpty(errTip)) ? (UEGlobal.GetString("LINK_BROKEN_NOTIFY")) : errTip;
                    dlg_connect.SetErrorReason(error_des);
                }
            }
        }
    }
    //判断当前状态是否可以重连:游戏中的世界以及场景
    private bool CanDoReconnect()
    {
        // Reconnecting needs an unpaused frame, a game with a positive reconnect role id and the
        // GAMEGAME or RECONNECT client state; inside a newbie dungeon it is refused even then.
        if (UEMainFrame.Get() != null && !UEMainFrame.Get().AppPaused
            && UEGlobal.GetGame() != null && UEGlobal.GetGame().reconnectInfo.roleId > 0
            && (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME || UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT))
        {
            //新人副本内不允许重登
            if (UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NEWBIE)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    public void DoBackToLogin()
    {
        // Resetting the counter gives the next login the full number of automatic attempts.
        ReconnectTimes = 0;
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
        UEGlobal.GetServerListMan().ResetChangeLineInfo();
    }

    /// <summary>
    ///  是否与服务器链接断开，断开的话本地不会有任何反应。
    /// </summary>
    public bool IsDisconnect()
    {
        return NetManager.linkState == GLinkClient.LinkState.CLOSED;
    }

    public void DoReconnect()
    {
        UEGame game = UEGlobal.GetGame();
        if (game != null)
        {
            // Switching to NORMAL_LOCAL makes the next connect thread take the server from the
            // server list; flag is cleared before logout.
            game.OnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;
            game.reconnectInfo.flag = 0;
        }

        UELogMan.LogMsg("DoReconnect,set OnlineType=" + UEGlobal.GetGame().OnlineType + " time=" + UEGlobal.GetGame().GetServGMTTime(), LoggerFile.LF_DEFAULT);
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.RECONNECT);

        // The counter rises before StartReconnect; LinkBroken compares it against
        // MAX_RECONNECT_TIME.
        ReconnectTimes++;
        UELogin.Get().StartReconnect();

        UELogMan.LogMsg("Do Reconnect: " + ReconnectTimes, LoggerFile.LF_DEFAULT);
    }
    public void DoReconnectWhenBackToGame()
    {
        // Nothing happens while still connected or while the link is not CLOSED.
        if (Connected || NetManager.linkState != GLinkClient.LinkState.CLOSED)
        {
            UELogMan.LogMsg("DoReconnectWhenBackToGame--retrun: Connected: " + Connected + " linkState: " + NetManager.linkState, LoggerFile.LF_DEFAULT);
            return;
        }

        // Returning to the game starts a fresh count of attempts.
        ReconnectTimes = 0;
        bool can_reconnect = CanDoReconnect();
        if (can_reconnect)
        {
            DoReconnect();
            UELogMan.LogMsg("DoReconnectWhenBackToGame--doreconnect: canreconnect: " + can_reconnect + " linkState: " + NetManager.linkState, LoggerFile.LF_DEFAULT);
        }
        else if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME
            || UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT)
        {
			// When reconnecting is not allowed but the client was in game or reconnecting, the
			// back-to-login dialog opens; in other states only a log line is written.
			DlgFailedToLogin dlg_connect = UEGlobal.GetUIMan().OpenDialog< DlgFailedToLogin>(false);
			if (dlg_connect != null)
			{
				dlg_connect.SetWaitState(DlgFailedToLogin.RECONNET_STATE.BACK_TO_LOGIN);
				dlg_connect.SetErrorReason(UEGlobal.GetString("LINK_BROKEN_NOTIFY"));
			}
            UELogMan.LogError("DoReconnectWhenBackToGame-popup: CannotDoReconnectBroken", LoggerFile.LF_DEFAULT);
        }
        else
        {
            string role_id = string.Empty;
            if (UEGlobal.GetGame() != null)
            {
                role_id = UEGlobal.GetGame().reconnectInfo.roleId.ToString();
            }
            UELogMan.LogMsg("DoReconnectWhenBackToGame-notpopup: canreconnect: " + can_reconnect + " ClientState: " + UEMainFrame.Get().ClientState + " roleid: " + role_id, LoggerFile.LF_DEFAULT);
        }
    }

	
	//////////////////////////////////////////////////////////

	//通讯超时检测的开启，关闭, 控制 mOvertimeCheck 变量
	public void DoOvertimeCheck( bool start, int idCheck, uint time )
	{
		// Starting resets curCnt to 0 so each timeout runs its full time; stopping only clears
		// check and leaves the other fields.
		if (start) 
		{
			mOvertimeCheck.check = true;
			mOvertimeCheck.idCheck = idCheck;
			mOvertimeCheck.totalCnt = time;
			mOvertimeCheck.curCnt = 0;
		} else {
			mOvertimeCheck.check = false;
		}
	}

	//通讯超时发生函数
	private void OnOvertimeHappen()
	{
		// A challenge timeout also sets mExitConnect so the connect thread leaves its wait loop;
		// both known ids end in LinkBroken(true), and any other id does nothing.
		switch (mOvertimeCheck.idCheck) {
		case OvertimeCheck.OT_CHALLENGE:
			mExitConnect = true;		//退出继续连接服务器
			LinkBroken(true);
			break;
		case OvertimeCheck.OT_ENTERGAME:
			LinkBroken(true);
			break;
		default:
			break;
		}
	}

	//获取
	private bool GetOvertimeCnt(out uint cnt, out uint total)
	{
		// Outputs are zeroed first, so with no active check the caller gets 0, 0 and false.
		cnt = 0;
		total = 0;
		if (mOvertimeCheck.check)
		{
			cnt = mOvertimeCheck.curCnt;
			total = mOvertimeCheck.totalCnt;
			return true;
		}
		return false;
	}

	//////////////////////////////////////////////////////////

    /// <summary>
    /// 秒表
    /// </summary>
    /// <param name="reldeltime"></param>
    public void Tick(uint reldeltime)
    {
		if (mOvertimeCheck.check) 
		{
			// When the count reaches totalCnt the check is switched off before OnOvertimeHappen so
			// it fires once; the early return skips the command-cache tick and Broken check for
			// that call.
			mOvertimeCheck.curCnt += reldeltime;
			if( mOvertimeCheck.curCnt >= mOvertimeCheck.totalCnt )
			{
				mOvertimeCheck.check = false;
				OnOvertimeHappen();
				return;
			}
		}

        UEC2SCmd.GetCmdCache().Tick(reldeltime);
        // Broken comes from EVENT_DELSESSION; LinkBroken's Close clears it, so one session loss
        // triggers LinkBroken once.
        if (Broken)
        {
            LinkBroken(true);
        }
    }

    /// <summary>
    /// 网络连接是否已经链接上
    /// </summary>
    /// <returns></returns>
    public bool IsSessionGameState()
    {
        // Game state means a session exists and has reached State_DataExchgClient; Connect only
        // moves it to State_LoginClient.
        return NetManager != null && NetManager.session != null && NetManager.session.GetCurState() == StateDef.State_DataExchgClient;
    }

    /// <summary>
    /// 发送网络数据到Server
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns>true:成功 false:失败</returns>
    public bool SendNetData(Protocol protocol)
    {
        if (NetManager == null)
            return false;

        // Returns false without a NetManager; otherwise the GLinkClient result is passed through.
        return NetManager.SendProtocol(protocol);
    }
    /// <summary>
    /// Queue entry wrapping a received protocol; AddNewProtocol sets receiveTime to 0.
    /// </summary>
    private class ProtocolData
    {
        public ProtocolData()
        {

        }

        public Protocol protocal { get; set; }
        public uint receiveTime { get; set; }
    }

    #region 请求玩家信息
    /// <summary>
    /// Ids waiting to be requested on the next ProcessProtocols pass; only the keys are used.
    /// </summary>
    protected Dictionary<long, bool> mPlayerBriefInfosDic = new Dictionary<long, bool>();  
    //上次拉取玩家Brief信息时间
    protected Dictionary<long, int> mPlayerBriefInfoLastGetTimeDic = new Dictionary<long, int>();

    // 玩家信息刷新时间
    protected const int GET_PBI_SECONDS_INTERVAL = 10;

    public void RequestPlayerBriefInfo(long id)
    {
        // Id 0 is ignored, and an id already pending or requested within the interval is not
        // queued twice.
        if (id == 0)
        {
            return;
        }
        if (!mPlayerBriefInfoLastGetTimeDic.ContainsKey(id) && !mPlayerBriefInfosDic.ContainsKey(id))
        {
            mPlayerBriefInfosDic.Add(id, true);
        }
    }

    private void TickRequestPlayerBriefInfo()
    {
        if (UEGlobal.GetGame() != null)
        {
            // Entries expire when now minus their request time exceeds GET_PBI_SECONDS_INTERVAL or
            // is negative: requested at 100, an entry stays at now 110 (difference 10) and is
            // dropped at 111 (11).
            int now = UEGlobal.GetGame().GetServGMTTime();
            if (mPlayerBriefInfoLastGetTimeDic.Count > 0)
            {
                // Keys are collected first and removed afterwards, because removing from a
                // Dictionary during enumeration invalidates the enumerator.
                List<long> to_remove_PBI = new List<long>();
                Dictionary<long, int>.Enumerator enumerator = mPlayerBriefInfoLastGetTimeDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    int last_get_time = now - enumerator.Current.Value;
                    if (last_get_time > GET_PBI_SECONDS_INTERVAL || last_get_time < 0)
                    {
                        to_remove_PBI.Add(enumerator.Current.Key);
                    }
                }
                for (int i = 0; i < to_remove_PBI.Count; ++i)
                {
                    mPlayerBriefInfoLastGetTimeDic.Remove(to_remove_PBI[i]);
                }
            }
            if (mPlayerBriefInfosDic.Count > 0)
            {
                GNET.Common.LongVector role_list = new LongVector();
                Dictionary<long, bool>.Enumerator enumerator = mPlayerBriefInfosDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    long id = enumerator.Current.Key;
                    // Only ids missing from the player info cache are sent and timestamped; cached
                    // ids are dropped, and with no cache nothing is sent.
                    if (UEGlobal.GetPlayerInfoCache() != null && UEGlobal.GetPlayerInfoCache().GetPlayerInfo(id) == null)
                    {
                        role_list.Add(id);
                        mPlayerBriefInfoLastGetTimeDic.Add(id, now);
                    }
                }
                if (role_list.Count > 0)
                {
                    // All missing ids go out together in one request.
                    UEC2SDlv.GetPlayerBriefInfo(role_list);
                }
                // Pending ids are cleared whether or not they were sent, so a skipped id must be
                // requested again.
                mPlayerBriefInfosDic.Clear();
            }
        }
    }
    #endregion 请求玩家信息

    #region RPC处理函数
    ///////////////////////////////////////////////////

    /// <summary>
    /// 增加RPC调用，增加的时候如果有相同的句柄，只返回旧的调用句柄
    /// </summary>
    /// <param name="rpcPrtcl"></param>
    /// <returns></returns>
    public int AddRPC(GNET.Protocol rpcPrtcl)
    {
        // Null yields 0, which is never a real handle.
        if (rpcPrtcl == null)
            return 0;

        Dictionary<int, Protocol>.Enumerator enumerator = mDictRPC.GetEnumerator();
        // A linear scan compares with ==, so adding the same protocol again returns its existing
        // handle instead of a new one.
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value == rpcPrtcl)
            {
                return enumerator.Current.Key;
            }
        }

        //没有添加过的
        mCurRPC++;
        mDictRPC[mCurRPC] = rpcPrtcl;

        return mCurRPC;
    }

    public GNET.Protocol GetRPC(int hRPC)
    {
        Protocol rps = null;
        // An unknown handle leaves rps null, so callers get null rather than an exception.
        mDictRPC.TryGetValue(hRPC, out rps);
        return rps;
    }

    public void DeleteRPC(int hRPC)
    {
        // Removing an unknown handle does nothing; handles are not reused because mCurRPC only
        // grows.
        mDictRPC.Remove(hRPC);
    }
    ///////////////////////////////////////////////////
    #endregion RPC处理函数
    //清理未处理的协议
    private void CleanUnHandledProtocols()
    {
        // Both queues are cleared under the lock, since this can run on the network thread.
        lock (mQueueLocker)
        {
            if (mQueDelayProtocol.Count > 0)
            {
                mQueDelayProtocol.Clear();
            }
            if (mQueNewProtocol.Count > 0)
            {
                mQueNewProtocol.Clear();
            }
        }
    }
}
