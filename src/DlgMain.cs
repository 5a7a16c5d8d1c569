/*
 * Drives the main in-game HUD panel: it wires the HUD buttons to click handlers, keeps their
 * visibility in step with game state, and opens other dialogs on demand. OnInit registers
 * callbacks and creates two counters. Tick then calls NormalTick every tick and SlowTick each time
 * the slow counter fills. SlowTick re-reads managers from UEGlobal to refresh labels, the mutually
 * exclusive center buttons, the bag alarm, the match, mount and message indicators, and the
 * marriage nodes. OnShow rebuilds the layout, switching a large set of widgets between a reduced
 * newbie-instance view and the normal one. NormalTick consumes counters that the mount and
 * exp-speed-up clicks restart, and SetDuelLeftSec is fed from outside with a countdown.
 */
using System;
using UnityEngine;

public class DlgMain : DlgPanel
{
    public DlgButton _openMainButtons;
    public DlgButton _tabButton;
    public DlgButton _changeViewBtn;
    public DlgButton _robotBtn;
    public DlgButton _mapBtn;
    /// <summary>
    /// Shows "2.5D" or "3D", chosen by UpdateViewLabel from the saved camera mode flag.
    /// </summary>
    public UILabel _curViewLabel;
    /// <summary>
    /// Set only in OnShow, to a dungeon difficulty name, an empty string or the current server line
    /// number.
    /// </summary>
    public UILabel _line;
    /// <summary>
    /// Holds the current instance name. SlowTick refreshes it, replacing it with a homeland owner
    /// label while in a home instance.
    /// </summary>
    public UILabel _map;
    public UISprite _robotSprite;
    public DlgButton ReleaseHug;
    public DlgButton MountBtn;
    /// <summary>
    /// Cooldown overlay for the mount button. MountBtnOnClick sets its fillAmount to 1 and
    /// NormalTick drains it toward 0 while mMountCounter runs.
    /// </summary>
    public UISprite MountBtnCover;
    public DlgButton TeamMatchBtn;
    public DlgButton SkipStoryBtn;
    public DlgButton FriendBtn;
    public DlgButton MailBtn;
    /// <summary>
    /// Turned on by CheckNewMsgFlag while saved-friend or temporary chat messages are unread.
    /// </summary>
    public GameObject NewMsgFlag;
    public DlgButton BagBtn;
    public DlgLocalInfo LocalInfo;
    public DlgButton ExpCompensationBtn;
    public DlgButton BuyBackBtn;
    public DlgButton OpenServerBtn;
    /// <summary>
    /// Duel countdown label. It stays hidden until SetDuelLeftSec reports 30 seconds or less.
    /// </summary>
    public UILabel LabPKLeftTime;
    /// <summary>
    /// Indicator that SlowTick keeps active only while the host player is auto-moving.
    /// </summary>
    public GameObject _IsAutoMovingObj;
    public GameObject _TopRight;
    public GameObject _TopLeft;
    public GameObject _DownRight;
    public GameObject _DynamaicTopLeft;
    public GameObject _NewbieTopLeft;
    /// <summary>
    /// Turned on by CheckBagBtn only when the pack check for one free slot each fails, not for the
    /// softer five-slot warning.
    /// </summary>
    public GameObject _BagFullAlarm;

    /// <summary>
    /// Objects hidden in the newbie instance and shown otherwise, through ShowObjsInFirst. Null
    /// entries are skipped.
    /// </summary>
    public GameObject[] HideInFirstObjs;
    /// <summary>
    /// These three nodes each match one marriage state in SlowTick, so at most one of them is
    /// active at a time.
    /// </summary>
    public GameObject EngagedNode;
    public GameObject CancelEngagedNode;
    public GameObject DivorceNode;

    public DlgButton ExpSpeedUpBtn;
    /// <summary>
    /// Tip shown after ExpSpeedUpClick until mExpSpeedUpCounter fills. NormalTick drives it.
    /// </summary>
    public GameObject ExpSpeedUpTip;

    /// <summary>
    /// True while the bag button tween is not playing. It makes CheckBagBtn start the tween once on
    /// entering a warning state and reset it once on leaving, rather than on every slow tick.
    /// </summary>
    private bool isFirstPlaybagTween = true;
    /// <summary>
    /// Non-null only during the mount button cooldown. NormalTick sets it back to null when the
    /// counter fills.
    /// </summary>
    private UECounter mMountCounter;
    /// <summary>
    /// Tween group ID passed to both PlayTween and ResetTween for the bag button. The two calls
    /// must use the same ID to act on the same tween.
    /// </summary>
    private int bagGroupTweenId = 51;

    public DlgMain()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

        // Period 3000 is in whatever units UEGlobal.GetTickTime returns, since NormalTick advances
        // the counter by that value. It starts paused so the speed-up tip stays hidden until the
        // button is clicked.
        mExpSpeedUpCounter = new UECounter();
        mExpSpeedUpCounter.period = 3000;
        mExpSpeedUpCounter.pause = true;

        // Tick advances this counter by 1 per call, so SlowTick runs about once every
        // SLOW_TICK_FRAME_INTERNAL ticks.
        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        UEGlobal.GetUIMan().CloseDialog<DlgProgressBar>();

