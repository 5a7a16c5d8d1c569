/*
 * A menu of actions on one selected player: observe, friend invite or message, league, team, hug,
 * mail, engagement, duel and shared-mount invites. SetPlayer must be called after opening to set
 * mPlayerID and cache the name, and it chooses between the friend-invite and friend-message
 * buttons. Tick refreshes the engagement and mount buttons on a counter rather than every frame.
 * Most click handlers test conditions in a fixed order and show a notice for the first one that
 * fails, or else send the request and hide the menu.
 */
using UnityEngine;

public class DlgTargetMenu : DlgPanel
{
    public DlgButton _observeBtn;
    public DlgButton _friendInviteBtn;
    public DlgButton _friendMsgBtn;
    public DlgButton _leagueInviteBtn;
    public DlgButton _teamInviteBtn;
    public DlgButton _unSelectBtn;
    public DlgButton _hugBtn;
    public DlgButton _mailBtn;
    public DlgButton _engagedBtn;
    public DlgButton _pkInviteBtn;
    public DlgButton _MountInviteBtn;
    public DlgButton _MountRequestBtn;   

    private long mPlayerID;
    private string mPlayerName;

    /// <summary>
    /// Throttles Tick's button refresh; it is fed frame time in milliseconds against a period of
    /// 500.
    /// </summary>
    UECounter mCounter = new UECounter();
    /// <summary>
    /// The largest DistToHost allowed for a duel request.
    /// </summary>
    private float mDuelInvitaDist = 20f;

    #region Mono函数
    public override void OnInit()
    {
        base.OnInit();
        mCounter.period = 500;
        mCounter.pause = false;
        mCounter.Reset(true);
        // These seven buttons are wired with no null check and must be assigned; the buttons below
        // are optional.
        _observeBtn.SetOnClickCallback(OnObserverClick);
        _friendInviteBtn.SetOnClickCallback(OnFriendInviteClick);
        _friendMsgBtn.SetOnClickCallback(OnFriendMsgClick);
        _leagueInviteBtn.SetOnClickCallback(OnLeagueInviteClick);
        _teamInviteBtn.SetOnClickCallback(OnTeamInviteClick);
        _unSelectBtn.SetOnClickCallback(OnUnselectClick);
        _hugBtn.SetOnClickCallback(OnHugClick);

        if (_engagedBtn != null)
        {
            _engagedBtn.SetOnClickCallback(this.OnEngagedClick);
        }
        if (_mailBtn != null)
        {
            _mailBtn.SetOnClickCallback(this.MailBtnOnClick);
        }
        if (_pkInviteBtn != null)
        {
            _pkInviteBtn.SetOnClickCallback(this.PKInviteBtnOnClick);
        }
        if (_MountInviteBtn != null)
        {
            _MountInviteBtn.SetOnClickCallback(this.OnMountInviteClick);
        }
        if (_MountRequestBtn != null)
        {
            _MountRequestBtn.SetOnClickCallback(this.OnMountRequestClick);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Frame time goes in as whole milliseconds (0.0167 s becomes 16), measured against period
        // 500.
        if ( mCounter != null && mCounter.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            UEHostMarry hostMarry = UEGlobal.GetHostMerry();
            if (_engagedBtn != null && hostMarry != null)
            {
                _engagedBtn.Show(hostMarry.CanShowEngaged(mPlayerID, false));
            }

            if (_MountInviteBtn != null && _MountRequestBtn != null)
            {
                UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
                UEHostMount hostMount = UEGlobal.GetHostMount();

                if (hostPlayer != null && hostMount != null)
                {
                    // A host with a mount (MountID above zero) gets the invite button; otherwise
                    // it gets the request button. The two are never shown together.
                    bool bCanInvite = hostPlayer.MountID > 0;
                    _MountInviteBtn.Show(bCanInvite);
                    _MountRequestBtn.Show(!bCanInvite);

                }
            }

            mCounter.Reset(false);
        }
    }
    #endregion

    #region 事件响应
    /// <summary>
    /// 同乘邀请
    /// </summary>
    private void OnMountInviteClick()
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return;
        }
        // Sends the invite for mPlayerID and closes the menu; if there is no mount manager, the
        // menu stays open.
        hostMount.MountMultiInvite(mPlayerID);

