/*
 * Holds the host player's currency counters and the host's feature managers. UEHostTreasure stores
 * money, money capacity, cash and bound cash, checks balances against costs, builds display
 * strings and, when a cash check fails with notify on, shows a notice or a yes/no box whose
 * callback opens the charge dialog. UEHostUser creates every manager in its constructor; Init runs
 * the Init of a subset, Tick forwards each frame's delta to a set of them, and Release drops them.
 * Init and Release dereference some managers without null checks and so need the constructed
 * objects, while Tick skips null ones.
 */
using System.Text;
using IMS.Lua;
using UnityEngine.Scripting;
using UnityEngine.Scripting.Lua;
using UnityEngine;

/// <summary>
/// Plain value holder: setters do no validation, and every check below compares against whatever
/// values were last assigned.
/// </summary>
public class UEHostTreasure
{
    // Host's money, -1 for initialize value
    long mMoney = -1;

    // Host's money capacity, -1 for initialize value
    long mMoneyCapacity = -1;

    // Host's cash, -1 for initialize value
    long mCash = -1;

    // Host's bind cash, -1 for initialize value
    long mBindCash = -1;

    public UEHostTreasure()
    { }

    // Get Host money
    [Preserve]
    public long Money
    {
        get
        {
            return mMoney;
        }
        set
        {
            mMoney = value;
        }
    }

    // Get Host Money Capacity
    [Preserve]
    public long MoneyCapacity
    {
        get
        {
            return mMoneyCapacity;
        }

        set
        {
            mMoneyCapacity = value;
        }
    }

    /// <summary>
    /// Bound cash is the balance CheckCash spends first when bound currency is allowed.
    /// </summary>
    [Preserve]
    public long BindCash
    {
        get
        {
            return mBindCash;
        }
        set
        {
            mBindCash = value;
        }

    }

    /// <summary>
    /// Cash covers what BindCash cannot in CheckCash, and is the only balance used when bound cash
    /// is excluded.
    /// </summary>
    [Preserve]
    public long Cash
    {
        get
        {
            return mCash;
        }
        set
        {
            mCash = value;
        }
    }

    /// <summary>
    /// These auto-properties start at 0, unlike the currency fields, which start at -1.
    /// </summary>
    [Preserve]
    public int CurVital { get; set; }

    public int VitalBuyTimes { get; set; }

    // do money operation
    [Preserve]
    public bool MoneyDeal(long money)
    {
        // Money is changed before the range check, so a false result still leaves the new sum
        // stored; e.g. Money 100, capacity 500, money 450 stores 550 and returns false.
        Money += money;
        // While MoneyCapacity is still -1, every non-negative result exceeds it, so the call
        // returns false.
        if (Money < 0 || Money > MoneyCapacity)
        {
            return false;
        }

        return true;
    }

    [Preserve]
    public long GetTotalCash( bool includebind = true )
    {
        // Bound cash is counted by default; e.g. Cash 100 and BindCash 30 give 130, or 100 with
        // includebind false. Two unset fields at -1 sum to -2.
        if ( includebind )
        {
            return ( Cash + BindCash );
        }
        return Cash;
    }

    [Preserve]
    public string GetMoneyStr()
    {
        // Values of a million or more are divided by 10000 with integer division and passed to the
        // MATH_MILLION format string; e.g. 2,345,678 passes 234. Smaller values, including the
        // unset -1, print as the raw number.
        if (Money >= 1000000)
        {
            return string.Format(UEGlobal.GetString("MATH_MILLION"), Money / 10000);
        }
        else
        {
            return Money.ToString();
        }
    }

    [Preserve]
    public string GetBindCashStr()
    {
        // Same threshold and integer division as GetMoneyStr, applied to bound cash.
        if (BindCash >= 1000000)
        {
            return string.Format(UEGlobal.GetString("MATH_MILLION"), BindCash / 10000);
        }
        else
        {
            return BindCash.ToString();
        }
    }

