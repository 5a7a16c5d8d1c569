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

        UEGlobal.GetUIMan().OpenDialog<DlgMain>();
        UEGlobal.GetUIMan().OpenDialog<DlgLoading>(false);
    }

    // leaves the game: the world, the host and the posted messages go
    public void EndGame()
    {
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
        DlgPanel.CloseAll();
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
    /// The server places the host: a new instance loads a new world behind the loading screen; in
    /// the same instance the host only moves.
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

        if (mHostPlayer != null)
        {
            mHostPlayer.SetPos(cmd.pos);
        }
    }

    /// <summary>
    /// Posts a message with up to 5 parameters; the first names the receiver's manager (0: the host).
    /// </summary>
    public void PostMessage(int msg, int manager = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        UEMsg m = new UEMsg();
        m.id = (uint)msg;
        m.manager = manager;
        m.param1 = param1;
        m.param2 = param2;
        m.param3 = param3;
        m.param4 = param4;
        mQueMsg.Enqueue(m);
    }

    // input messages turn into the host's own or go to the camera
    private void ProcessMessage(UEMsg msg)
    {
        switch ((UEDEFINE.MSG_WRD)msg.id)
        {
            case UEDEFINE.MSG_WRD.MSG_MOVE_JOYSTICK:
                SendToHost(msg, MSG_ID.MSG_HP_PUSHMOVE);
                return;
            case UEDEFINE.MSG_WRD.MSG_JOYTAP:
                SendToHost(msg, MSG_ID.MSG_HP_JUMP);
                return;
            case UEDEFINE.MSG_WRD.MSG_TOUCH_OBJECT:
                SendToHost(msg, MSG_ID.MSG_HP_TAP);
                return;
            case UEDEFINE.MSG_WRD.MSG_MOVE_TARGET:
                SendToHost(msg, MSG_ID.MSG_HP_AUTOSELECT);
                return;
            case UEDEFINE.MSG_WRD.MSG_CAMERA_ROTATE:
                if (mCamCtrlMan.GetCurCtrlAsHome() != null)
                {
                    mCamCtrlMan.GetCurCtrlAsHome().OnCamRotate(msg);
                }
                else if (mCamCtrlMan.GetCurCtrlAsGame() != null)
                {
                    mCamCtrlMan.GetCurCtrlAsGame().OnCamRotate(msg);
                }
                return;
            case UEDEFINE.MSG_WRD.MSG_CAMERA_ZOOM:
                if (mCamCtrlMan.GetCurCtrlAsGame() != null)
                {
                    mCamCtrlMan.GetCurCtrlAsGame().OnCamZooming(msg);
                }
                return;
            default:
                break;
        }
        if (mHostPlayer != null && msg.manager == UEManager.MAN_TYPE.MAN_PLAYER)
        {
            mHostPlayer.ProcessMessage(msg);
        }
    }

    private void SendToHost(UEMsg msg, MSG_ID id)
    {
        if (mHostPlayer != null)
        {
            msg.id = (uint)id;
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