        // The indicator starts hidden and SlowTick turns it on once it sees the host auto-moving.
        if (null != this._IsAutoMovingObj)
        {
            this._IsAutoMovingObj.SetActive(false);
        }

        // Every registration is null-guarded, so a button left unassigned on the panel simply has
        // no handler and does not throw.
        if (null != this._openMainButtons)
        {
            this._openMainButtons.SetOnClickCallback(MainButtonsOnClick);
        }
        if (null != this._tabButton)
        {
            this._tabButton.SetOnClickCallback(TabButtonOnClick);
        }
        if (null != this._changeViewBtn)
        {
            this._changeViewBtn.SetOnClickCallback(ChangeViewOnClick);
        }
        if (null != this._robotBtn)
        {
            this._robotBtn.SetOnClickCallback(ChangeRobotState);
        }
        if (null != this._mapBtn)
        {
            this._mapBtn.SetOnClickCallback(MapButtonOnClick);
        }

        if (null != this.ReleaseHug)
        {
            this.ReleaseHug.SetOnClickCallback(ReleaseHugButtonOnClick);
        }

        if (null != this.MountBtn)
        {
            this.MountBtn.SetOnClickCallback(MountBtnOnClick);
        }

        if (null != this.TeamMatchBtn)
        {
            this.TeamMatchBtn.SetOnClickCallback(TeamMatchOnClick);
        }

        // The cover is hidden until the first mount click starts a cooldown.
        if (this.MountBtnCover != null)
        {
            this.MountBtnCover.gameObject.SetActive(false);
        }

        if (null != this.SkipStoryBtn)
        {
            this.SkipStoryBtn.SetOnClickCallback(SkipStoryBtnOnClick);
        }

        if (null != this.FriendBtn)
        {
            this.FriendBtn.SetOnClickCallback(FriendBtnOnClick);
        }

        if (null != this.MailBtn)
        {
            this.MailBtn.SetOnClickCallback(MailBtnOnClick);
        }

        if (null != this.BagBtn)
        {
            this.BagBtn.SetOnClickCallback(BagBtnOnClick);
        }
        if (null != this.ExpCompensationBtn)
        {
            this.ExpCompensationBtn.SetOnClickCallback(ExpCompensationBtnClick);
        }
        if (null != this.BuyBackBtn)
        {
            this.BuyBackBtn.SetOnClickCallback(BuyBackBtnClick);
        }
        if (null != this.OpenServerBtn)
        {
            this.OpenServerBtn.SetOnClickCallback(OpenServerBtnClick);
        }
        if (null != this.ExpSpeedUpBtn)
        {
            this.ExpSpeedUpBtn.SetOnClickCallback(ExpSpeedUpClick);
        }
        if (null != this.LabPKLeftTime)
        {
            this.LabPKLeftTime.gameObject.SetActive(false);
        }

        // These refresh the view label and center buttons immediately instead of waiting for the
        // first SlowTick.
        UpdateViewLabel();
        CheckCenterBtns();