    [Preserve]
    public string GetCashStr()
    {
        // Same threshold and integer division as GetMoneyStr, applied to unbound cash.
        if (Cash >= 1000000)
        {
            return string.Format(UEGlobal.GetString("MATH_MILLION"), Cash / 10000);
        }
        else
        {
            return Cash.ToString();
        }
    }

    [Preserve]
    public string GetTotalCashStr()
    {
        // Uses the default includebind, so bound cash is part of the shown total.
        long totalcash = GetTotalCash();
        if (totalcash >= 1000000)
        {
            return string.Format(UEGlobal.GetString("MATH_MILLION"), totalcash / 10000);
        }
        else
        {
            return totalcash.ToString();
        }
    }

    [Preserve]
    public string GetVitalStr(bool onlycur = false)
    {
        // onlycur returns before the config and host player lookups.
        if (onlycur)
        {
            return CurVital.ToString();
        }
        LEVEL_VITAL_MAX_CONFIG cfg = UEDataUtil.GetVitalMaxConfig();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if(cfg != null && host != null)
        {
            // Level is 1-based while max_vital is 0-based: level 3 reads max_vital[2]; level 0 or
            // a level beyond the array gives a max of 0.
            int max = (host.Level - 1 >= 0 && host.Level - 1 < cfg.max_vital.Length) ?
				cfg.max_vital[host.Level - 1] : 0;
            // e.g. CurVital 40 with max 120 gives 40/120.
            return string.Format("{0}/{1}", CurVital, max);
        }
        else
        {
            // Used when either the vital config or the host player is unavailable.
            return string.Format("-/-");
        }
    }

    [Preserve]
    public bool CheckMoney(long money, bool notify = false)
    {
        // Negative Money is only logged; the comparison below still runs with the negative value.
        if (Money < 0)
        {
            BelraVex.UELogMan.LogError("Fatal Error !!! CheckMoney Error, Money < 0, Player Money == " + Money, BelraVex.LoggerFile.LF_DEFAULT);
        }
        // Zero or negative costs pass before any balance comparison.
        if (money <= 0)
        {
            return true;
        }
        // e.g. Money 300 and money 500 fail; with notify the not-enough-money notice is shown.
        if (Money < money)
        {
            if (notify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_MONEY"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        return true;
    }

    // Check Cash
    // use unbindcost for unbind cost
    [Preserve]
    public bool CheckCash(long needcash, ref long unbindcost, bool includebind = true, bool notify = false)
    {
        // Negative balances are only logged, as in CheckMoney, and the check continues.
        if (BindCash < 0)
        {
            BelraVex.UELogMan.LogError("Fatal Error !!! CheckBindCash Error, BindCash < 0, BindCash == " + BindCash, BelraVex.LoggerFile.LF_DEFAULT);
        }
        if (Cash < 0)
        {
            BelraVex.UELogMan.LogError("Fatal Error !!! CheckBindCash Error, Cash < 0, Cash == " + Cash, BelraVex.LoggerFile.LF_DEFAULT);
        }
        // Returns before unbindcost is reset, so a non-positive cost leaves the caller's value
        // untouched.
        if (needcash <= 0)
        {
            return true;
        }
        unbindcost = 0;
        if (includebind)
        {
            // Bound cash is spent first: when it alone covers the cost, no unbound cash is needed.
            if (BindCash >= needcash)
            {
                unbindcost = 0;
                return true;
            }
            else if (Cash + BindCash >= needcash)
            {
                // The remainder after all bound cash comes from Cash; e.g. BindCash 30, Cash 100,
                // need 50 gives unbindcost 20.
                unbindcost = needcash - BindCash;
                return true;
            }
            else
            {
                if (notify)
                {
					// With the charge function switched off only a notice appears; otherwise a
					// yes/no box is shown with CallbackGoTo as its handler.
					if(!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_CASH"), DlgTipMan.MessageType.ERROR);
					}else
					{
						UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("NORMAL_GOLD_AND_BIND_NOT_ENOUGH")), string.Empty, CallbackGoTo);
					}
                }
                // unbindcost stays 0 here, since it was reset before the branch.
                return false;
            }
        }
        else
        {
            if (Cash >= needcash)
            {
                // Without bound cash the whole cost is unbound; e.g. need 50 and Cash 100 give
                // unbindcost 50.
                unbindcost = needcash;
                return true;
            }
            else
            {
                // Same notify rule as the branch above, with the message that leaves out bound
                // cash.
                if (notify) 
                {
					if(!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_CASH"), DlgTipMan.MessageType.ERROR);
					}else
					{
						UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("NORMAL_GOLD_NOT_ENOUGH")), string.Empty, CallbackGoTo);
					}
                }
                return false;
            }
        }
    }

    [Preserve]
    public bool CheckBindCash(long bindcash)
    {
        // Only BindCash is compared here; Cash is never used as a fallback.
        if (BindCash < 0)
        {
            BelraVex.UELogMan.LogError("Fatal Error !!! CheckBindCash Error, BindCash < 0, BindCash == " + BindCash, BelraVex.LoggerFile.LF_DEFAULT);
        }
        if (bindcash <= 0)
        {
            return true;
        }
        if (BindCash < bindcash)
        {
            return false;
        }
        return true;
    }

    // for quickly charge for cash
    protected void CallbackGoTo( DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null )
    {
		// The switch is read again when the button is pressed, not taken from the check made
		// before the box was shown.
		if(!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
		{
			return;
		}
        // Only the OK button opens the charge dialog; any other button does nothing.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            DlgChargeMain charge = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>();
            // A null dialog is skipped, so the tab is selected only on a dialog that exists.
            if (charge != null)
            {
                charge.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
            }
        }
    }
}

