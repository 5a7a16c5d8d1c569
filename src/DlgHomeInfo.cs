/*
 * Drives the host player's home information panel. Each time the panel is shown, it resets widgets
 * and button bindings, then reads the host's house record from the homeland manager. From that
 * record it picks one layout: central server, no house, not activated, frozen, or normal.
 * UpdateHomeInfo caches the record and its maintenance state, and the livability bars, the
 * maintenance-fund section and the board/visit section all read that cache, so it must run first.
 * Server replies arrive later through the public handlers and fill the fields that Tick reads to
 * redraw the maintenance and takeback countdowns. Visit-permission toggles and board edits are
 * sent to the server as they change.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

using UEngine;
using UEngineUI;
using UEngine.Scene;
using UEngine.Graph;

using GNET;
using S2C;

/// <summary>
/// Panel for the host's own home. Every public handler below is meant to be called with the
/// matching server reply after this panel has sent the request.
/// </summary>
public class DlgHomeInfo : DlgPanel
{
    /// <summary>
    /// Maximum length of the board text; OnHomeBoardEdit cuts longer input down to this many
    /// characters.
    /// </summary>
    private const int INPUTCHARACTERLIMIT = 100;
    /// <summary>
    /// Tween group played on the four visit-permission buttons to show their on or off look.
    /// </summary>
    private const int animGroup = 4;
    /// <summary>
    /// Tween group used to slide between the visit-settings page and the board-settings page.
    /// </summary>
    private const int animGroup2 = 3;
    /// <summary>
    /// The takeback countdown is shown only when at most this many whole days remain; with more
    /// days left, the label is cleared.
    /// </summary>
    private const int TAKE_BACK_DISPLAY_DAYS = 7;
    /// <summary>
    /// A need_charge entry whose livable_point equals this value marks the last usable livability
    /// level.
    /// </summary>
    private const int SPECIALVALUE = -1;

    public GameObject beforeGotHome_Node;
    public GameObject afterGotHome_Node;
    public GameObject beforeActive_Node;


    public UILabel homeName_Label;
    public UILabel homeLvl_label;
    public UISprite home_Icon;

    public DlgButton auction_Button;
    public DlgButton auctionInDoor_Button;
    public DlgButton navHome_Button;
    public DlgButton activeHome_Button;

    public DlgButton cancelHome_Button;
    public DlgButton goHome_Button;

    //详细
    public UILabel beforeGotHome_Label;

    //消息
    public DlgButton msgBtn;

    //计时
    public UILabel releaseHome_Label;
    public UILabel releaseLeftTime_Label;

    /// <summary>
    /// Cached house record for the host, set by UpdateHomeInfo. It is null when there is no house,
    /// the homeland manager is missing, or the lookup failed. Most sections below treat null as "no
    /// home".
    /// </summary>
    private UEHomeLandMan.HostHouseInfo homeinfo;
    public GameObject beforeHaveHome_Node;
    public UILabel beforeHaveHome_Label;

    public GameObject afterHaveHome_Node;
    public DlgButton homeRank_Button;
    //活跃度
    public UILabel livability_Label;
    public GameObject livability_Node;
    public UIProgressBar[] livability_Bars;
    public UILabel[] livabilityValue_Labels;
    public UILabel[] livabilityName_Labels;

    /// <summary>
    /// Maintenance state taken from the house record, not from the maintenance reply; mainTainState
    /// holds the reply's state. UpdateLivability, HomeBoardAndVisitSettingInit and the takeback
    /// countdown branch on this field.
    /// </summary>
    private UEHostHomeMainTainState maintainstate = UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL;

    //会客和留言板


    public GameObject visitSetting_Node;
    public GameObject homeBoardSetting_Node;

    public DlgButton visitSetting_Btn;
    public DlgButton homeBoardSetting_Btn;
    public DlgSimpleTabView visitAndHomeBoard_TabView;

    /// <summary>
    /// Tab indices of the visit/board tab view; count is the exclusive upper bound checked in
    /// SelectCellBack.
    /// </summary>
    private enum VisitAndHomeBoard
    {
        visit = 0,
        homeboard,
        count
    }


    /// <summary>
    /// Currently selected tab index. VisitSettingInit sets it to -1 so the first UpdateView call
    /// always counts as a change.
    /// </summary>
    private int curselect;
    //留言板
    public UIInput homeBoard_Input;

    public UILabel homeBoard_Label;
    public DlgButton homeBoardSure_Btn;

    /// <summary>
    /// Board text last known to match the server; OnHomeBoardBtnClick sends only when the input
    /// differs from it.
    /// </summary>
    private string homeBoard_Str;
    /// <summary>
    /// Word-filtered text from the last send. OnUpdateMsgReceive copies it into homeBoard_Str when
    /// the reply's retcode is nonzero.
    /// </summary>
    private string homeBoard_Temp_Str;

    //会客设置
    public DlgButton isFriendVisit_Btn;
    public DlgButton isLeagueVisit_Btn;
    public DlgButton isTeamMemberVisit_Btn;
    public DlgButton isOtherVisit_Btn;

    /// <summary>
    /// The four visit flags default to false here and are set to true by VisitSettingInit until the
    /// server reply overwrites them. Each toggle sends all four together.
    /// </summary>
    private bool isFriendVisit = false;
    private bool isLeagueVisit = false;
    private bool isTeamMemberVisit = false;
    private bool isOtherVisit = false;

    //养护费
    public UILabel mainTainLeftTime_Label;
	public UILabel mainTainTakeBack_Label;
	public UILabel curFund_Label;
    public UILabel needFund_Label;
	public UIProgressBar playerFund_Bar;
    public UIProgressBar needFund_bar;
    public DlgButton saveMoney_Btn;
    public DlgButton mainTainHelp_Btn;

    public GameObject warning_Node;
    public GameObject curFund_Node;
    public GameObject nextFund_Node;
    public GameObject bar_Node;

    //养护费 状态切换
    public GameObject normal_Node;
    public GameObject lowConsume_Node;
    public GameObject freeze_Node;
   
    /// <summary>
    /// True only after a maintenance reply with retcode 0 and while the home still needs upkeep;
    /// both Tick countdowns do nothing while it is false.
    /// </summary>
    private bool isMainTainNeed = false;
    private int curMainTainMoney = 0;
    private int needMainTainMoney = 0;
    /// <summary>
    /// Maintenance state from the server reply (HomeMaintainQuery_Re.statu), compared against
    /// UEHostHomeMainTainState values in UpdateMainTainInfo.
    /// </summary>
    private int mainTainState = 0;
    /// <summary>
    /// Server-time stamp, in seconds, of the next maintenance deadline; the countdown is this minus
    /// the current server stamp.
    /// </summary>
    private int maintainTimeStamp;
    /// <summary>
    /// The last displayed day/hour/minute of the maintenance countdown. Set to -1 in
    /// MainTainInfoInit so the first tick always rebuilds the label; afterwards the label is
    /// rebuilt only when a shown unit changes.
    /// </summary>
    private int maintainlastDay;
    private int maintainlastHour;
    private int maintainlastMinute;

    /// <summary>
    /// Server-time stamp, in seconds, at which a frozen home is taken back; counted down like
    /// maintainTimeStamp.
    /// </summary>
    private int maintainTakeBackTimeStamp;
    private int maintainTakeBacklastDay;
    private int maintainTakeBacklastHour;
    private int maintainTakeBacklastMinute;

    /// <summary>
    /// Minimum host level for the navigate and auction actions. GeneralInit replaces the default
    /// 100 with needLv of the first configured homeland instance when that config can be read.
    /// </summary>
    private int levelLimit = 100;
    private int livabilityDisplayLevelLimit = 4;

    /// <summary>
    /// The base show runs first, then GeneralInit resets everything, and only then
    /// UpdateHostHomeInfo fills it in. Swapping the two would let the reset hide what the update
    /// just showed.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        GeneralInit();
        UpdateHostHomeInfo();

    }



    /// <summary>
    /// Runs every frame while the panel is active. Both countdowns return early unless a
    /// maintenance reply has enabled them.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        UpdateMainTainTime();
        UpdateMainTainTakeBackTime();

    }

    /// <summary>
    /// Clears the cached house and binds button callbacks, hiding most buttons until a state method
    /// shows the right ones. If the homeland manager is missing, it returns before binding anything
    /// or resetting any node.
    /// </summary>
    private void GeneralInit()
    {
        homeinfo = null;

        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland == null)
        {
            return;
        }

        //添加事件

        if (msgBtn != null)
        {
            msgBtn.SetOnClickCallback(MsgBtnOnClick);
        }

        if (cancelHome_Button != null)
        {
            cancelHome_Button.SetOnClickCallback(OnCancelHomeButtonClick);
            cancelHome_Button.gameObject.SetActive(false);
        }

        if (goHome_Button != null)
        {
            goHome_Button.SetOnClickCallback(OnGoHomeButtonClick);
            goHome_Button.gameObject.SetActive(false);
        }

        if (navHome_Button != null)
        {
            navHome_Button.SetOnClickCallback(OnNavHomeButtonClick);
            // Inside the home instance the navigate button is hidden, since the host is already
            // there.
            if (homeland.IsInHomeInstance())
            {
                navHome_Button.gameObject.SetActive(false);
            }
            else
            {
                navHome_Button.gameObject.SetActive(true);
            }
        }

        if (activeHome_Button != null)
        {
            activeHome_Button.SetOnClickCallback(OnActiveButtonClick);
            activeHome_Button.gameObject.SetActive(false);
        }

        if (auction_Button != null)
        {
            auction_Button.SetOnClickCallback(OnAuctionButtonClick);
            auction_Button.gameObject.SetActive(false);
        }

        if (auctionInDoor_Button != null)
        {
            auctionInDoor_Button.SetOnClickCallback(OnAcutionInDoorButtonClick);
            auctionInDoor_Button.gameObject.SetActive(false);
        }

        if (homeRank_Button != null)
        {
            homeRank_Button.SetOnClickCallback(OnHomeRankButtonClick);
        }

        // All three state roots start hidden; exactly which one shows is decided later by the
        // SetXxxState methods.
        if (beforeGotHome_Node != null)
        {
            beforeGotHome_Node.gameObject.SetActive(false);
        }

        if(afterGotHome_Node != null)
        {
            afterGotHome_Node.gameObject.SetActive(false);
        }

        if(beforeActive_Node != null)
        {
            beforeActive_Node.gameObject.SetActive(false);
        }

        if(releaseLeftTime_Label != null)
        {
            releaseHome_Label.gameObject.SetActive(false);
            releaseLeftTime_Label.text = null;
        }

        // Reads the level requirement from the first homeland instance id only. If any link in the
        // config chain is missing, levelLimit keeps its previous value.
        UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf();
        if (specialConf != null)
        {
            int[] insids = UEGlobal.GetClientSpecialConf().homeLandInstanceIds;
            if (insids != null && insids.Length >= 1)
            {
                UEInstance instancenConfig = UEGlobal.GetInsanceConf();
                if (instancenConfig != null)
                {
                    InstanceInfo insInfo = instancenConfig.GetInstanceInfo(insids[0]);
                    if (insInfo != null)
                    {
                        levelLimit = insInfo.needLv;
                    }
                }
            }
        }

    }


    /// <summary>
    /// Entry point for a full refresh. It is public, so other code can call it again after the home
    /// changes. Inside UpdateHomeInfo sets homeinfo and maintainstate, which the three calls after
    /// it read, so the order must stay.
    /// </summary>
    public void UpdateHostHomeInfo()
    {
		// On the central server, home features are unavailable, so only the notice layout is shown
		// and no data or requests are made.
		if (UEGlobal.IsServerCentral())
        {
			SetInCentral();
		}else
        {
			UpdateHomeInfo();
            UpdateLivability();
            MainTainInfoInit();
            HomeBoardAndVisitSettingInit();
        }
      
    }


    /// <summary>
    /// Layout for the central server: the "before got home" root with a notice text, every action
    /// button hidden, and the detail label hidden.
    /// </summary>
    private void SetInCentral()
    {
        if (afterGotHome_Node != null)
        {
            afterGotHome_Node.SetActive(false);
        }
        if (beforeGotHome_Node != null)
        {
            beforeGotHome_Node.SetActive(true);
        }


        if (beforeActive_Node != null)
        {
            beforeActive_Node.SetActive(false);
        }
        if (navHome_Button != null)
        {
            navHome_Button.gameObject.SetActive(false);
        }
        if (activeHome_Button != null)
        {
            activeHome_Button.gameObject.SetActive(false);
        }
        if (auction_Button != null)
        {
            auction_Button.gameObject.SetActive(false);
        }
        if (auctionInDoor_Button != null)
        {
            auctionInDoor_Button.gameObject.SetActive(false);
        }

		SetIsActiveHome(false);

		if (beforeGotHome_Label != null){
			beforeGotHome_Label.gameObject.SetActive(false);
		}

		if (beforeHaveHome_Label != null) {
			beforeHaveHome_Label.text = UEGlobal.GetString("HOME_CENTRAL_NO");
		}
    }

    /// <summary>
    /// Looks up the host's house and chooses the layout. If there is no house: no-indoor layout. If
    /// the house record is NOTACTIVE: activation layout. If it is FREEZE or NORMAL: full info
    /// layout. It also fills name, type text and icon from the HOME_CONFIG and INDOOR_CONFIG
    /// records.
    /// </summary>
    private void UpdateHomeInfo()
    {
        // Reset first so a failed lookup below leaves the other sections seeing "no home" rather
        // than stale data.
        homeinfo = null;
        maintainstate = UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL;

		if (beforeHaveHome_Label != null) {
			beforeHaveHome_Label.text = UEGlobal.GetString("HOME_NORMAL_OP");
		}

		if (beforeGotHome_Label != null) {
			beforeGotHome_Label.gameObject.SetActive(true);
		}

		UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if(homeland != null)
        {
            if (homeland.IsHostHaveHome())
            {
                UEHomeLandMan.HostHouseInfo hostHomeInfo = homeland.GetHostHomeInfo();
                if (hostHomeInfo != null)
                {
                    homeinfo = hostHomeInfo;
                    maintainstate = (UEHostHomeMainTainState)hostHomeInfo.maintainstate;

                    DATA_TYPE dt;
                    // The house template (tid) gives name and icon; the indoor template
                    // (house_tid) gives the home type. If either config is missing, all three
                    // widgets are hidden.
                    HOME_CONFIG homeconfig = UEGlobal.GetDataMan().GetData((uint)homeinfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                    as HOME_CONFIG;
                    INDOOR_CONFIG homeinconfig = UEGlobal.GetDataMan().GetData((uint)homeinfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                        as INDOOR_CONFIG;

                    if(homeconfig != null && homeinconfig != null)
                    {
                        if (homeName_Label != null)
                        {
                            homeName_Label.gameObject.SetActive(true);
                            homeName_Label.text = UEGlobal.GetDataMan().GetTextByID((uint)homeconfig.house_id_name);
                        }
                        if (homeLvl_label != null)
                        {
                            homeLvl_label.gameObject.SetActive(true);
                            // The type label's string key is built from the number, e.g. home_type
                            // 2 reads key "HOME_TYPE_2".
                            homeLvl_label.text = UEGlobal.GetString("HOME_TYPE_" + homeinconfig.home_type.ToString());
                        }
                        if (home_Icon != null)
                        {
                            home_Icon.gameObject.SetActive(true);
                            UEUITools.SetSpriteName(home_Icon, UIUtility.GetIconName((uint)homeconfig.house_id_icon), UEUITools.SpriteSetType.None);
                        }
                    }
                    else
                    {
                        if(homeName_Label != null)
                        {
                            homeName_Label.gameObject.SetActive(false);
                        }
                        if(homeLvl_label != null)
                        {
                            homeLvl_label.gameObject.SetActive(false);
                        }
                        if(home_Icon != null)
                        {
                            home_Icon.gameObject.SetActive(false);
                        }
                    }

                    // Each state branch fetches the record again and logs and returns on null.
                    // Such a return skips both the layout call and SetIsActiveHome, leaving the
                    // nodes as GeneralInit left them.
                    if (maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE)
                    {
                        homeinfo = homeland.GetHostHomeInfo();
                        if (homeinfo == null)
                        {
                            BelraVex.UELogMan.LogError("Cannot Get HostHomeInfo Currectly", BelraVex.LoggerFile.LF_DEFAULT);
                            return;
                        }

                        SetFreezeState();
                        SetIsActiveHome(true);
                    }
                    else if(maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL)
                    {
                        homeinfo = homeland.GetHostHomeInfo();
                        if (homeinfo == null)
                        {
                            BelraVex.UELogMan.LogError("Cannot Get HostHomeInfo Currectly", BelraVex.LoggerFile.LF_DEFAULT);
                            return;
                        }

                        SetNormalState(homeland.IsInHomeInstance());
                        SetIsActiveHome(true);
                    }
                    else if(maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE)
                    {
                        homeinfo = homeland.GetHostHomeInfo();
                        if (homeinfo == null)
                        {
                            BelraVex.UELogMan.LogError("Cannot Get HostHomeInfo Currectly", BelraVex.LoggerFile.LF_DEFAULT);
                            return;
                        }

                        if (homeName_Label != null)
                        {
                            homeName_Label.gameObject.SetActive(false);
                        }
                        if (homeLvl_label != null)
                        {
                            homeLvl_label.gameObject.SetActive(false);
                        }
                        if (home_Icon != null)
                        {
                            home_Icon.gameObject.SetActive(false);
                        }

                        SetInActiveState();

                        SetIsActiveHome(false);
                    }
                }

            }
            else
            {
                homeinfo = null;
                maintainstate = UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL;

                SetNoIndoorState();

                SetIsActiveHome(false);


            }
        }

    }



	/// <summary>
	/// Shows exactly one of the two "have home" roots: the after-root when true, the before-root
	/// when false.
	/// </summary>
	private void SetIsActiveHome(bool isActive){
		if (beforeHaveHome_Node != null) {
			beforeHaveHome_Node.gameObject.SetActive(!isActive);
		}

		if (afterHaveHome_Node != null) {
			afterHaveHome_Node.gameObject.SetActive(isActive);
		}
	}


	/// <summary>
	/// Layout for a host with no house: the pre-home root, with only the indoor-auction button
	/// available.
	/// </summary>
	private void SetNoIndoorState(){
		if(afterGotHome_Node != null)
		{
			afterGotHome_Node.SetActive(false);
		}
		if (beforeGotHome_Node != null)
		{
			beforeGotHome_Node.SetActive(true);
		}


		if (beforeActive_Node != null)
		{
			beforeActive_Node.SetActive(false);
		}
		if(navHome_Button != null)
		{
			navHome_Button.gameObject.SetActive(false);
		}
		if(activeHome_Button != null)
		{
			activeHome_Button.gameObject.SetActive(false);
		}
		if (auction_Button != null)
		{
			auction_Button.gameObject.SetActive(false);
		}
		if (auctionInDoor_Button != null)
		{
			auctionInDoor_Button.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Layout for a house awaiting activation: the activation root and its activate button, all
	/// other actions hidden.
	/// </summary>
	private void SetInActiveState()
	{
		if (beforeGotHome_Node != null)
		{
			beforeGotHome_Node.gameObject.SetActive(false);
		}

		if(afterGotHome_Node != null)
		{
			afterGotHome_Node.gameObject.SetActive(false);
		}

		if(beforeActive_Node != null)
		{
			beforeActive_Node.gameObject.SetActive(true);
		}
		if (navHome_Button != null)
		{
			navHome_Button.gameObject.SetActive (false);
		}
		if (activeHome_Button != null)
		{
			activeHome_Button.gameObject.SetActive (true);
		}
		if (auction_Button != null)
		{
			auction_Button.gameObject.SetActive(false);
		}
		if (auctionInDoor_Button != null)
		{
			auctionInDoor_Button.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Layout for a frozen house: the info root stays visible, but navigation, activation and both
	/// auction buttons are hidden.
	/// </summary>
	private void SetFreezeState()
    {
        if(beforeGotHome_Node != null)
        {
            beforeGotHome_Node.gameObject.SetActive(false);
        }
        if(afterGotHome_Node != null)
        {
            afterGotHome_Node.gameObject.SetActive(true);
        }

        if(beforeActive_Node != null)
        {
            beforeActive_Node.gameObject.SetActive(false);
        }

        if(navHome_Button != null)
        {
            navHome_Button.gameObject.SetActive(false);
        }
        
        if(activeHome_Button != null)
        {
            activeHome_Button.gameObject.SetActive(false);
        }

        if(auction_Button != null)
        {
            auction_Button.gameObject.SetActive(false);
        }

        if(auctionInDoor_Button != null)
        {
            auctionInDoor_Button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Layout for a normal house: info root, both auction buttons, and the navigate button only
    /// when the host is outside the home instance.
    /// </summary>
    private void SetNormalState(bool isInHomeInstance)
    {
        if(beforeGotHome_Node != null)
        {
            beforeGotHome_Node.gameObject.SetActive(false);
        }

        if(afterGotHome_Node != null)
        {
            afterGotHome_Node.gameObject.SetActive(true);
        }

        if(beforeActive_Node != null)
        {
            beforeActive_Node.gameObject.SetActive(false);
        }

        if(navHome_Button != null)
        {
            if(isInHomeInstance)
            {
                navHome_Button.gameObject.SetActive(false);
            }
            else
            {
                navHome_Button.gameObject.SetActive(true);
            }
        }

        if(activeHome_Button != null)
        {
            activeHome_Button.gameObject.SetActive(false);
        }

        if(auction_Button != null)
        {
            auction_Button.gameObject.SetActive(true);
        }

        if(auctionInDoor_Button != null)
        {
            auctionInDoor_Button.gameObject.SetActive(true);
        }
    }


    void OnCancelHomeButtonClick()
    {
        
    }

    /// <summary>
    /// Checks the level limit, then needs a landmark to know where to go. The missing-house notice
    /// does not stop the method: the landmark check still runs and may show its own notice. On
    /// success it starts navigation to the house's tid and world and closes all dialogs.
    /// </summary>
    void OnNavHomeButtonClick()
    {
        if (UEGlobal.GetHostPlayerLevel() < levelLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_ACTION_LEVEL_LIMIT"), levelLimit), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland != null)
        {
            if (!homeland.IsHostHaveHome())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_HOUSE"), DlgTipMan.MessageType.ERROR);
            }

            if (homeland.IsHostHaveLandMark())
            {
                UEHomeLandMan.HostHouseInfo hostHomeInfo = homeland.GetHostHomeInfo();
                if (hostHomeInfo != null)
                {
                    homeland.NavToHome((uint)hostHomeInfo.tid, hostHomeInfo.world_id);
                    CloseAll();
                }

            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_LANDMARK"), DlgTipMan.MessageType.ERROR);

            }


        }
    }

    /// <summary>
    /// Sends the enter-home command with the host's own id and closes all dialogs; without a house
    /// it only shows a notice.
    /// </summary>
    void OnGoHomeButtonClick()
    {
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland != null)
        {
            if (homeland.IsHostHaveHome())
            {
                UEC2SCmd.EnterHome(UEGlobal.GetHostPlayerID());
                CloseAll();
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_HOUSE"), DlgTipMan.MessageType.ERROR);

            }
        }
    }


    /// <summary>
    /// Runs three checks in order: the level limit, then the central server, then
    /// homeland.CanHostBidHouse(true). Only when all three pass does it open the auction filter
    /// dialog.
    /// </summary>
    void OnAuctionButtonClick()
    {
        if (UEGlobal.GetHostPlayerLevel() < levelLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_ACTION_LEVEL_LIMIT"), levelLimit), DlgTipMan.MessageType.ERROR);
            return;
        }

		if (UEGlobal.IsServerCentral()) {
			UEGlobal.ShowNotify (UEGlobal.GetString ("HOME_CENTRAL_NO"), DlgTipMan.MessageType.ERROR);
			return;
		}
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if (homeland != null)
        {
            if (homeland.CanHostBidHouse(true))
            {
				UIManager.Instance.OpenDialog<DlgHomeAuctionFilter>();
            }
        }
    }

    /// <summary>
    /// Opens the ranks dialog and then selects the home rank list in the list dialog. Selection
    /// happens only if that list dialog exists after the open.
    /// </summary>
    private void OnHomeRankButtonClick()
    {
        DlgRanksMain rankMainDlg = UIManager.Instance.OpenDialog<DlgRanksMain>();
        DlgRanksList rankDlg = UIManager.Instance.GetDialog<DlgRanksList>();
        if (rankDlg != null)
        {
            rankDlg.SelectRank(DlgRanksList.RankType.HOME_SUIT_RANK, 0);
        }
    }

    /// <summary>
    /// Same level and central-server checks as the auction button, but it opens the indoor purchase
    /// dialog with no further homeland check.
    /// </summary>
    void OnAcutionInDoorButtonClick()
    {
        if (UEGlobal.GetHostPlayerLevel() < levelLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_ACTION_LEVEL_LIMIT"), levelLimit), DlgTipMan.MessageType.ERROR);
            return;
        }

		if (UEGlobal.IsServerCentral()) {
			UEGlobal.ShowNotify (UEGlobal.GetString ("HOME_CENTRAL_NO"), DlgTipMan.MessageType.ERROR);
			return;
		}

		UIManager.Instance.OpenDialog<DlgHomeAuctionFilterBuy>();
    }



    /// <summary>
    /// Draws the livability section from the cached house. Each entry of need_charge holds a
    /// livable_point threshold and a nameId. The current level is the entry just below the first
    /// threshold above livability. Bars before the level's bar are full, the level's bar is partly
    /// filled, and later bars are hidden. The section is hidden when there is no house, the house
    /// is not activated, or HOME_CONFIG is missing. It returns without drawing when livability is
    /// negative.
    /// </summary>
    private void UpdateLivability()
    {
        if (livability_Node == null || livability_Label == null)
        {
            return;
        }

        if(livability_Bars == null || livabilityValue_Labels == null || livabilityName_Labels == null)
        {
            return;
        }

        if(homeinfo != null && maintainstate != UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE)
        {
            livability_Node.gameObject.SetActive(true);

            DATA_TYPE dt;
            HOME_CONFIG homeconfig = UEGlobal.GetDataMan().GetData((uint)homeinfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                    as HOME_CONFIG;
            HOME_LIVABLE_LEVEL_CONFIG levelconfig = null;
            float livability = homeinfo.livability;
            if(livability < 0)
            {
                return;
            }

            livability_Label.text = livability.ToString("0");

            if(homeconfig != null)
            {
                levelconfig = UEGlobal.GetDataMan().GetData(homeconfig.livable_level_config, ID_SPACE.ID_SPACE_CONFIG, out dt) 
                    as HOME_LIVABLE_LEVEL_CONFIG;
            }
            else
            {
                livability_Node.gameObject.SetActive(false);
                return;
            }
               

            if (levelconfig != null)
            {
                // 1000 means "no threshold above livability found". It is replaced later by the
                // special-max or over-max handling.
                int curLevelIndex = 1000;
                int curMax = 0;
                int curLevelNum = 1;
                int maxLevelIndex = levelconfig.need_charge.Length - 1;
                bool isSpecialMax = false;

                bool isMax = false;
                bool isOverMax = false;
                bool isInit = false;

                // Finds the last entry marked with SPECIALVALUE. That index becomes the top level,
                // and the entries from there on are never reached as normal levels.
                for (int i = 0; i < levelconfig.need_charge.Length; i++)
                {
                    if(levelconfig.need_charge[i].livable_point == SPECIALVALUE)
                    {
                        maxLevelIndex = i;
                        isSpecialMax = true;
                    }
                }

                if(isSpecialMax)
                {
                    // A marker at index 0 leaves no level below it, so the method logs and draws
                    // nothing more.
                    if(maxLevelIndex < 1)
                    {
                        BelraVex.UELogMan.LogError("The max livability level is found wrong in the HOME_LIVABLE_LEVEL_CONFIG and the max level is  "
                            + maxLevelIndex, BelraVex.LoggerFile.LF_DEFAULT);
                        return;
                    }
                }

                // Index 0 is skipped, so the first level's bar starts from 0. Example: thresholds
                // [0,100,300,600] with livability 150 stop at i=2, which gives curLevelNum 300,
                // curMax 100 and curLevelIndex 1. A marker entry (-1) never matches, because
                // livability is at least 0 here.
                for(int i=1;i<levelconfig.need_charge.Length;i++)
                {

                    if (livability < levelconfig.need_charge[i].livable_point)
                    {
                        curLevelNum = levelconfig.need_charge[i].livable_point;

                        if(i == 1)
                        {
                            curMax = 0;
                        }
                        else
                        {
                            curMax = levelconfig.need_charge[i - 1].livable_point;
                        }
                        curLevelIndex = i - 1;
                        break;
                    }
                }

                // Example of the special case: thresholds [0,100,300,-1] with livability 500 find
                // no match, so curLevelIndex is 1000. The special case then clamps it to 2 and
                // sets isMax. With livability 200, curLevelIndex is 1, which is below 2, so the
                // normal path draws it.
                if(isSpecialMax && curLevelIndex >= maxLevelIndex - 1)
                {
                    //特殊的最高等级
                    curLevelIndex = maxLevelIndex - 1;
                    isMax = true;
                }
                else if (curLevelIndex == 1000)
                {
                    curLevelIndex = levelconfig.need_charge.Length - 1;
                    //到达最高沁园值
                    isOverMax = true;
                    int barsLen = livability_Bars.Length;
                    if(barsLen <= levelconfig.need_charge.Length && levelconfig.need_charge.Length >= 2)
                    {
                        curLevelNum = levelconfig.need_charge[barsLen - 1].livable_point;
                        curMax = levelconfig.need_charge[barsLen - 2].livable_point;
                    }
                    
                }

                // Works out to finalBarIndex = curLevelIndex modulo the bar count. Example: with 4
                // bars, index 1 gives start 2 and final 1; index 3 gives start 0 and final 3;
                // index 5 gives final 1. The levels therefore wrap around the bars.
                int startBarIndex = (curLevelIndex + 1)%livability_Bars.Length;
                int finalBarIndex = 100;
                if (startBarIndex > 0)
                {
                    finalBarIndex = startBarIndex - 1;
                }
                else
                {
                    finalBarIndex = livability_Bars.Length - 1;
                }

                for(int i =0; i< livability_Bars.Length; i++)
                {
                    if (livability_Bars[i] != null)
                    {
                        if(isMax)
                        {
                            if(i<=finalBarIndex)
                            {
                                livability_Bars[i].gameObject.SetActive(true);
                                livability_Bars[i].value = 1;
                            }
                            else
                            {
                                livability_Bars[i].gameObject.SetActive(false);
                            }
                        }
                        else if(isOverMax)
                        {
                            if(i <= finalBarIndex)
                            {
                                livability_Bars[i].gameObject.SetActive(true);
                                livability_Bars[i].value = 1;
                            }
                            else
                            {
                                livability_Bars[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            // In the normal case the partial fill is (livability - curMax) /
                            // curLevelNum. For the 150 example this is (150-100)/300, about 0.17,
                            // drawn on bar 1 after a full bar 0.
                            if (i < finalBarIndex)
                            {
                                livability_Bars[i].gameObject.SetActive(true);
                                livability_Bars[i].value = 1;
                            }
                            else if(i == finalBarIndex)
                            {
                                livability_Bars[i].gameObject.SetActive(true);
                                livability_Bars[i].value = (livability - curMax) / (curLevelNum);
                            }
                            else
                            {
                                livability_Bars[i].gameObject.SetActive(false);
                            }
                        }
                    }
                      
                }

                // Only the label on the final bar is ever visible. In the normal case it shows the
                // points still needed, curLevelNum - livability (300-150 = 150 in the example). At
                // over-max it shows the reach-limit text. At special max all of them are hidden.
                for (int i = 0; i < livabilityValue_Labels.Length;i++ )
                {
                    if(livabilityValue_Labels[i] != null)
                    {
                        if (isMax)
                        {
                            if (i == finalBarIndex)
                            {
                                livabilityValue_Labels[i].gameObject.SetActive(false);
                                livabilityValue_Labels[i].text = null;
                            }
                            else
                            {
                                livabilityValue_Labels[i].gameObject.SetActive(false);
                            }
                        }
						else if(isOverMax){
							if (i == finalBarIndex)
							{
								livabilityValue_Labels[i].gameObject.SetActive(true);
								livabilityValue_Labels[i].text = UEGlobal.GetString("HOME_REACHLIMIT");
							}
							else
							{
								livabilityValue_Labels[i].gameObject.SetActive(false);


							}
						}
                        else
                        {
                            if (i == finalBarIndex)
                            {
                                livabilityValue_Labels[i].gameObject.SetActive(true);
                                livabilityValue_Labels[i].text = string.Format(UEGlobal.GetString("HOME_UPDATELIVE"), (curLevelNum - livability).ToString("0")); ;
                            }
                            else
                            {
                                livabilityValue_Labels[i].gameObject.SetActive(false);
                                

                            }
                        }
                    }
                }

                // The final bar's name label shows the nameId of the level reached. At special max
                // it is shown only while curLevelIndex + 1 is still inside need_charge.
                for (int i = 0; i < livabilityName_Labels.Length;i++ )
                {
                    if(livabilityName_Labels[i] != null)
                    {
                        if(isMax)
                        {
                            if (i == finalBarIndex && curLevelIndex + 1 < levelconfig.need_charge.Length)
                            {
                                livabilityName_Labels[i].gameObject.SetActive(true);
                                livabilityName_Labels[i].text = UEGlobal.GetDataMan().GetTextByID((uint)levelconfig.need_charge[curLevelIndex].nameId);
                            }
                            else
                            {
                                livabilityName_Labels[i].gameObject.SetActive(false);

                            }
                        }
                        else
                        {
                            if (i == finalBarIndex)
                            {
                                livabilityName_Labels[i].gameObject.SetActive(true);
                                livabilityName_Labels[i].text = UEGlobal.GetDataMan().GetTextByID((uint)levelconfig.need_charge[curLevelIndex].nameId);
                            }
                            else
                            {
                                livabilityName_Labels[i].gameObject.SetActive(false);


                            }
                        }
                       
                    }
                }
            }
        }
        else
        {
            livability_Node.gameObject.SetActive(false);
            livability_Label.text = null;
        }
    }

    /// <summary>
    /// Only sends the activation command; the panel itself is not refreshed here.
    /// </summary>
    void OnActiveButtonClick()
    {
        UEC2SCmd.HomeLandMarkActive();
    }

    /// <summary>
    /// Requests the visitor messages for the host's own home (host id as both owner and requester),
    /// then opens the board dialog in its "opened from home info" mode.
    /// </summary>
    private void MsgBtnOnClick()
    {
        UEC2SDlv.GetHomeVisitorMessage(UEGlobal.GetHostPlayerID(), UEGlobal.GetHostPlayerID());


        DlgHomeBoard boardDlg = UEGlobal.GetUIMan().OpenDialog<DlgHomeBoard>();
        if (boardDlg != null)
		{
			boardDlg.Init(DlgHomeBoard.OpenType.ByHomeInfoBtn);
        }
    }


    //养护费设置


    private void MainTainInfoInit()
    {
        mainTainState = 0;
        if(playerFund_Bar != null)
        {
            playerFund_Bar.value = 0;
        }
        if(needFund_bar != null)
        {
            needFund_bar.value = 0;
        }

        if(mainTainTakeBack_Label != null)
        {
            mainTainTakeBack_Label.text = null;
        }
        if(mainTainLeftTime_Label != null)
        {
            mainTainLeftTime_Label.text = null;
        }

        if(curFund_Label != null)
        {
            curFund_Label.text = null;
        }

        if(needFund_Label != null)
        {
            needFund_Label.text = null;
        }
        if(mainTainHelp_Btn != null)
        {
            mainTainHelp_Btn.SetOnClickCallback(OnMainTainHelpBtnClick);
        }
        if(saveMoney_Btn != null)
        {
            saveMoney_Btn.SetOnClickCallback(OnSaveMoneyBtnClick);
            saveMoney_Btn.gameObject.SetActive(false);
        }

        if(warning_Node != null)
        {
            warning_Node.gameObject.SetActive(false);
        }
        if(curFund_Node != null)
        {
            curFund_Node.gameObject.SetActive(false);
        }
        if(nextFund_Node != null)
        {
            nextFund_Node.gameObject.SetActive(false);
        }
        if(bar_Node != null)
        {
            bar_Node.gameObject.SetActive(false);
        }

        maintainlastDay = -1;
        maintainlastHour = -1;
        maintainlastMinute = -1;

        maintainTakeBacklastDay = -1;
        maintainTakeBacklastHour = -1;
        maintainTakeBacklastMinute = -1;

        curMainTainMoney = 0;
        isMainTainNeed = false;
        // No request is made for a house that is not activated or when there is no house, so the
        // section stays empty and both countdowns stay off.
        if(maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE || homeinfo == null)
        {
            return;
        }

        UEC2SDlv.RequestMainTainInfo();
    }

    /// <summary>
    /// Handles the maintenance query reply. A nonzero retcode turns the countdowns off. Otherwise
    /// it stores money, next cost, both deadlines and the reply's state, redraws, and shows the
    /// save button.
    /// </summary>
    public void OnMainTainInfoUpdate(HomeMaintainQuery_Re cmd)
    {
        if(cmd == null)
        {
            return;
        }
        if(cmd.retcode != 0)
        {
            isMainTainNeed = false;
            return;
        }

        isMainTainNeed = true;
        curMainTainMoney = cmd.money;
        needMainTainMoney = cmd.next_maintain_money;
        maintainTimeStamp = cmd.time;
        maintainTakeBackTimeStamp = cmd.takeback_time;
        mainTainState = cmd.statu;

        UpdateMainTainInfo();

        if(saveMoney_Btn != null)
        {
            saveMoney_Btn.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Handles the reply to a deposit. Success clears the maintenance red point. The money shown is
    /// taken from the reply either way before the redraw.
    /// </summary>
    public void OnMainTainChangeMoneyRe(UEGSS2CHomeMainTainChangeMoneyRe cmd)
    {
        if(cmd == null)
        {
            return;
        }
        
        if(cmd.result)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.HomeMainTain, false);
        }
        curMainTainMoney = cmd.money;

        UpdateMainTainInfo();
    }

    /// <summary>
    /// Redraws the fund section from the stored reply values, and only when the host has both a
    /// house and a landmark. The state nodes follow mainTainState. NOTACTIVE hides them all and
    /// stops the countdowns; a value matching no case leaves them unchanged and continues.
    /// </summary>
    private void UpdateMainTainInfo()
    {
        if(homeinfo == null)
        {
            return;
        }

        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if(homeland == null)
        {
            return;
        }

        if(!homeland.IsHostHaveHome())
        {
            isMainTainNeed = false;
            return;
        }

        if(homeland.IsHostHaveLandMark())
        {
            DATA_TYPE dt;
            INDOOR_CONFIG homeconfig = UEGlobal.GetDataMan().GetData((uint)homeinfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                    as INDOOR_CONFIG;
            if(homeconfig == null)
            {
                return;
            }
            int investLimitMoney = homeconfig.investment_upperlimit;
            switch ((UEHostHomeMainTainState)mainTainState)
            {
                case UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL:
                    if(normal_Node != null)
                    {
                        normal_Node.gameObject.SetActive(true);
                    }
                    if(freeze_Node != null)
                    {
                        freeze_Node.gameObject.SetActive(false);
                    }
                    if(lowConsume_Node != null)
                    {
                        lowConsume_Node.gameObject.SetActive(false);
                    }
                    break;
                case UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE:
                    if(normal_Node != null)
                    {
                        normal_Node.gameObject.SetActive(false);
                    }
                    if(freeze_Node != null)
                    {
                        freeze_Node.gameObject.SetActive(true);
                    }
                    if(lowConsume_Node != null)
                    {
                        lowConsume_Node.gameObject.SetActive(false);
                    }
                    break;
                case UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE:
                    if (normal_Node != null)
                    {
                        normal_Node.gameObject.SetActive(false);
                    }
                    if (freeze_Node != null)
                    {
                        freeze_Node.gameObject.SetActive(false);
                    }
                    if (lowConsume_Node != null)
                    {
                        lowConsume_Node.gameObject.SetActive(false);
                    }
                    isMainTainNeed = false;
                    return;
            }
            if(curFund_Node != null)
            {
                curFund_Node.gameObject.SetActive(true);
            }
            if(nextFund_Node != null)
            {
                nextFund_Node.gameObject.SetActive(true);
            }
            if(bar_Node != null)
            {
                bar_Node.gameObject.SetActive(true);
            }
            if(curFund_Label != null)
            {
                // Current-fund text is the prefix followed by "current/upper limit", e.g. 300 of a
                // 1000 limit reads "…300/1000".
                string text = UEGlobal.GetString("HOME_MAINTAIN_CURFUND")
                                        + curMainTainMoney.ToString()
                                        + "/" + investLimitMoney;
                curFund_Label.text = text;
            }
            if(needFund_Label != null)
            {
                // The warning variant of the next-cost text is used when the current fund is below
                // the next charge.
                if (curMainTainMoney < needMainTainMoney)
                {
                    needFund_Label.text = string.Format(UEGlobal.GetString("HOME_MAINTAIN_NEXTFUND_WARNING"), needMainTainMoney);
                }
                else
                {
                    needFund_Label.text = string.Format(UEGlobal.GetString("HOME_MAINTAIN_NEXTFUND"), needMainTainMoney);
                }
                
            }
            // Both bars are fractions of the upper limit, e.g. need 500 and current 300 of 1000
            // give 0.5 and 0.3. A zero limit leaves the bars at the 0 set in MainTainInfoInit.
            if (investLimitMoney != 0)
            {
                float needValue = (float)needMainTainMoney / (float)investLimitMoney;
                float curValue = (float)curMainTainMoney / (float)investLimitMoney;

                if (needFund_bar != null && playerFund_Bar != null)
                {
                    needFund_bar.value = needValue;
                    playerFund_Bar.value = curValue;
                }
            }
        }
        else if(mainTainState == (int)UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE)
        {
            isMainTainNeed = false;
        }
    }

    /// <summary>
    /// Works out the deposit range and opens the deposit dialog. The maximum is the smaller of the
    /// room left under the upper limit and the host's count of item 2523. The minimum is the
    /// shortfall to the next charge, or 1 when there is none. Example: limit 1000, current 300,
    /// need 500, 800 held gives room 700, min 200, max 700.
    /// </summary>
    private void OnSaveMoneyBtnClick()
    {
        UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
        if(homeland == null)
        {
            return;
        }
        UEHomeLandMan.HostHouseInfo hostHomeInfo = homeland.GetHostHomeInfo();
        if (hostHomeInfo == null)
        {
            return;
        }
        if(homeland.IsHostHaveLandMark())
        {
            DATA_TYPE dt;
            INDOOR_CONFIG homeconfig = UEGlobal.GetDataMan().GetData((uint)hostHomeInfo.house_tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                    as INDOOR_CONFIG;
            if(homeconfig == null)
            {
                return;
            }
            int limitValue = homeconfig.investment_upperlimit;
            int curCanSave = limitValue - curMainTainMoney;
            int playerFundMoney = UEGlobal.GetHostPackSet().GetItemNum(2523, true);
            int minSaveNum = (needMainTainMoney - curMainTainMoney) > 0 ? (needMainTainMoney - curMainTainMoney) : 0;



            int maxSaveNum = curCanSave;
            if(playerFundMoney < curCanSave)
            {
                maxSaveNum = playerFundMoney;
            }
            else
            {
                maxSaveNum = curCanSave;
            }
            //判断是否满
            if(curCanSave == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_SAVEMONEY_ZERO"), DlgTipMan.MessageType.ERROR);
                return;
            }
            if(minSaveNum == 0)
            {
                minSaveNum += 1;
            }
            //判断余额是否足够
            if(playerFundMoney < minSaveNum)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT2"), "",
                    new DlgMsgBox.DelegateMsgBox(UEHomeLandMan.GoToHomeCashWelfarePage));
                return;
            }
            // When the room left is smaller than the shortfall, the method returns with no dialog
            // and no notice.
            if(maxSaveNum < minSaveNum)
            {
                return;
            }

            DlgHomeMainTenanceDeposit mainTainSetDlg = UIManager.Instance.OpenDialog<DlgHomeMainTenanceDeposit>();
            if (mainTainSetDlg != null)
            {
                mainTainSetDlg.SetInfo(minSaveNum, maxSaveNum);
            }
        }


    }

    private void OnMainTainHelpBtnClick()
    {
        UIManager.Instance.OpenDialog<DlgHomeMainTenanceHelp>();
    }

    /// <summary>
    /// Message-box callback that sends a deposit when OK is pressed. info1 must be a boxed int:
    /// unboxing null throws NullReferenceException, and any other type throws InvalidCastException.
    /// </summary>
    private void OnConfirmClick(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
     {
         if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
         {
             int saveMoney = (int)info1;
             UEC2SCmd.HomeMainTainSaveMoney(saveMoney);
         }

     }

    /// <summary>
    /// Redraws the maintenance countdown. It shows days plus hours, then hours alone, then minutes.
    /// It also raises the warning and red point when less than a day remains and the fund is below
    /// the next charge. Labels are rebuilt only when a shown unit changes.
    /// </summary>
    private void UpdateMainTainTime()
    {
        if(isMainTainNeed)
        {
            // Example: 200000 seconds left gives day 2 and hour (200000-172800)/3600 = 7. The
            // minute formula leaves days in, but it is read only when day and hour are both 0,
            // where it equals time/60.
            int time = maintainTimeStamp - UEGlobal.GetGame().GetCurServStampTime();
            if (time > 0)
            {
                int day = time / 3600 / 24;
                int hour = (time - day * 3600 * 24) / 3600;
                int minute = (time - hour * 3600) / 60;

                // The red point is raised only when the warning node switches from hidden to
                // shown, not on every tick.
                if (day <= 0 && hour < 24 && curMainTainMoney < needMainTainMoney)
                {
                    if(warning_Node != null && !warning_Node.gameObject.activeSelf)
                    {
                        warning_Node.gameObject.SetActive(true);
                        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.HomeMainTain, true);
                        
                    }
                }
                else
                {
                    if (warning_Node != null && warning_Node.gameObject.activeSelf)
                    {
                        warning_Node.gameObject.SetActive(false);

                    }


                }

                // The warning check above runs before these early returns, so it is re-evaluated
                // every tick even when the label text is unchanged.
                if (day > 0)
                {
                    if(day == maintainlastDay && hour == maintainlastHour)
                    {
                        return;
                    }
                    else
                    {
                        maintainlastDay = day;
                        maintainlastHour = hour;
                    }
                    string dayText = day >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_DAY2"), day)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_DAY1"), day);
                    string hourText = hour >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_HOUR2"), hour)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_HOUR1"), hour);

                    if(mainTainLeftTime_Label != null)
                    {
                        mainTainLeftTime_Label.text = UEGlobal.GetString("HOME_MAINTAIN_LEFT")
                            + dayText + hourText;
                    }
                }
                else if(day == 0 && hour > 0)
                {
                    if(hour == maintainlastHour)
                    {
                        return;
                    }
                    else
                    {
                        maintainlastHour = hour;
                    }

                    string hourText = hour >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_HOUR2"), hour)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_HOUR1"), hour);

                    if(mainTainLeftTime_Label != null)
                    {
                        mainTainLeftTime_Label.text = UEGlobal.GetString("HOME_MAINTAIN_LEFT")
                            + hourText;
                    }
                }
                else if (day == 0 && hour == 0)
                {
                    if (minute == maintainlastMinute)
                    {
                        return;
                    }
                    else
                    {
                        maintainlastMinute = minute;
                    }

                    string minuteText;

                    // With 0 whole minutes left (under 60 seconds), a "less than a minute" string
                    // is shown instead of a number.
                    if (minute > 0)
                    {
                        minuteText = minute >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE2"), minute)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE1"), minute);
                    }
                    else
                    {
                        //分钟小于1分钟显示小于一分钟
                        minuteText = UEGlobal.GetString("HOME_LESS_MINUTE");
                    }

                    if(mainTainLeftTime_Label != null)
                    {
                        mainTainLeftTime_Label.text = UEGlobal.GetString("HOME_MAINTAIN_LEFT")
                            + minuteText;
                    }
                }
            }
            else
            {
                // At or past the deadline, the label keeps saying "less than a minute". It is
                // rewritten every tick, since no cache applies here.
                if (mainTainLeftTime_Label != null)
                {
                    mainTainLeftTime_Label.text = UEGlobal.GetString("HOME_MAINTAIN_LEFT")
                        + UEGlobal.GetString("HOME_LESS_MINUTE");
                }
            }
        }
    }

    /// <summary>
    /// Redraws the takeback countdown, but only while a reply has enabled the countdowns and the
    /// house record's state is FREEZE. It uses the same day/hour/minute split and caching as the
    /// maintenance countdown. The result goes into a text that names the house.
    /// </summary>
    private void UpdateMainTainTakeBackTime()
    {
        if(isMainTainNeed && maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE)
        {
            string takeBackLeftTimeText = null;

            int time = maintainTakeBackTimeStamp - UEGlobal.GetGame().GetCurServStampTime();
            if (time > 0)
            {
                int day = time / 3600 / 24;
                int hour = (time - day * 3600 * 24) / 3600;
                int minute = (time - hour * 3600) / 60;

                // With more than seven whole days left, the label is cleared once and nothing else
                // is drawn.
                if(day > TAKE_BACK_DISPLAY_DAYS)
                {
                    if(mainTainTakeBack_Label != null && mainTainTakeBack_Label.text != null)
                    {
                        mainTainTakeBack_Label.text = null;
                    }
                    return;
                }
                if (day > 0)
                {
                    if(day == maintainTakeBacklastDay && hour == maintainTakeBacklastHour)
                    {
                        return;
                    }
                    else
                    {
                        maintainTakeBacklastDay = day;
                        maintainTakeBacklastHour = hour;
                    }
                    string dayText = day >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_DAY2"), day)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_DAY1"), day);
                    string hourText = hour >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_HOUR2"), hour)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_HOUR1"), hour);

                    takeBackLeftTimeText = dayText + hourText;
                }
                else if (day == 0 && hour > 0)
                {
                    if(hour == maintainTakeBacklastHour)
                    {
                        return;
                    }
                    else
                    {
                        maintainTakeBacklastHour = hour;
                    }

                    string hourText = hour >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_HOUR2"), hour)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_HOUR1"), hour);

                    takeBackLeftTimeText = hourText;
                }
                else if (day == 0 && hour == 0)
                {
                    if(minute == maintainTakeBacklastMinute)
                    {
                        return;
                    }
                    else
                    {
                        maintainTakeBacklastMinute = minute;
                    }
                    string minuteText;

                    if (minute > 0)
                    {
                        minuteText = minute >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE2"), minute)
                        : string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE1"), minute);
                    }
                    else
                    {
                        // Uses the second "less than a minute" string, not the one the maintenance
                        // countdown uses.
                        minuteText = UEGlobal.GetString("HOME_LESS_MINUTE2");
                    }

                    takeBackLeftTimeText = minuteText;
                }
            }
            else
            {
                takeBackLeftTimeText = UEGlobal.GetString("HOME_LESS_MINUTE2");
            }

            // A cached early return above leaves takeBackLeftTimeText null, so the label is
            // rewritten only when its text changes.
            if (mainTainTakeBack_Label != null && takeBackLeftTimeText != null && homeinfo != null)
            {
                DATA_TYPE dt;
                HOME_CONFIG homeconfig = UEGlobal.GetDataMan().GetData((uint)homeinfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dt)
                        as HOME_CONFIG;
                mainTainTakeBack_Label.text = string.Format(UEGlobal.GetString("HOME_FREEZE_LIMIT"),
                    UEGlobal.GetDataMan().GetTextByID((uint)homeconfig.house_id_name), takeBackLeftTimeText
                    );
            }
        }
    }


    //会客设置和留言板

    public void HomeBoardAndVisitSettingInit()
    {
        if (visitAndHomeBoard_TabView != null)
        {
            visitAndHomeBoard_TabView.gameObject.SetActive(false);
        }
        if (visitSetting_Node != null)
        {
            visitSetting_Node.gameObject.SetActive(true);
        }
        if (homeBoardSetting_Node != null)
        {
            homeBoardSetting_Node.gameObject.SetActive(true);
        }

        UEUITools.ResetTween(visitSetting_Node, animGroup2, false, false);
        UEUITools.ResetTween(homeBoardSetting_Node, animGroup2, true, false);

        if (homeinfo == null || maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE || maintainstate == UEHostHomeMainTainState.HOME_MAINTAIN_NOTACTIVE)
        {
            InitNoHome();
        }
        else
        {
            HomeBoardInit();
            VisitSettingInit();
        }
    }

    /// <summary>
    /// Disabled board for a house that is missing, frozen or not activated: tabs hidden, input
    /// emptied and disabled, stored text cleared. The confirm callback is still bound while the
    /// button stays hidden.
    /// </summary>
    private void InitNoHome()
    {
        if(visitAndHomeBoard_TabView != null)
        {
            visitAndHomeBoard_TabView.gameObject.SetActive(false);
        }

        if (homeBoardSure_Btn != null)
        {
            homeBoardSure_Btn.gameObject.SetActive(false);
            homeBoardSure_Btn.SetOnClickCallback(OnHomeBoardBtnClick);
        }

        if (homeBoard_Input != null)
        {
            homeBoard_Input.value = null;
            homeBoard_Input.enabled = false;

        }

        if (homeBoard_Label != null)
        {
            homeBoard_Label.text = null;
        }

        homeBoard_Str = null;
    }

    /// <summary>
    /// Tab callback. It ignores indices outside the enum and re-selecting the current tab, then
    /// plays the slide tween for the chosen page. Switching to the board tab also sends the four
    /// visit flags when the host has a landmark.
    /// </summary>
    private void SelectCellBack(DlgGridCell cell, int index)
    {
        if (index >= (int)VisitAndHomeBoard.visit &&
            index < (int)VisitAndHomeBoard.count && index != curselect)
        {
            curselect = index;
            if (curselect == (int)VisitAndHomeBoard.visit)
            {
                UEUITools.ResetTween(homeBoardSetting_Node, animGroup2, true, false);
                UEUITools.ResetTween(visitSetting_Node, animGroup2, true, false);
				UEUITools.PlayTween (visitSetting_Node, animGroup2, true, false);
            }
            else if (curselect == (int)VisitAndHomeBoard.homeboard)
            {
                UEUITools.ResetTween(visitSetting_Node, animGroup2, true, false);
                UEUITools.ResetTween(homeBoardSetting_Node, animGroup2, true, false);
                UEUITools.PlayTween(homeBoardSetting_Node, animGroup2, true, false);

                UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
                if (homeLandMan != null && homeLandMan.IsHostHaveLandMark())
                {
                    UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
                }
            }
        }
    }

    /// <summary>
    /// Shows only the visit page. Unlike the board handler below, it sends nothing.
    /// </summary>
    private void OnVisitSettingBtnClick()
    {
        if (visitSetting_Node != null)
        {
            visitSetting_Node.gameObject.SetActive(true);
        }
        if (homeBoardSetting_Node != null)
        {
            homeBoardSetting_Node.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the board page and sends the current visit flags when the host has a landmark.
    /// </summary>
    private void OnHomeBoardSettingBtnClick()
    {
        if (visitSetting_Node != null)
        {
            visitSetting_Node.gameObject.SetActive(false);
        }
        if (homeBoardSetting_Node != null)
        {
            homeBoardSetting_Node.gameObject.SetActive(true);
        }

        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if(homeLandMan != null && homeLandMan.IsHostHaveLandMark())
        {
            UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
        }
    }

    /// <summary>
    /// For house template 9701 the board is locked: input and its collider are off, and the fixed
    /// notice text is shown and stored. Any other house gets an editable input with the change
    /// handler attached, and the current text is requested from the server.
    /// </summary>
    private void HomeBoardInit()
    {
        if (homeinfo != null && homeinfo.tid == 9701)
        {
			if (homeBoard_Input != null) {
				homeBoard_Input.enabled = false;
				homeBoard_Input.collider.enabled = false;
			}

			if (homeBoardSure_Btn != null) {
				homeBoardSure_Btn.gameObject.SetActive(false);
			}

			if (homeBoard_Label != null) {
				homeBoard_Label.text = UEGlobal.GetString ("HOME_BOARD_NOT_AVAILABLE");
			}

			homeBoard_Str = UEGlobal.GetString ("HOME_BOARD_NOT_AVAILABLE");
        }
		else {
			if (homeBoard_Input != null) {
				homeBoard_Input.enabled = true;
				homeBoard_Input.collider.enabled = true;
				homeBoard_Input.onChange.Add(new EventDelegate(OnHomeBoardEdit));
			}
				
			if(homeBoardSure_Btn != null)
			{
				homeBoardSure_Btn.gameObject.SetActive(false);
				homeBoardSure_Btn.SetOnClickCallback(OnHomeBoardBtnClick);
			}
				
			if(homeBoard_Label != null)
			{
				homeBoard_Label.text = null;
			}
				
			homeBoard_Str = null;


			//请求留言板信息
			UEC2SDlv.QueryHomeBoard(UEGlobal.GetHostPlayerID(), UEGlobal.GetHostPlayerID());
		}
    }

    /// <summary>
    /// Fills the board from the server reply and stores it as the known text. The confirm button is
    /// hidden after the input is set, so the loaded text starts with no pending edit.
    /// </summary>
    public void OnQueryMsgReceive(GNET.HomeAnnouncementQuery_Re cmd)
    {
        if (cmd != null)
        {
            homeBoard_Str = UEDataUtil.UnmarshalString(cmd.data);

            if (homeBoard_Input != null && homeBoardSure_Btn != null)
            {
                homeBoard_Input.value = homeBoard_Str;
                homeBoardSure_Btn.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Handles the board update reply. A nonzero retcode keeps the filtered text sent earlier and
    /// stores it as the known text. A zero retcode puts the previously known text back into the
    /// input. Each path hides the confirm button and shows a notice.
    /// </summary>
    public void OnUpdateMsgReceive(GNET.HomeAnnouncementUpdate_Re cmd)
    {
        if(cmd != null)
        {
            if(cmd.retcode != 0)
            {
                if (homeBoard_Input != null)
                {
                    homeBoard_Input.value = homeBoard_Temp_Str;
                    homeBoard_Str = homeBoard_Temp_Str;
                    if(homeBoardSure_Btn != null)
                    {
                        homeBoardSure_Btn.gameObject.SetActive(false);
                    }
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BOARD_UPDATE_SUCCESS"), DlgTipMan.MessageType.ERROR);
                }
            }
            else
            {
                if (homeBoard_Input != null)
                {
                    homeBoard_Input.value = homeBoard_Str;
                }
                if(homeBoardSure_Btn != null)
                {
                    homeBoardSure_Btn.gameObject.SetActive(false);
                }
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BOARD_UPDATE_FAIL"), DlgTipMan.MessageType.ERROR);
            }
        }
    }

    /// <summary>
    /// Any edit shows the confirm button. Input over the limit is cut to its first
    /// INPUTCHARACTERLIMIT characters with a notice, e.g. 130 characters become the first 100.
    /// </summary>
    private void OnHomeBoardEdit()
    {
        if(homeBoardSure_Btn != null && !homeBoardSure_Btn.gameObject.activeSelf)
        {
            homeBoardSure_Btn.gameObject.SetActive(true);
        }
        

        if(homeBoard_Input != null && homeBoard_Input.value.Length > INPUTCHARACTERLIMIT)
        {
            string tempStr = homeBoard_Input.value.Substring(0, INPUTCHARACTERLIMIT);
            homeBoard_Input.value = tempStr;
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_BOARD_LIMIT"), INPUTCHARACTERLIMIT), DlgTipMan.MessageType.ERROR);
        }
    }

    /// <summary>
    /// Sends only when the input differs from the known text. The word-filtered text replaces the
    /// input and is kept in homeBoard_Temp_Str for OnUpdateMsgReceive.
    /// </summary>
    private void OnHomeBoardBtnClick()
    {
        if(homeBoard_Input != null)
        {
            if(homeBoard_Input.value != homeBoard_Str)
            {
                homeBoard_Temp_Str = UEGlobal.FilterBadWords(homeBoard_Input.value);
                homeBoard_Input.value = homeBoard_Temp_Str;

                UEC2SDlv.UpdateHomeBoard(UEGlobal.GetHostPlayerID(), homeBoard_Input.value);
            }
        }
    }

    //会客设置
    private void VisitSettingInit()
    {
        isFriendVisit = true;
        isLeagueVisit = true;
        isOtherVisit = true;
        isTeamMemberVisit = true;

        if(visitAndHomeBoard_TabView != null)
        {
            curselect = -1;
            visitAndHomeBoard_TabView.gameObject.SetActive(true);
            visitAndHomeBoard_TabView.Init(SelectCellBack);
            visitAndHomeBoard_TabView.UpdateView((int)(VisitAndHomeBoard.visit));
        }
        
        if(isFriendVisit_Btn != null)
        {
            UEUITools.ResetTween(isFriendVisit_Btn.gameObject, animGroup, false, false);
        }
        if(isLeagueVisit_Btn != null)
        {
            UEUITools.ResetTween(isLeagueVisit_Btn.gameObject, animGroup, false, false);
        }
        if(isOtherVisit_Btn != null)
        {
            UEUITools.ResetTween(isOtherVisit_Btn.gameObject, animGroup, false, false);
        }
        if(isTeamMemberVisit_Btn != null)
        {
            UEUITools.ResetTween(isTeamMemberVisit_Btn.gameObject, animGroup, false, false);
        }

        if (isTeamMemberVisit_Btn != null)
        {
            isTeamMemberVisit_Btn.SetOnClickCallback(OnTeamMemberVisitBtnClick);
        }

        if (isFriendVisit_Btn != null)
        {
            isFriendVisit_Btn.SetOnClickCallback(OnFriendVisitBtnClick);
        }

        if (isOtherVisit_Btn != null)
        {
            isOtherVisit_Btn.SetOnClickCallback(OnOtherVisitBtnClick);
        }

        if (isLeagueVisit_Btn != null)
        {
            isLeagueVisit_Btn.SetOnClickCallback(OnLeagueVisitBtnClick);
        }

        //请求数据
        UEC2SDlv.QueryHomeAccessControl();
    }

    /// <summary>
    /// Applies the server's access settings, where any nonzero field means allowed (is_strange maps
    /// to the "other" flag). Each toggle's tween is reset to the pose matching its flag.
    /// </summary>
    public void OnVisitSettingMsgReceive(GNET.HomeAccessUpdate_Re cmd)
    {
        if (cmd == null)
        {
            return;
        }

        if (cmd.is_friend != 0)
        {
            isFriendVisit = true;
        }
        else
        {
            isFriendVisit = false;
        }
        if (cmd.is_strange != 0)
        {
            isOtherVisit = true;
        }
        else
        {
            isOtherVisit = false;
        }
        if (cmd.is_league != 0)
        {
            isLeagueVisit = true;
        }
        else
        {
            isLeagueVisit = false;
        }
        if (cmd.is_team != 0)
        {
            isTeamMemberVisit = true;
        }
        else
        {
            isTeamMemberVisit = false;
        }

        if(isFriendVisit_Btn != null)
        {
            UEUITools.ResetTween(isFriendVisit_Btn.gameObject, animGroup, (!isFriendVisit), false);
        }
        if(isOtherVisit_Btn != null)
        {
            UEUITools.ResetTween(isOtherVisit_Btn.gameObject, animGroup, (!isOtherVisit), false);
        }
        if(isLeagueVisit_Btn != null)
        {
            UEUITools.ResetTween(isLeagueVisit_Btn.gameObject, animGroup, (!isLeagueVisit), false);
        }
        if(isTeamMemberVisit_Btn != null)
        {
            UEUITools.ResetTween(isTeamMemberVisit_Btn.gameObject, animGroup, (!isTeamMemberVisit), false);
        }
    }

    /// <summary>
    /// Flips the friend flag and plays the tween toward the new pose. All four flags are then sent
    /// in the order friend, team, league, other, but only when the host has a landmark.
    /// </summary>
    private void OnFriendVisitBtnClick()
    {
        if(isFriendVisit_Btn == null)
        {
            return;
        }

        if(isFriendVisit)
        {
            UEUITools.ResetTween(isFriendVisit_Btn.gameObject, animGroup, true, false);
            UEUITools.PlayTween(isFriendVisit_Btn.gameObject, animGroup, false, false);
            isFriendVisit = false;
        }
        else
        {
            UEUITools.ResetTween(isFriendVisit_Btn.gameObject, animGroup, false, false);
            UEUITools.PlayTween(isFriendVisit_Btn.gameObject, animGroup, true, false);
            isFriendVisit = true;
        }

        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (homeLandMan != null && homeLandMan.IsHostHaveLandMark())
        {
            UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
        }
    }

    /// <summary>
    /// Same toggle pattern as the friend button, applied to the team flag.
    /// </summary>
    private void OnTeamMemberVisitBtnClick()
    {
        if (isTeamMemberVisit_Btn == null)
        {
            return;
        }

        if (isTeamMemberVisit)
        {
            UEUITools.ResetTween(isTeamMemberVisit_Btn.gameObject, animGroup, true, false);
            UEUITools.PlayTween(isTeamMemberVisit_Btn.gameObject, animGroup, false, false);
            isTeamMemberVisit = false;
        }
        else
        {
            UEUITools.ResetTween(isTeamMemberVisit_Btn.gameObject, animGroup, false, false);
            UEUITools.PlayTween(isTeamMemberVisit_Btn.gameObject, animGroup, true, false);
            isTeamMemberVisit = true;
        }

        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (homeLandMan != null && homeLandMan.IsHostHaveLandMark())
        {
            UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
        }
    }

    /// <summary>
    /// Same toggle pattern as the friend button, applied to the league flag.
    /// </summary>
    private void OnLeagueVisitBtnClick()
    {
        if (isLeagueVisit_Btn == null)
        {
            return;
        }

        if (isLeagueVisit)
        {
            UEUITools.ResetTween(isLeagueVisit_Btn.gameObject, animGroup, true, false);
            UEUITools.PlayTween(isLeagueVisit_Btn.gameObject, animGroup, false, false);
            isLeagueVisit = false;
        }
        else
        {
            UEUITools.ResetTween(isLeagueVisit_Btn.gameObject, animGroup, false, false);
            UEUITools.PlayTween(isLeagueVisit_Btn.gameObject, animGroup, true, false);
            isLeagueVisit = true;
        }

        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (homeLandMan != null && homeLandMan.IsHostHaveLandMark())
        {
            UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
        }
    }

    /// <summary>
    /// Same toggle pattern as the friend button, applied to the "other visitors" flag.
    /// </summary>
    private void OnOtherVisitBtnClick()
    {
        if (isOtherVisit_Btn == null)
        {
            return;
        }

        if (isOtherVisit)
        {
            UEUITools.ResetTween(isOtherVisit_Btn.gameObject, animGroup, true, false);
            UEUITools.PlayTween(isOtherVisit_Btn.gameObject, animGroup, false, false);
            isOtherVisit = false;
        }
        else
        {
            UEUITools.ResetTween(isOtherVisit_Btn.gameObject, animGroup, false, false);
            UEUITools.PlayTween(isOtherVisit_Btn.gameObject, animGroup, true, false);
            isOtherVisit = true;
        }

        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (homeLandMan != null && homeLandMan.IsHostHaveLandMark())
        {
            UEC2SDlv.UpdateHomeAccessControl(isFriendVisit, isTeamMemberVisit, isLeagueVisit, isOtherVisit);
        }
    }
}