        Hide();
    }
    /// <summary>
    /// 同乘请求
    /// </summary>
    private void OnMountRequestClick()
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return;
        }
        hostMount.MountMultiRequest(mPlayerID);

        Hide();
    }

    void MailBtnOnClick()
    {
        // The mail editor is prefilled with the id and name cached by SetPlayer.
        DlgMailEdit dlg = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>(false);
        if (dlg != null)
        {
            dlg.SetReceiver(mPlayerID, mPlayerName);
        }
        Hide();
    }
    #endregion

    public void SetPlayer(long playerID)
    {
        mPlayerID = playerID;        
        // The cached name is reused by the observe, mail and league handlers.
        mPlayerName = UEGlobal.GetPlayerName(playerID, false);

        // A missing friend manager counts as "not a friend", so the invite button shows.
        UEFriendMan.FRIEND f =  UEGlobal.GetFriendMan() != null ? UEGlobal.GetFriendMan().GetFriendByID(mPlayerID) : null;
        if (f != null)
        {
            _friendInviteBtn.Show(false);
            _friendMsgBtn.Show(true);
        }
        else
        {
            _friendInviteBtn.Show(true);
            _friendMsgBtn.Show(false);
        }
    }

    private void OnObserverClick()
    {
        // The target's name and id are stored on the observe manager before the equipment-detail
        // request is sent.
        Hide();        
        UEObserveMan.Get().Name = mPlayerName;
        UEObserveMan.Get().ObservePlayerId = mPlayerID;
        UEC2SCmd.CmdPlayerEquipDetail(mPlayerID);
    }

    private void OnFriendInviteClick()
    {
        // Friend, team and hug actions are refused with an ARENA_FORBID notice while
        // IsServerCentral is true.
        if(UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"),  DlgTipMan.MessageType.ERROR);
            return;   
        }
        
        UEC2SDlv.AddFriend(mPlayerID);
        Hide();
    }

    private void OnFriendMsgClick()
    {
        DlgChatMain.ChatWithFriend(mPlayerID);
        Hide();
    }

    private void OnLeagueInviteClick()
    {

        UELeague league = UEGlobal.GetHostLeague();
        // A null league or a league id of 0 means the host has no league.
        if (league == null || league.GetId() == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            // Without the player info cache nothing happens and the menu stays open.
            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEPlayerInfo info = UEGlobal.GetPlayerInfoCache().GetPlayerInfo(mPlayerID);
                string name = UEGlobal.GetPlayerInfoCache().GetPlayerName(mPlayerID, false);

                // A target whose cached leagueID is positive is already in a league, and the
                // notice includes its name. A target missing from the cache is treated as having
                // no league and is invited.
                if (info != null && info.leagueID > 0)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_ALREADY_IN"), name),  DlgTipMan.MessageType.ERROR);
                }
                else
                {
                    if (UEGlobal.GetLeagueMan() != null)
                    {
                        UEGlobal.GetLeagueMan().RequestLeagueInvite(mPlayerID);
                    }
                    Hide();
                }
            }
        }
    }

    private void OnTeamInviteClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"),  DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.TeamInvite(mPlayerID);
        Hide();
    }

    private void OnUnselectClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.UNSelectTarget();
        }
        Hide();
    }

    private void OnHugClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        if (host == null)
        {
            return;
        }
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"),  DlgTipMan.MessageType.ERROR);
            return;
        }
        // Host checks run first, then target checks, and each stops at the first failure with its
        // own notice. Both players need level 28 or more. The host is refused when PrepareFighting
        // is set, while the target is refused when Fighting is set.
        if (host.Level < 28)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_LOWLEVEL"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.IsDead())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_DEAD"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.IsPathMoving())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_PATHMOVING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_HUGGING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.PrepareFighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_FIGHING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.ChangedShapeConf != null && host.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_CHANGING"),  DlgTipMan.MessageType.ERROR);
            return;
        }
        
        if (host.isRidingMultiMountWithOther())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_MULTI_MOUNTING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (host.furnitureInteract != null && host.furnitureInteract.isInFurnitureInteraction())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_FURNITURE_INTERACTION"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        // The target must resolve as another player; otherwise the click silently does nothing.
        UEPlayer other = UEGlobal.GetElsePlayer(mPlayerID, 0);

        if (other == null)
        {
            return;
        }

        if (other.Level < 28)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_LOWLEVEL"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.IsDead())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_DEAD"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.IsPathMoving())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_PATHMOVING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || other.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_HUGGING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.Fighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_FIGHING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.ChangedShapeConf != null && other.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_CHANGING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        // Uses horizontal distance, for which 5 is the limit: 5.0 passes and 5.1 is too far.
        if (other.DistToHostH > 5f)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TOO_FAR"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.isRidingMultiMountWithOther())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_MULTI_MOUNTING"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        if (other.furnitureInteract != null && other.furnitureInteract.isInFurnitureInteraction())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_FURNITURE_INTERACTION"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        // All checks passed: the invite is sent, and the "request sent" text is echoed both as a
        // notice and as a system chat line.
        UEC2SCmd.CmdBindPlayerInvite(mPlayerID);

        string msg = string.Format(UEGlobal.GetString("HUG_REQUEST_SEND"), UEGlobal.GetPlayerName(mPlayerID, true));

        UEGlobal.ShowNotify(msg, DlgTipMan.MessageType.ERROR);
        UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.SYSTEM, -1, null, 0, 0, null, -1L, 0);

        Hide();

    }
    /// <summary>
    /// 订婚
    /// </summary>
    private void OnEngagedClick()
    {
        // A null marry manager skips both checks and opens nothing. A failing CanDoMarryOp(true)
        // returns early. Unlike the other actions, this handler never hides the menu.
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (hostMarry != null && !hostMarry.CanDoMarryOp(true))
        {
            return;
        }
        if (hostMarry != null && hostMarry.CanShowEngaged(mPlayerID, true))
        {
            DlgMarryEngaged dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarryEngaged>(false);
            if (dlg != null)
            {
                dlg.SetInfo(true, mPlayerID);
            }
        }
    }
    /// <summary>
    /// pk 邀请
    /// </summary>
    void PKInviteBtnOnClick()
    {
        // Both players must resolve and the special-id config must be loaded, or the click does
        // nothing.
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        UEPlayer other = UEGlobal.GetElsePlayer(mPlayerID, 0);
        if (hostPlayer == null || other == null)
        {
            return;
        }
        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg == null)
        {
            return;
        }
        UEHomeLandMan mHomelandMan = UEGlobal.GetHomelandMan();
        // Duels are refused both inside a home instance and on a home map, each with its own
        // notice.
        if (mHomelandMan != null && mHomelandMan.IsInHomeInstance())
        {            
            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANNOT_PK"),DlgTipMan.MessageType.ERROR);
            return;
        }        
        if (mHomelandMan != null && mHomelandMan.IsInHomeMap(UEGlobal.GetCurWorld().InstanceID))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_LAND_CANNOT_PK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // The level requirement comes from config and is inserted into the notice. Only the first
        // failing branch of this else-if chain is reported.
        int level = cfg.player_duel_level_req;
        if (hostPlayer.Level < level)
        {            
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUEL_HOST_LOW_LEVEL"), level), DlgTipMan.MessageType.ERROR);
        }
        else if (other.Level < level)
        {
            
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUEL_TARGET_LOW_LEVEL"), level), DlgTipMan.MessageType.ERROR);
        }
        else if (hostPlayer.DuelInfo.DuelState != UEPlayerDef.DUELSTATE.DUELSTATE_NORMAL)
        {
            
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_HOST_IN_DUEL"), DlgTipMan.MessageType.ERROR);
        }
        else if (hostPlayer.Fighting)
        {
            
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_HOST_IN_FIGHTING"), DlgTipMan.MessageType.ERROR);
        }
        else if (other.Fighting)
        {
            
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_TARGET_IN_FIGHTING"), DlgTipMan.MessageType.ERROR);
        }
        else if (!hostPlayer.CanDo(UEHostPlayer.CANDO_WORK.DUEL))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_CANNOT_DO_NOW"), DlgTipMan.MessageType.ERROR);
        }
        else if (other.DistToHost > mDuelInvitaDist)
        {
            
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_REQUEST_TWO_FAR"), DlgTipMan.MessageType.ERROR);
        }
        else if (other.isRidingMultiMountWithOther())
        {
            
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_TARGET_IN_MULTIMOUNT"), DlgTipMan.MessageType.ERROR);
        }
        else if (other.furnitureInteract != null && other.furnitureInteract.isInFurnitureInteraction())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("DUEL_TARGET_IN_FURNITURE_INTERACTION"), DlgTipMan.MessageType.ERROR);
        }

        else
        {
            // The request is sent and the menu hidden only when every check above has passed.
            UEC2SCmd.CmdDuelRequest(mPlayerID);
            Hide();
        }
    }
}