/// <summary>
/// Owns one instance of each host-side manager; the properties below only expose them.
/// </summary>
public class UEHostUser
{
	bool mHasDone;

	/// <summary>
	/// Creates every manager up front; Init relies on this because it calls Init on its managers
	/// without null checks.
	/// </summary>
	public UEHostUser()
	{
		UserSkillMan = new UEHostUserSkill();
		CoolTimeMan = new UEHostCoolTime();
		PackSet = new UEHostPackSet();
		UserSkin = new UEHostUserSkin();
		Dungeon = new UEDungeon();
		SkillRuneMan = new UESkillRuneMan();
		PassiveSkillMan = new UEPassiveSkillMan();
		UserTask = new UEHostTask();
		UITask = new UETaskUIMan();
		ChatMan = new UEChatMan();
        FriendMan = new UEFriendMan();
		MailMan = new UEMailMan();
		HostServant = new UEHostServant();
		LuckyDraw = new UELottery();
		HelpHintMan = new UEHelpHintMan();
		AutoMoveAgent = new UEAutoMoveAgent();
		Robot = new UERobot();
		HangupTick = new UEHangUpTick();
		HostMount = new UEHostMount();
		MountMan = new UEMountMan();
		MountSealMan = new UEMountSealMan();
		InteratorMan = new UEHostInteratorMan();
		LeagueMan = new UELeagueMan();
        TeamMan = new UETeamMan();
		HostTreasure = new UEHostTreasure();
        ArenaMan = new UEArenaMan();
        BloodArenaMan = new UEBloodArenaMan();
        BattleMan = new UEBattleMan();
        ChaorsWarMan = new UEChaorsWarMan();
        TeamDungeonMan = new UETeamDungeonMan();
        RedPointMan = new UERedPointMan();
		QuickActionMan = new UEQuickActionMan();
		LinkOperateMan = new UELinkOperateMan();
		TipTweenMan	   = new UETipTweenMan();
		HostWing	   = new UEHostWing();
		WelfareMan	   = new UEWelfareMan();
		ActivityMan	   = new UEActivityMan();
		LeagueActivityMan = new UELeagueActivityMan();
		SceneInfoMan	  = new UESceneInfoMan();
		VipInfo = new UEHostVip();
		FightPower = new UEFightPowerMan();
		PlayerInfoCache = new UEPlayerInfoCache();
		DemoPlayerMan = new UEDemoPlayerMan();
		MessageCenterMan = new UEMessageCenterMan();
		TimeEvent = new UETimeEvent();
		AuctionMan = new UEAuctionMan();
		ExpCompensation = new UEExpCompensationMan();
		LeagueBossMan = new UELeagueBossMan();
		HostSpread = new UeHostSpread();
		SkillBloodMan = new UESkillBloodMan();
		SacrificeMan = new UESacrificeMan();
		HostMarry = new UEHostMarry();
		LatestGame = new UELatestGame();
		ExchangeRandomMan = new UEExchangeRandomMan();
        SkillLeagueMan = new UESkillLeagueMan();
        HostDuel = new UEHostDuel();
        CampBattle = new UECampBattleMan();
        QuickGoto = new UEQuickGoto();
        ExchangeLimitMan = new UEDailyExchangeLimitMan();
		HomeLandMan = new UEHomeLandMan();
		HomeCellMan = new UEHomeCellMan();
		HomeMaidMan = new UEHomeMaidMan();
		PKWatchMan = new UEPKWatchMan();
		HorcruxMan = new UEHostHorcrux();
		ProgressMan = new UEProgressMan();

		HomeSuitMan = new UEHomeSuitMan();
		HomeFunitureUpgradeMan = new UEHomeFunitureUpgradeMan();
	}

