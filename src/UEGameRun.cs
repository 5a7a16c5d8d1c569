using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using GNET.Rpcdata;

// The running game: the world, the host player and the host user, created when the game starts
public class UEGameRun
{
    private UEWorld mGameWorld = null;
    private UEHostPlayer mHostPlayer = null;
    private UEHostUser mHostUser = null;
    private UECamCtrlMan mCamCtrlMan = null;
    private UEInputHandlers mInputHandler = null;
    private UEKeybordInput mKeybordInput = null;
    private UEDialogMan mDialogMan = null;
    private bool mInGame = false;

    private const uint HOME_MSG_BEGIN = 400;    // 4xx: messages of the home editor

    // messages posted by input, handled at the next tick
    private Queue<UEMsg> mQueMsg = new Queue<UEMsg>();
    private Dictionary<int, MapOwnerLeague> mMapIDLeagugeOccupationID = new Dictionary<int, MapOwnerLeague>();

    public UEGameRun()
    {
        mCamCtrlMan = new UECamCtrlMan();
        mInputHandler = new UEInputHandlers();
        mKeybordInput = new UEKeybordInput();
        mDialogMan = new UEDialogMan();
    }

    public UEWorld GameWorld
    {
        get { return mGameWorld; }
    }

    public UEHostPlayer HostPlayer
    {
        get { return mHostPlayer; }
    }

    public UEHostUser HostUser
    {
        get { return mHostUser; }
    }

    public UECamCtrlMan CamCtrlMan
    {
        get { return mCamCtrlMan; }
    }

    public UEInputHandlers InputHandler
    {
        get { return mInputHandler; }
    }

    public UEDialogMan DialogMan
    {
        get { return mDialogMan; }
    }

    // map id -> the league that holds the map
    public Dictionary<int, MapOwnerLeague> MapIDLeagugeOccupationID
    {
        get { return mMapIDLeagugeOccupationID; }
    }

    // the role chosen in role select, the one that enters the game
    public NetRoleInfo SelRoleInfo { get; set; }

    /// <summary>
    /// The selected role is accepted: the host user is created and the loading screen shows until
    /// the server places the host in a world (OnCmdHstGoto).
    /// </summary>
    public void StartGame()
    {
        if (mInGame)
        {
            return;
        }
        mInGame = true;
        UEGame game = UEGlobal.GetGame();
        game.LoadType = UEGame.LOADING_TYPE.FIRST_LOGIN;
        if (SelRoleInfo != null)
        {
            game.reconnectInfo.roleId = SelRoleInfo.id;
        }

        mHostUser = new UEHostUser();
        mHostUser.Init();
        mInputHandler.Register();
        mCamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME, true);

        UEGlobal.GetUIMan().OpenDialog<DlgMain>();
        UEGlobal.GetUIMan().OpenDialog<DlgTargetMain>();
        UEGlobal.GetUIMan().OpenDialog<DlgJoystick>();
        UEGlobal.GetUIMan().OpenDialog<DlgLoading>(false);
    }

    // leaves the game: the game's dialogs close first, while the host and the parts they read on
    // closing are still there; then the world, the host and the posted messages go
    public void EndGame()
    {
        UEGlobal.GetUIMan().CloseStage(UIStage.UIStageType.Game);
        ReleaseWorld();
        if (mHostPlayer != null)
        {
            mHostPlayer.Release();
            mHostPlayer = null;
        }
        if (mHostUser != null)
        {
            mHostUser.Release();
            mHostUser = null;
        }
        if (mInGame)
        {
            mInputHandler.UnRegister();
            mInGame = false;
        }
        mQueMsg.Clear();
        UEGlobal.GetUIMan().CloseDialog<DlgLoading>();
    }

    private void ReleaseWorld()
    {
        if (mGameWorld != null)
        {
            mGameWorld.Release(false);
            mGameWorld = null;
        }
    }

    /// <summary>
    /// The server places the host in an instance: a new instance loads a new world behind the
    /// loading screen (the host's position comes with its self info).
    /// </summary>
    public void OnCmdHstGoto(UEGSS2CNotifyHostPos cmd)
    {
        if (!mInGame)
        {
            StartGame();
        }

        if (mGameWorld == null || mGameWorld.InstanceID != cmd.inst_id)
        {
            if (mGameWorld != null)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgLoading>(false);
            }
            ReleaseWorld();
            mGameWorld = new UEWorld(WorldType.WORLD_TYPE_GAME, this);
            if (!mGameWorld.Init(cmd.inst_id))
            {
                UELogMan.LogError("OnCmdHstGoto: no instance " + cmd.inst_id, LoggerFile.LF_DEFAULT);
            }

            if (mHostPlayer == null)
            {
                mHostPlayer = new UEHostPlayer(mGameWorld.GetPlayerMan());
            }
            else
            {
                mHostPlayer.PlayerMan = mGameWorld.GetPlayerMan();
            }
            mGameWorld.LoadWorld(false);
        }
    }

    /// <summary>
    /// Posts a message with up to 5 parameters, handled at the next tick.
    /// </summary>
    public void PostMessage(int msg, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        mQueMsg.Enqueue(new UEMsg((uint)msg, param0, param1, param2, param3, param4));
    }

    // the camera takes its messages, the home editor its own (a home's tap outside decoration is
    // the furniture's: a seat's use), the host the rest
    private void ProcessMessage(UEMsg msg)
    {
        if (mCamCtrlMan.ProcessMessage(msg))
        {
            return;
        }
        UEHomeCellMan homeCellMan = UEGlobal.GetHomeCellMan();
        UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
        if (msg.id == (uint)UEDEFINE.MSG_WRD.MSG_TOUCH_SELECT_FURNITUE && furnitureMan != null && mCamCtrlMan.GetCurCtrlAsHome() == null)
        {
            furnitureMan.ProcessMessage(msg);
            return;
        }
        if (msg.id >= HOME_MSG_BEGIN && homeCellMan != null)
        {
            homeCellMan.ProcessMessage(msg);
            return;
        }
        if (mHostPlayer != null)
        {
            mHostPlayer.ProcessMessage(msg);
        }
    }

    public void Tick(uint deltime)
    {
        while (mQueMsg.Count > 0)
        {
            ProcessMessage(mQueMsg.Dequeue());
        }

        if (mInGame)
        {
            mKeybordInput.Tick(deltime);
        }
        if (mGameWorld != null)
        {
            mGameWorld.Tick(deltime);
        }
        if (mHostPlayer != null && mGameWorld != null && mGameWorld.WorldLoaded)
        {
            mHostPlayer.Tick(deltime);
        }
        if (mHostUser != null)
        {
            mHostUser.Tick(deltime);
        }
        mCamCtrlMan.Tick(deltime);
    }
}