        DlgMainTask mainTask = this.GetDialog<DlgMainTask>();
        if (null != mainTask)
        {
            mainTask.Show();
        }
    }

    void ExpCompensationBtnClick()
    {
        UEExpCompensationMan varMan = UEGlobal.GetExpCompensation();
        if (varMan != null && varMan.CanShowSmalExpBtn && !UEGlobal.IsServerCentral())//跨服判断
        {
            DlgExpCompensation dlg = UEGlobal.GetUIMan().OpenDialog<DlgExpCompensation>(false);
            if (null != dlg)
            {
                dlg.UpdateView();
            }
        }
    }

    void OpenServerBtnClick()
    {
        if (UEGlobal.GetConfig() != null)
        {
            UEGlobal.GetConfig().GameSet.hasClickOpenServerBtn = true;
            UEGlobal.GetConfig().SaveGameConfigs(true);
        }
        DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (null != dlg)
        {
            dlg.ClickTab(DlgChargeMain.ChargeTab.WELFARE);
            // The welfare dialog is fetched only after the welfare tab has been selected. The
            // open-server activity is selected only when the welfare manager has one.
            DlgWelfare welfare = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
            if (welfare != null)
            {
                UEWelfareMan man = UEGlobal.GetWelfareMan();
                if (man != null && man.GetOpenServerActivity() != null)
                {
                    welfare.SelectActivity(man.GetOpenServerActivity().GetID());
                }
            }
        }
    }

    void BuyBackBtnClick()
    {
        DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (null != dlg)
        {
            dlg.ClickTab(DlgChargeMain.ChargeTab.WELFARE);
            DlgWelfare welfare = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
            if (welfare != null)
            {
                // Selects the fixed activity ID -2 instead of asking the welfare manager for the
                // buy-back activity's ID, as the open-server handler does.
                welfare.SelectActivity(-2);
            }
        }
    }

    void ExpSpeedUpClick()
    {
        // Restarting and unpausing the counter makes NormalTick show ExpSpeedUpTip until the
        // counter fills again.
        if (mExpSpeedUpCounter != null)
        {
            mExpSpeedUpCounter.Reset(false);
            mExpSpeedUpCounter.pause = false;
        }
    }

    void BagBtnOnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if (UEGlobal.GetHostPackSet() != null)
        {
            DlgInventory inventory = UEGlobal.GetUIMan().OpenDialog<DlgInventory>();
            if (null != inventory)
            {
                if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 1, 0, false))
                {
                    inventory._tabView.SelectCell(0, true);
                }
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 0, 1, false))
                {
                    inventory._tabView.SelectCell(1, true);
                }
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(1, 0, 0, false))
                {
                    inventory._tabView.SelectCell(2, true);
                }
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 5, 0, false))
                {
                    inventory._tabView.SelectCell(0, true);
                }
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 0, 5, false))
                {
                    inventory._tabView.SelectCell(1, true);
                }
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(5, 0, 0, false))
                {
                    inventory._tabView.SelectCell(2, true);
                }
                else
                {
                    int selectedTabIndex = 0;//默认为技能书
                    if (UEGlobal.GetConfig() != null)
                    {
                        selectedTabIndex = UEGlobal.GetConfig().GetDlgIndexSetting(UEConfig.DlgSelectIndexEnum.CURINDEX_DLGINVENTORY);
                    }
                    inventory._tabView.SelectCell(selectedTabIndex, true);
                }
            }
        }
    }

    void CheckCenterBtns()
    {
        //跨服判断
        UEExpCompensationMan varMan = UEGlobal.GetExpCompensation();
        if (varMan != null && this.ExpCompensationBtn != null)
        {
            if (UEGlobal.IsServerCentral())
            {
                this.ExpCompensationBtn.Show(false);
            }
            else
            {
                this.ExpCompensationBtn.Show(varMan.CanShowSmalExpBtn);
            }
        }

        //如果跨服相关则不显示按钮
        if (this.BuyBackBtn != null)
        {
            this.BuyBackBtn.Show(!this.ExpCompensationBtn.IsShow()
                                    && UEGlobal.GetWelfareMan() != null
                                    && UEGlobal.GetWelfareMan().GetBuyBackActivity() != null
                                    && UEGlobal.GetWelfareMan().GetBuyBackActivity().HasCanShowAward()
                                    && !UEGlobal.IsServerCentral());
        }

        if (this.OpenServerBtn != null)
        {
            this.OpenServerBtn.Show(!this.ExpCompensationBtn.IsShow()
                                    && !this.BuyBackBtn.IsShow()
                                    && !UEGlobal.GetConfig().GameSet.hasClickOpenServerBtn
                                    && UEGlobal.GetWelfareMan() != null
                                    && UEGlobal.GetWelfareMan().GetOpenServerActivity() != null
                                    && UEGlobal.GetWelfareMan().GetOpenServerActivity().HasCanShowAward()
                                    && !UEGlobal.IsServerCentral());
        }
    }

    void CheckBagBtn()
    {
        if (UEGlobal.GetHostPackSet() != null && this.BagBtn != null && this._BagFullAlarm != null)
        {
            if (!UEGlobal.GetHostPackSet().CheckPackRoom(1,1,1,false))
            {
                if (isFirstPlaybagTween)
                {
                    UEUITools.PlayTween(this.BagBtn.gameObject, bagGroupTweenId, true, false);
                    isFirstPlaybagTween = false;
                }
                this._BagFullAlarm.SetActive(true);
            }
            else if (!UEGlobal.GetHostPackSet().CheckPackRoom(5, 5, 5, false))
            {
                if (isFirstPlaybagTween)
                {
                    UEUITools.PlayTween(this.BagBtn.gameObject, bagGroupTweenId, true, false);
                    isFirstPlaybagTween = false;
                }
                this._BagFullAlarm.SetActive(false);
            }
            else
            {
                if (!isFirstPlaybagTween)
                {
                    isFirstPlaybagTween = true;
                    UEUITools.ResetTween(this.BagBtn.gameObject, bagGroupTweenId, true, true);
                }
                this._BagFullAlarm.SetActive(false);
            }
        }
    }

    void FriendBtnOnClick()
    {
        // CanOperateFriend is asked before the cross-server check, so its refusal returns without
        // the cross-server notice being shown.
        if (UEGlobal.GetChatMan() == null || !UEGlobal.GetChatMan().CanOperateFriend(true))
        {
            return;
        }
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        DlgChatMain chatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        if (null != chatMain)
        {
            chatMain.SelectFriendTab(true);
        }
    }

    void MailBtnOnClick()
    {
        if (UEGlobal.GetChatMan() == null)
        {
            return;
        }
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        DlgChatMain chatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        if (null != chatMain)
        {
            chatMain.ShowMailList();
        }
    }

    public void MainButtonsOnClick()
    {
        //跨服判断
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        //鲜血战场判断
        UEDungeon varDungeon = UEGlobal.GetDungeon();
        UEWorld varWorld = UEGlobal.GetCurWorld();
        if (varDungeon != null && varWorld != null)
        {
            if (varDungeon.CurTemplID == UEBloodArenaMan.BLOOD_INSTANCE_ID || varWorld.InstanceID == UEBloodArenaMan.BLOOD_MAP_ID)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }
        UEGlobal.GetUIMan().OpenDialog<DlgMainMenu>();
    }

    public void TabButtonOnClick()
    {
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (null != gameRun)
        {
            // Only the message type matters here. All five remaining arguments are passed as zero.
            gameRun.PostMessage((int)SpecialKeyMessageTypeDef.SPECIAL_KEY_MESSAGE_TYPE_NEXT_TARGET, 0, 0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Both counters are created in OnInit. Tick and NormalTick check them for null before use.
    /// </summary>
    UECounter mSlowTickCounter;
    UECounter mExpSpeedUpCounter;

    protected override void Tick()
    {
        base.Tick();
        NormalTick();
        if (mSlowTickCounter != null)
        {
            mSlowTickCounter.IncCounter(1);
            if (mSlowTickCounter.IsFull())
            {
                mSlowTickCounter.Reset(false);
                SlowTick();
            }
        }
    }

    /// <summary>
    /// Number of Tick calls between SlowTick runs.
    /// </summary>
    const uint SLOW_TICK_FRAME_INTERNAL = 5;

    void SlowTick()
    {
        if (null != LocalInfo)
        {
            this.LocalInfo.UpdateInfo();
        }

        // 更新当前副本名称
        UEWorld world = UEGlobal.GetCurWorld();
        if (null != world)
        {
            UEInstance instancs = UEGlobal.GetInsanceConf();
            InstanceInfo instanceInfo = null != instancs ? instancs.GetInstanceInfo(world.InstanceID) : null;
            if (null != this._map && null != instanceInfo)
            {
                // Inside a home instance the map label names the owner instead of the instance. It
                // reads the owner label when the host owns the house, and otherwise formats the
                // other owner's name into the other label.
                if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
                {
                    if (UEGlobal.GetHostPlayerID() == UEGlobal.GetHomelandMan().CurrentHouseOwnerId)
                    {
                        _map.text = UEGlobal.GetString("HOME_MAP_OWNER");
                    }
                    else
                    {
                        _map.text = string.Format(UEGlobal.GetString("HOME_MAP_OTHER"), UEGlobal.GetHomelandMan().CurrentHouseOwnerName);
                    }
                }
                else if (!this._map.text.Equals(instanceInfo.Name))
                {
                    this._map.text = instanceInfo.Name;
                }
                // With showID on, the text differs from the name after the suffix is appended. The
                // next slow tick therefore rewrites the name and appends the suffix once more, so
                // the suffix does not pile up. Unlike the GetHomelandMan calls, GetConfig is not
                // null-checked here.
                if (UEGlobal.GetConfig().DebugSet.showID)
                {
                    this._map.text += "mapId:" + instanceInfo.InstID.ToString();
                }
            }
        }
        // Each check reads current manager state itself, so their order does not affect the
        // result.
        CheckCenterBtns();
        CheckBagBtn();

        CheckInstanceTime();
        CheckTeamMatch();
        CheckFriendAndMail();
        CheckBattleRecord();


        // 解绑按钮
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (null != this.ReleaseHug)
        {
            bool showReleaseHug = false;
            // Any bind mode other than BIND_NONE shows the release button. Show is called only
            // when the visibility actually changes.
            if (null != host && !host.BindMode.Equals(UEPlayerDef.BIND_MODE.BIND_NONE))
            {
                showReleaseHug = true;
            }
            if (this.ReleaseHug.IsShow() != showReleaseHug)
            {
                this.ReleaseHug.Show(showReleaseHug);
            }
        }

        if (this._IsAutoMovingObj != null)
        {
            // activeSelf is checked before SetActive so the indicator is toggled only on a change.
            if (host != null && host.IsAutoMoving())
            {
                if (!this._IsAutoMovingObj.activeSelf)
                {
                    this._IsAutoMovingObj.SetActive(true);
                }
            }
            else if (this._IsAutoMovingObj.activeSelf)
            {
                this._IsAutoMovingObj.SetActive(false);
            }
        }

        // 更新坐骑按钮
        CheckMonunt();
        //更新聊天提示
        CheckNewMsgFlag();

        // Each node is set from its own equality test, so all three turn off when the marriage
        // state matches none of them.
        if (null != host && null != this.EngagedNode)
        {
            this.EngagedNode.SetActive(host.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT);
        }

        if (null != host && null != this.CancelEngagedNode)
        {
            this.CancelEngagedNode.SetActive(host.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);
        }
        if (null != host && null != this.DivorceNode)
        {
            this.DivorceNode.SetActive(host.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
        }
    }

    void CheckFriendAndMail()
    {
        if (UEGlobal.GetMailMan() != null && UEGlobal.GetMailMan().GetNewMailNum() > 0)
        {
            ShowMailBtn(true);
        }
        else
        {
            ShowMailBtn(false);
        }
    }

    void ShowMailBtn(bool isShow)
    {
        if (null != this.MailBtn)
        {
            this.MailBtn.Show(isShow);
        }
        if (null != this.FriendBtn)
        {
            this.FriendBtn.Show(!isShow);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Without a dungeon object the whole layout refresh is skipped, including the
        // newbie-instance switch below.
        if (UEGlobal.GetDungeon() == null)
        {
            return;
        }
        SlowTick();
        UpdateRobotSprite();
        CheckInstanceTime();
        CheckTeamMatch();

        CheckMonunt();
        CheckBattleRecord();
        CheckExpSpeedUp();
        DlgSkillSequence assetDlg = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (null != assetDlg)
        {
            assetDlg.Hide();
        }

        DlgMainSkill mainSkill = this.GetDialog<DlgMainSkill>();
        if (null != mainSkill)
        {
            mainSkill.UpdateSkillBtnState(true);
        }

        DlgMainTask mainTask = this.GetDialog<DlgMainTask>();
        if (null != mainTask)
        {
            mainTask.ResetPos();
        }

        DlgWelfareBtn btn = this.GetDialog<DlgWelfareBtn>();
        if (null != btn)
        {
            btn.CheckPushWelfare();
        }

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (null != gameRun && null != gameRun.GameWorld)
        {
            UEInstance instancs = UEGlobal.GetInsanceConf();
            InstanceInfo instanceInfo = null != instancs ? instancs.GetInstanceInfo(gameRun.GameWorld.InstanceID) : null;
            if (null != this._map && null != instanceInfo)
            {
                this._map.text = instanceInfo.Name;
            }
            // For a NORMAL or TEAM dungeon, difficulty 1 to 4 picks a name and 0 clears the label.
            // Any other difficulty, or a missing config, leaves the previous text. Home instances
            // clear the label, and everywhere else it shows the current line ID.
            if (null != this._line && null != instanceInfo)
            {
                //如果是副本
                if (UEPlayerUtil.IsDungeonInstanceId(gameRun.GameWorld.InstanceID)
                    && UEGlobal.GetDungeon() != null
                    && (UEDungeon.DUNGEON_TYPE.NORMAL == UEGlobal.GetDungeon().GetDungeonType() || UEDungeon.DUNGEON_TYPE.TEAM == UEGlobal.GetDungeon().GetDungeonType()))
                {
                    DYNAMIC_INSTANCE_CONFIG dynamicConfig = UEDataUtil.GetDungeonConfig(UEGlobal.GetDungeon().CurTemplID);
                    if (dynamicConfig != null)
                    {
                        if (dynamicConfig.difficulty == 1)
                        {
                            this._line.text = UEGlobal.GetString("NORMAL");
                        }
                        else if (dynamicConfig.difficulty == 2)
                        {
                            this._line.text = UEGlobal.GetString("HARD");
                        }
                        else if (dynamicConfig.difficulty == 3)
                        {
                            this._line.text = UEGlobal.GetString("HELL");
                        }
                        else if (dynamicConfig.difficulty == 4)
                        {
                            this._line.text = UEGlobal.GetString("INFERNO");
                        }
                        else if (dynamicConfig.difficulty == 0)
                        {
                            this._line.text = String.Empty;
                        }
                    }
                }
                else if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
                {
                    this._line.text = string.Empty;
                }
                else if (UEGlobal.GetServerListMan() != null)
                {
                    this._line.text = UEGlobal.GetServerListMan().CurLineID.ToString();
                }
            }
        }

        // The newbie instance gets a reduced HUD. The top panels, buffs, chat, voice, friend, bag,
        // mail, local info and the HideInFirstObjs set are hidden, and the newbie top-left is
        // shown instead. The skill buttons are hidden only while input is locked with NeverMove.
        if (UEPlayerUtil.IsHostInNewbieInstance())
        {
            if (null != this._TopRight)
            {
                this._TopRight.SetActive(false);
            }
            if (null != this._TopLeft)
            {
                this._TopLeft.SetActive(false);
            }
            if (null != this._DynamaicTopLeft)
            {
                this._DynamaicTopLeft.SetActive(false);
            }

            if (null != this._NewbieTopLeft)
            {
                this._NewbieTopLeft.SetActive(true);
            }
            DlgExpProgress exp = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
            if (null != exp)
            {
                exp.Close();
            }
            if (UEGlobal.GetGameRun().InputHandler.NeverMove)
            {
                ShowSkillBtns(false);
            }
            DlgHostPlayerBuff hostBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
            if (null != hostBuff)
            {
                hostBuff.Hide();
            }
            DlgElsePlayerBuff elseBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
            if (null != elseBuff)
            {
                elseBuff.Hide();
            }
            DlgChatOutputMini dlgChatMini = UEGlobal.GetUIMan().GetDialog<DlgChatOutputMini>();
            if (null != dlgChatMini)
            {
                dlgChatMini.Hide();
            }
            DlgMainSendVoice dlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
            if (null != dlgMainSendVoice)
            {
                dlgMainSendVoice.Hide();
            }
            if (null != this.FriendBtn)
            {
                this.FriendBtn.Hide();
            }
            if (null != this.BagBtn)
            {
                this.BagBtn.Hide();
            }
            if (null != this.MailBtn)
            {
                this.MailBtn.Hide();
            }

            DlgLocalInfo dlgLocalInfo = UEGlobal.GetUIMan().GetDialog<DlgLocalInfo>();
            if (null != dlgLocalInfo)
            {
                dlgLocalInfo.Hide();
            }

            ShowObjsInFirst(false);
        }
        else
        {
            // 此处需要控制元素的显示
            if (null != this._TopRight)
            {
                this._TopRight.SetActive(true);
            }
            if (null != this._TopLeft)
            {
                this._TopLeft.SetActive(true);
            }
            if (null != this._DynamaicTopLeft)
            {
                this._DynamaicTopLeft.SetActive(true);
            }
            if (null != this._NewbieTopLeft)
            {
                this._NewbieTopLeft.SetActive(false);
            }
            ShowSkillBtns(true);
            DlgHostPlayerBuff hostBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
            if (null != hostBuff)
            {
                hostBuff.Show();
            }
            DlgElsePlayerBuff elseBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
            if (null != elseBuff)
            {
                elseBuff.Show();
            }
            DlgChatOutputMini dlgChatMini = UEGlobal.GetUIMan().GetDialog<DlgChatOutputMini>();
            if (null != dlgChatMini)
            {
                dlgChatMini.Show();
            }
            DlgMainSendVoice dlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
            if (null != dlgMainSendVoice)
            {
                dlgMainSendVoice.Show();
            }
            if (null != this.FriendBtn)
            {
                this.FriendBtn.Show();
            }
            if (null != this.BagBtn)
            {
                this.BagBtn.Show();
            }
            DlgLocalInfo dlgLocalInfo = UEGlobal.GetUIMan().GetDialog<DlgLocalInfo>();
            if (null != dlgLocalInfo)
            {
                dlgLocalInfo.Show();
            }
            // The exp progress bar is opened rather than just fetched, because the newbie path
            // closes it.
            DlgExpProgress exp = UEGlobal.GetUIMan().OpenDialog<DlgExpProgress>(false);
            if (null != exp)
            {
                exp.Once = false;
                exp.ShowLabelInMain(true);
            }

            ShowObjsInFirst(true);
        }
        DlgChatTip.HideTip();
        DlgMainSendVoice dlgVoice = this.GetDialog<DlgMainSendVoice>();
        if (dlgVoice != null)
        {
            dlgVoice.InitChanelUI();
        }
    }

    void ShowObjsInFirst(bool isShow)
    {
        if (HideInFirstObjs != null)
        {
            for (int i = 0; i < HideInFirstObjs.Length; i++)
            {
                if (HideInFirstObjs[i] != null)
                {
                    HideInFirstObjs[i].SetActive(isShow);
                }
            }
        }
    }

    public void ShowSkillBtns(bool isShow)
    {
        // Toggles the whole bottom-right group, which the newbie path hides while NeverMove locks
        // input.
        if (null != this._DownRight)
        {
            this._DownRight.SetActive(isShow);
        }
    }

    // 设置副本时间
    public void CheckInstanceTime()
    {
        // Newbie and task dungeons never show the timer. PVP, 3v3 arena, battle and chaos-war
        // dungeons show it only while CountDownTime is above 0. Normal, team and home-house
        // dungeons always show it, and any other type hides it. Show is called only on a change.
        DlgInstanceTime instanceTime = this.GetDialog<DlgInstanceTime>();
        if (null == instanceTime)
        {
            return;
        }
        bool isShow = false;
        if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.NEWBIE && UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.TASK)
        {
            if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP
                || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3
                || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
                || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
            {
                if (UEGlobal.GetDungeon().CountDownTime > 0)
                {
                    isShow = true;
                }
            }
            else if (UEDungeon.DUNGEON_TYPE.NORMAL == UEGlobal.GetDungeon().GetDungeonType()
                    || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM
                    || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.HOME_HOUSE)
            {
                isShow = true;
            }
        }
        if (instanceTime.IsShow() != isShow)
        {
            instanceTime.Show(isShow);
        }
    }

    void ChangeViewOnClick()
    {
        // The new mode is the negation of the saved flag, and UpdateViewLabel reads that same flag
        // to pick its text.
        UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
        if (camCtrl != null)
        {
            camCtrl.Set2DMode(!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode);
        }
    }

    void CheckBattleRecord()
    {
        DlgBattleRecord dlgBattleRecord = this.GetDialog<DlgBattleRecord>();
        if (null == dlgBattleRecord)
        {
            return;
        }
        bool isShow = false;
        // Shown only when the host is inside a BATTLE-type dungeon whose template ID equals
        // UEBattleMan.BATTLE_INSTANCEID.
        if (UEPlayerUtil.IsHostInInstance()
            && UEGlobal.GetDungeon() != null
            && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
            && UEGlobal.GetDungeon().CurTemplID == UEBattleMan.BATTLE_INSTANCEID)
        {
            isShow = true;
        }
        if (dlgBattleRecord.IsShow() != isShow)
        {
            dlgBattleRecord.Show(isShow);
        }
    }

    public void UpdateViewLabel()
    {
        UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
        if (camCtrl != null && this._curViewLabel != null)
        {
            // Requires a camera controller to exist even though only the config flag is read.
            this._curViewLabel.text = UEGlobal.GetGame().Config.GameSet.isGameCam2DMode ? "2.5D" : "3D";
        }
    }

    void ChangeRobotState()
    {
        UERobot robot = UEGlobal.GetRobot();
        if (null != robot)
        {
            bool isRobotRun = !robot.IsRunning();
            if (isRobotRun)
            {
                UEHostPlayer it = UEGlobal.GetHostPlayer();
                if (null == it)
                {
                    return;
                }
                if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstanceID == 4)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_HERE"), DlgTipMan.MessageType.ERROR);
                    return;
                }

                if (it.GetWeaponID(true) == 0)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_NO_WEAPON"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                //解绑状态不允许挂机
                if (!it.BindMode.Equals(UEPlayerDef.BIND_MODE.BIND_NONE))
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ROBOT_ERROR_BIND"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                //双人骑乘状态不允许挂机
                if (it.isRidingMultiMountWithOther())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ROBOT_ERROR_MULTI_MOUNT"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_IN_HOME"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsCurrentInHomeMap())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_IN_HOME_LAND"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                UEHostMount mount = UEGlobal.GetHostMount();
                if (mount != null && it.MountID > 0)
                {
                    mount.RequestMount((int)MountDef.MountReqType.MOUNT_REQ_TYPE_TIME_DOWN, (int)it.MountID);
                }
            }
            robot.SetRun(isRobotRun, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }
    }

    void MapButtonOnClick()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        UEInstance instancs = UEGlobal.GetInsanceConf();
        if (null == world || null == instancs)
        {
            return;
        }
        InstanceInfo instanceInfo = null != instancs ? instancs.GetInstanceInfo(world.InstanceID) : null;
        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        // The home-instance refusal is checked before the map path, so inside a home only
        // CAN_NOT_OPEN_MAP_HOME is shown.
        if (homeLandMan != null && homeLandMan.IsInHomeInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP_HOME"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (null == instanceInfo || string.IsNullOrEmpty(instanceInfo.mapPath))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().OpenDialog<DlgMap>(false);
    }

    private void ReleaseHugButtonOnClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // The bind state is checked again inside the callback, since it can change while the
        // confirmation box is open. The cancel command is sent only if the host is still bound
        // when OK is pressed.
        if (null == host || host.BindMode.Equals(UEPlayerDef.BIND_MODE.BIND_NONE))
        {
            return;
        }
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("HUG_CANCEL_NOTIFY"), String.Empty,
        delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3) 
        {
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK
                && host != null
                && !host.BindMode.Equals(UEPlayerDef.BIND_MODE.BIND_NONE))
            {
                UEC2SCmd.CmdBindPlayerCancel();
            }
        });
    }

    public void MountBtnOnClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEHostMount mount = UEGlobal.GetHostMount();
        if (null == mount || null == host)
        {
            return;
        }
        UEWorld world = UEGlobal.GetCurWorld();
        InstanceInfo instanceInfo = world != null ? world.InstInfo : null;
        // Riding is refused when there is no instance info or it forbids riding, and also during
        // the wedding parade state.
        if (instanceInfo == null || world.InstInfo.ForbidRide)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ERR_DO_MOUNT_NOT_AVAILABLE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (host.FSM.curState != null && host.FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_ERRO_PARADE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // An unmounted host with an active mount gets a mount request. A mounted host gets a
        // dismount request.
        if (host.MountID == 0 && mount.ActiveMount > 0)
        {
            mount.RequestMount((int)MountDef.MountReqType.MOUNT_REQ_TYPE_TIME_UP, (int)mount.ActiveMount);
        }
        else if (host.MountID > 0)
        {
            mount.RequestMount((int)MountDef.MountReqType.MOUNT_REQ_TYPE_TIME_DOWN, (int)host.MountID);
        }
        // The one-second cover cooldown starts after whichever branch ran, including when neither
        // sent a request.
        mMountCounter = new UECounter();
        mMountCounter.period = 1000;
        mMountCounter.Reset(false);

        if (this.MountBtnCover != null)
        {
            this.MountBtnCover.fillAmount = 1f;
            this.MountBtnCover.gameObject.SetActive(true);
        }
    }

    public void SkipStoryBtnOnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("SKIP_NEWBIE_DUNGEON"), String.Empty,
        delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
        {
            // NeverMove is cleared before leaving the instance so input is not still locked
            // afterwards.
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
                UEGlobal.GetGameRun().InputHandler.NeverMove = false;
                DlgInstanceResult.LeaveBtnOnClick();
            }
        });
    }

    public void UpdateRobotSprite()
    {
        if (null == this._robotSprite)
        {
            return;
        }
        // The sprite name reflects whether the robot is running right now. It does not follow
        // later changes by itself.
        if (UEGlobal.IsRobotRunning())
        {
            this._robotSprite.spriteName = "main_hangup_btn_down";
        }
        else
        {
            this._robotSprite.spriteName = "main_hangup_btn_up";
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        // 关闭技能组面板
        DlgSkillSequence assetDlg = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (null != assetDlg && assetDlg.IsShow())
        {
            assetDlg.Hide();
        }
        UEGlobal.GetUIMan().HideDialog<DlgExpProgress>();
    }

    private void NormalTick()
    {
        if (this.MountBtnCover != null && mMountCounter != null)
        {
            if (!mMountCounter.IsFull())
            {
                mMountCounter.IncCounter(UEGlobal.GetTickTime());
                float fillAmount = (float)(mMountCounter.period - mMountCounter.counter) / (float)(mMountCounter.period);
                if (this.MountBtnCover.fillAmount != fillAmount && fillAmount < 1f)
                {
                    this.MountBtnCover.fillAmount = fillAmount;
                }
            }
            else
            {
                this.MountBtnCover.fillAmount = 0f;
                mMountCounter = null;
                this.MountBtnCover.gameObject.SetActive(false);
            }
        }

        if (this.ExpSpeedUpTip != null && mExpSpeedUpCounter != null)
        {
            // The tip stays hidden while the counter is paused. Otherwise it shows until
            // IncCounter returns true, after which it stays hidden on later ticks.
            if (mExpSpeedUpCounter.pause || mExpSpeedUpCounter.IncCounter(UEGlobal.GetTickTime()))
            {
                ExpSpeedUpTip.SetActive(false);
            }
            else
            {
                ExpSpeedUpTip.SetActive(true);
            }
        }
    }

    void CheckMonunt()
    {
        if (this.MountBtn != null && UEGlobal.GetHostUser() != null && UEGlobal.GetHostUser().HostMount != null && UEGlobal.GetHostPlayer() != null)
        {
            int count = UEGlobal.GetHostUser().HostMount.GetCanMountNum() + UEGlobal.GetHostUser().HostMount.GetTimeActiveNum();
            if (count > 0 && !UEGlobal.GetHostPlayer().PrepareFighting && !UEGlobal.GetHostPlayer().Fighting && UEGlobal.GetCurWorld() != null && !UEGlobal.GetCurWorld().InstInfo.ForbidRide)
            {
                this.MountBtn.Show(true);
            }
            else if (UEGlobal.GetHostPlayer().isRidingMultiMountWithOther())
            {
                this.MountBtn.Show(true);
            }
            else
            {
                this.MountBtn.Show(false);
            }
        }
    }

    void CheckTeamMatch()
    {
        if (null == this.TeamMatchBtn)
        {
            return;
        }
        if ((UEGlobal.GetTeamDungeonMan() != null && !UEGlobal.GetTeamDungeonMan().IsAllUnRegister())
            || (UEGlobal.GetArenaMan() != null && !UEGlobal.GetArenaMan().GetArenaState().Equals(UEArenaMan.ArenaState.Null))
            || (UEGlobal.GetBattleMan() != null && !UEGlobal.GetBattleMan().IsAllUnRegister())
            || (UEGlobal.GetChaorsWarMan() != null && !UEGlobal.GetChaorsWarMan().IsAllUnRegister())
            || (UEGlobal.GetBloodArenaMan() != null && !UEGlobal.GetBloodArenaMan().IsAllUnRegister()))
        {
            if (!this.TeamMatchBtn.IsShow())
            {
                this.TeamMatchBtn.Show(true);
            }
        }
        else
        {
            if (this.TeamMatchBtn.IsShow())
            {
                this.TeamMatchBtn.Show(false);
            }
        }
    }

    void CheckNewMsgFlag()
    {
        if (null == this.NewMsgFlag)
        {
            return;
        }
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (null != chatMan)
        {
            // Either unread count being above zero is enough. A missing chat manager falls through
            // and hides the flag.
            if (chatMan.GetSavedFriendNewMsgNum() > 0 || chatMan.GetTempNewMsgNum() > 0)
            {
                this.NewMsgFlag.SetActive(true);
                return;
            }
        }
        this.NewMsgFlag.SetActive(false);
    }

    void TeamMatchOnClick()
    {
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
        }
        else if (UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().MatchOkInfo != null)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Match>();
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgTeamWaiting>();
        }
    }

    public void ShowChangeViewBtn(bool isShow)
    {
        if (this._changeViewBtn != null)
        {
            this._changeViewBtn.Show(isShow);
        }
    }

    public void CheckExpSpeedUp()
    {
        if (this.ExpSpeedUpBtn != null)
        {
            // A missing host player counts as not speeding up, so the button is hidden.
            bool isInSpeedUp = UEGlobal.GetHostPlayer() == null ? false : UEGlobal.GetHostPlayer().IsInExpSpeedUp();
            ExpSpeedUpBtn.Show(isInSpeedUp);
        }
    }

    /// <summary>
    /// Last seconds value applied to the label, so repeated calls with the same value do nothing.
    /// It starts at -1.
    /// </summary>
    int mPKLeftSecRec = -1;
    const int mPKLeftSecTweenTime = 30;
    const int mPKLeftSecTweenID = 80;

    public void SetDuelLeftSec(int leftsec)
    {
        if (leftsec < 0)
        {
            leftsec = -1;
            if (null != this.LabPKLeftTime && this.LabPKLeftTime.gameObject.activeSelf)
            {
                this.LabPKLeftTime.gameObject.SetActive(false);
            }
        }
        else if (this.mPKLeftSecRec != leftsec)
        {
            this.mPKLeftSecRec = leftsec;
            if (leftsec <= mPKLeftSecTweenTime)
            {
                if (null != this.LabPKLeftTime)
                {
                    this.LabPKLeftTime.gameObject.SetActive(true);
                    this.LabPKLeftTime.text = UIUtility.TimeToString(leftsec);
                }

                if (leftsec == mPKLeftSecTweenTime)
                {
                    UEUITools.PlayTween(this, mPKLeftSecTweenID, true, null);
                }
            }
        }
    }
}