    ////////////////////////////////////////////////////
    // For skill
    public UEHostUserSkill UserSkillMan
    {
        get;
        set;
    }

    public UEHostCoolTime CoolTimeMan
    {
        get;
        set;
    }

	public UEHostPackSet PackSet
    {
		get;
		set;
	}  

	public UEHostUserSkin UserSkin
    {
		get;
		set;
	}

    public UEDungeon Dungeon
    {
        get;
        set;
    }

    public UESkillRuneMan SkillRuneMan
    {
        get;
        set;
    }

    public UEPassiveSkillMan PassiveSkillMan
    {
        get;
        set;
    }

    ////////////////////////////////////////////////////
    // For task

    // Task handler
    public UEHostTask UserTask { get; set; }

    public UETaskUIMan UITask { get; set; }

	////////////////////////////////////////////////////
	// For social
    public UEChatMan ChatMan {
		// Private setter: only the constructor and Release replace this manager.
		get;
		private set;
	}
	
	public UEFriendMan FriendMan {
		get;
		private set;
	}
	
	public UEMailMan MailMan {
		get;
		private set;
	}

    ///////////////////////////////////////////////////
    // For servant
    public UEHostServant HostServant
    {
        get;
        private set;
    }

    public UELottery LuckyDraw
    {
        get;
        private set;
    }

    public UEHelpHintMan HelpHintMan
    {
        get;
        private set;
    }

	/// <summary>
	/// Public setters like this one let outside code replace or null the manager; Tick checks for
	/// null before each call.
	/// </summary>
	public UEAutoMoveAgent AutoMoveAgent
    {
		get;
		set;
	}
	
	public UERobot Robot
    {
		get;
		set;
	}

	public UEHangUpTick HangupTick { get; set; }

	///////////////////////////////////////////////////
    // For host's mount
    public UEHostMount HostMount
    {
        get;
        private set;
    }

	// For host's mounts (actually not include host's mount
	public UEMountMan MountMan
	{
		get;
		private set;
	}

	public UEMountSealMan MountSealMan
	{
		get;
		private set;
	}

	////////////////////////////////////////////////////
    // For interactor
	public UEHostInteratorMan InteratorMan { get; private set; }

	//////////////////////////////////////////////////
    // For Leauge
    public UELeagueMan LeagueMan
    {
        get;
        private set;
    }

	//////////////////////////////////////////////////
    // For Team
    public UETeamMan TeamMan
    {
        get;
        private set;
    }

	/// <summary>
	/// Private setter: the treasure object is created here once and cleared by Release.
	/// </summary>
	public UEHostTreasure HostTreasure
    {
		get;
		private set;
	}

    public UEArenaMan ArenaMan
    {
        get;
        private set;
    }

    public UETeamDungeonMan TeamDungeonMan
    {
        get;
        private set;
    }

    public UEBattleMan BattleMan
    {
        get;
        private set;
    }

    public UEChaorsWarMan ChaorsWarMan
    {
        get;
        private set;
    }

	public UEBloodArenaMan BloodArenaMan
    {
        get;
        private set;
    }


	public UERedPointMan RedPointMan
    {
		get;
		private set;
	}

	public UEQuickActionMan QuickActionMan
    {
		get;
		private set;
	}
	
	public UELinkOperateMan LinkOperateMan	
    {
		get;
		private set;
	}

	public UETipTweenMan TipTweenMan	
    {
		get;
		private set;
	}

	public UEHostWing HostWing
    {
		get;
		private set;
	}
	
	public UEWelfareMan WelfareMan	
    {
		get;
		private set;
	}
	
	public UEActivityMan ActivityMan	
    {
		get;
		private set;
	}

	public UELeagueActivityMan LeagueActivityMan
    {
		get;
		private set;
	}

	public UESceneInfoMan SceneInfoMan
    {
		get;
		private set;
	}

	public UEHostVip VipInfo
    {
		get;
		private set;
	}

	public UEFightPowerMan FightPower
    {
		get;
		private set;
	}

	public UEPlayerInfoCache PlayerInfoCache
    {
		get;
		private set;
	}

	public UEDemoPlayerMan DemoPlayerMan
    {
		get;
		private set;
	}

    public UEMessageCenterMan MessageCenterMan
    {
        get;
        private set;
    }

    public UETimeEvent TimeEvent
    {
        get;
        private set;
    }

    public UEAuctionMan AuctionMan
    {
        get;
        private set;
    }

	public UEExpCompensationMan ExpCompensation
    {
		get;
		private set;
	}

	public UELeagueBossMan LeagueBossMan
    {
		get;
		private set;
	}

	public UeHostSpread HostSpread
    {
		get;
		private set;
	}

	public UESkillBloodMan SkillBloodMan
    {
		get;
		private set;
	}

	public UESacrificeMan SacrificeMan
    {
		get;
		private set;
	}

	public UEHostMarry HostMarry
    {
		get;
		private set;
	}

	public UELatestGame LatestGame
    {
		get;
		private set;
	}

	public UEExchangeRandomMan ExchangeRandomMan
    {
		get;
		private set;
	}

	public UESkillLeagueMan SkillLeagueMan
    {
		get;
		private set;
	}

	public UEHostDuel HostDuel
    {
		get;
		set;
	}

	public UECampBattleMan CampBattle
    {
		get;
		set;
	}

	public UEQuickGoto QuickGoto
    {
		get;
		set;
	}

	public UEDailyExchangeLimitMan ExchangeLimitMan
    {
		get;
		set;
	}

	public UEHomeLandMan HomeLandMan
	{
		get;
		set;		
	}

	public UEHomeSuitMan HomeSuitMan
	{
		get;
		set;		
	}

	public UEHomeFunitureUpgradeMan HomeFunitureUpgradeMan
	{
		get;
		set;		
	}

	public UEHomeCellMan HomeCellMan
	{
		get;
		set;
	}

	public UEHomeMaidMan HomeMaidMan
	{
		get;
		set;
	}

	public UEPKWatchMan PKWatchMan
	{
		get;
		set;
	}

	public UEHostHorcrux HorcruxMan
	{
		get;
		set;
	}

	public UEProgressMan ProgressMan
	{
		get;
		set;
	}

	
    /// <summary>
    /// Initialises a subset of managers in this fixed order; a failed Init is logged and the
    /// remaining calls still run, so the caller never sees a failure. Managers not listed only get
    /// their constructor.
    /// </summary>
    public void Init()
    {
        if (!Dungeon.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create host's dungeon", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!SkillRuneMan.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create host's skillRune", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!PassiveSkillMan.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create host's passiveSkill", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!PackSet.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create host's inventoies", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!HostServant.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create host's servant info", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!HelpHintMan.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create helphint manager", BelraVex.LoggerFile.LF_DEFAULT);
        }

		if (!WelfareMan.Init ()) {
			BelraVex.UELogMan.LogError ("Failed to create Welfare manager",BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!ActivityMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create Activity manager",BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!LeagueActivityMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create Activity manager",BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!LeagueBossMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create LeagueBossMan",BelraVex.LoggerFile.LF_DEFAULT);
		}

        if (!FightPower.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create FightPower manager", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!PlayerInfoCache.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create PlayerInfoCache", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!TimeEvent.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create TimeEvent", BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (!ChatMan.Init())
        {
            BelraVex.UELogMan.LogError("Failed to create ChatMan", BelraVex.LoggerFile.LF_DEFAULT);
        }

		if (!ExpCompensation.Init()) {
			BelraVex.UELogMan.LogError ("Failed to create ExpCompensation", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!SkillBloodMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create SkillBloodMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!SacrificeMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create SacrificeMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!LatestGame.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create LatestGame", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!ExchangeRandomMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create ExchangeRandomMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!SkillLeagueMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create SkillLeagueMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!MountMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create MountMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!ExchangeLimitMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create ExchangeLimitMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!HomeLandMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create HomeLandMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!HomeSuitMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create HomeSuitMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!HomeFunitureUpgradeMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create HomeFunitureUpgradeMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!HomeCellMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create HomeCellMan", BelraVex.LoggerFile.LF_DEFAULT);
		}

		if (!HomeMaidMan.Init())
		{
			BelraVex.UELogMan.LogError("Failed to create HomeMaidMan", BelraVex.LoggerFile.LF_DEFAULT);
		}
    }
	
    /// <summary>
    /// Forwards the elapsed time to each ticked manager in this order and returns true on every
    /// call; the null checks let it run after Release has cleared managers.
    /// </summary>
    public bool Tick(uint delTime)
    {
        if (CoolTimeMan != null)
        {
            CoolTimeMan.Tick(delTime);
        }
		
		if(Dungeon != null)
        {
			Dungeon.Tick(delTime);
		}

		if (ChatMan != null)
        {
			ChatMan.Tick(delTime);
		}

        if (HelpHintMan != null)
        {
            HelpHintMan.Tick(delTime);
        }

		if(AutoMoveAgent != null)
        {
			// AutoMoveAgent's Tick takes no delta argument.
			AutoMoveAgent.Tick();
		}

		if(InteratorMan != null)
        {
			InteratorMan.Tick(delTime);
		}
		
		if(Robot != null)
        {
			Robot.Tick(delTime);
		}
		
		if(HangupTick != null) 
        {
			HangupTick.Tick(delTime);
		}

        if (SkillRuneMan != null)
        {
            SkillRuneMan.Tick(delTime);
        }

        if (LuckyDraw != null)
        {
            LuckyDraw.Tick(delTime);
        }
		
        if (TeamDungeonMan != null)
        {
            TeamDungeonMan.Tick(delTime);
        }

        if (ArenaMan != null)
        {
            ArenaMan.Tick(delTime);
        }

        if (BloodArenaMan != null)
        {
            BloodArenaMan.Tick(delTime);
        }

        if (BattleMan != null)
        {
            BattleMan.Tick(delTime);
        }
        if (ChaorsWarMan != null)
        {
            ChaorsWarMan.Tick(delTime);
        }

		if(RedPointMan != null)
        {
			RedPointMan.Tick(delTime);
		}

		if(QuickActionMan != null) 
        {
			QuickActionMan.Tick(delTime);
		}
		
		if(LinkOperateMan != null)
        {
			LinkOperateMan.Tick( delTime );
		}

		if(TipTweenMan != null)
        {
			TipTweenMan.Tick(delTime);
		}

		if(UserSkin != null)
        {
			UserSkin.Tick(delTime);
		}

        if (LeagueMan != null)
        {
            LeagueMan.Tick(delTime);
        }

		if (LeagueActivityMan != null)
		{
			LeagueActivityMan.Tick(delTime);
		}

		if (LeagueBossMan != null)
		{
			LeagueBossMan.Tick(delTime);
		}

		if (FightPower != null)
		{
			FightPower.Tick(delTime);
		}

		if (PlayerInfoCache != null)
		{
			PlayerInfoCache.Tick(delTime);
		}

		if (DemoPlayerMan != null)
		{
			DemoPlayerMan.Tick(delTime);
		}

        if (MessageCenterMan != null)
        {
            MessageCenterMan.Tick(delTime);
        }

		if (TimeEvent != null)
		{
			TimeEvent.Tick(delTime);
		}

		if (WelfareMan != null)
		{
			WelfareMan.Tick(delTime);
		}

		if (ExpCompensation != null)
		{
			ExpCompensation.Tick(delTime);
		}

		if (SkillBloodMan != null)
		{
			SkillBloodMan.Tick(delTime);
		}

		if (SacrificeMan != null)
		{
			SacrificeMan.Tick(delTime);
		}

		if (LatestGame != null)
		{
			LatestGame.Tick(delTime);
		}

		if (ExchangeRandomMan != null)
		{
			ExchangeRandomMan.Tick(delTime);
		}

		if (SkillLeagueMan != null)
		{
			SkillLeagueMan.Tick(delTime);
		}

		if (HostMarry != null)
		{
			HostMarry.Tick(delTime);
		}

		if (CampBattle != null)
		{
			CampBattle.Tick(delTime);
		}

		if (HomeLandMan != null)
		{
			HomeLandMan.Tick(delTime);
		}

		if (HomeSuitMan != null)
		{
			HomeSuitMan.Tick(delTime);
		}

		// ProgressMan receives the game's RealTickTime as a float instead of delTime, and is
		// skipped while no game object exists.
		UEGame game = UEGlobal.GetGame();
		if (ProgressMan != null && game != null)
		{
			ProgressMan.Tick((float)game.RealTickTime);		
		}

        return true;
    }

	/// <summary>
	/// Drops the managers, calling Release first on PackSet, Dungeon, ChatMan, LatestGame,
	/// DemoPlayerMan and TeamMan.
	/// </summary>
	public void Release()
    {
		UserSkillMan = null;

		CoolTimeMan = null;

		// PackSet, Dungeon, ChatMan and LatestGame are dereferenced without a null check, so they
		// must still be set when Release runs.
		PackSet.Release();
		PackSet = null;

		UserSkin = null;

        Dungeon.Release();
        Dungeon = null;

        SkillRuneMan = null;
        PassiveSkillMan = null;
        UserTask = null;
        UITask = null;

        ChatMan.Release();
        ChatMan = null;

        FriendMan = null;
        MailMan = null;

		HostServant = null;
        LuckyDraw = null;
        HelpHintMan = null;
        AutoMoveAgent = null;
        Robot = null;
        HangupTick = null;

        HostMount = null;
		MountMan = null;
		MountSealMan = null;

		InteratorMan = null;

		LeagueMan = null;
		
        // After this, HostTreasure reads as null through UEHostUser.
        HostTreasure = null;
        ArenaMan = null;
        BloodArenaMan = null;
        BattleMan = null;
        ChaorsWarMan = null;
        TeamDungeonMan = null;

        RedPointMan = null;
        QuickActionMan = null;
		LinkOperateMan = null;
		TipTweenMan = null;
		HostWing = null;
		WelfareMan = null;
		ActivityMan = null;
		LeagueActivityMan = null;
		SceneInfoMan = null;
		VipInfo = null;
		FightPower = null;
		PlayerInfoCache = null;
        MessageCenterMan = null;
		TimeEvent = null;
        AuctionMan = null;
		ExpCompensation = null;
		LeagueBossMan = null;
		HostSpread = null;
		SkillBloodMan = null;
		SacrificeMan = null;
		HostMarry = null;
		LatestGame.Release();
		LatestGame = null;
		ExchangeRandomMan = null;
		// DemoPlayerMan and TeamMan are checked before release, so a null value there is
		// tolerated.
		if(DemoPlayerMan != null)
		{
			DemoPlayerMan.Release();
			DemoPlayerMan = null;
		}

        if (TeamMan != null)
        {
            TeamMan.Release();
            TeamMan = null;
        }
    }
}
