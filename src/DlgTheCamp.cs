/*
 * Runs the camp battle panel. OnInit requests camp info and shows a waiting view; when the battle
 * manager exists, it also loads the host camp's texture, fills the name and the level-award grid,
 * and wires the buttons. Public setters, called from outside, push resource shares, camp score and
 * award states into the bars, labels and grid. SetGetCampInfoTime fixes the last sync time and the
 * settlement time. Tick then calls RefreshTime each time its 1000 ms counter fills, which counts
 * both times down on SynLabel and CloseLabel and sends a new camp info request once the sync
 * countdown has run out. OnClose releases the texture loaded for the host camp.
 */
using System;
using UnityEngine;

public class DlgTheCamp : DlgPanel
{
	public DlgContainer				WaitingRoot;

	public DlgContainer				ContentRoot;

	public UILabel					NameLabel;

	public UIProgressBar			PrivateScroeProgress;

	public UIProgressBar			CampScroeProgress;

	public DlgGridView				LvAwardGrid;

	public UIProgressBar			WoodProgress;

	public UIProgressBar			MineralProgress;

	public UIProgressBar			FruitProgress;

	public UILabel					WoodCampALabel;

	public UILabel					WoodCampBLabel;

	public UILabel					MineralCampALabel;

	public UILabel					MineralCampBLabel;

	public UILabel					FruitCampALabel;

	public UILabel					FruitCampBLabel;

	public DlgButton				HelpBtn;

	public DlgButton				InfoBtn;

	public DlgButton				EnterBtn;
	
	public DlgButton				ExchangeBtn;

	public DlgButton				RankBtn;

	public DlgButton				LotteryBtn;

	public DlgContainer				CampADescRoot;

	public DlgContainer				CampBDescRoot;

	public UILabel					SynLabel;

	public UILabel					CloseLabel;

	public UITexture				Texture;

	public string					CampAPath;

	public string					CampBPath;
	
	private UECampBattleMan			mCampBattleMan		= null;

	private UECampBattleMan.CAMP_ENUM mCamp;

	/// <summary>
	/// Drives RefreshTime from Tick, using the 1000 ms period set in OnInit.
	/// </summary>
	private UECounter				mCounter			= null;

	/// <summary>
	/// Seconds between camp info syncs, taken from config.time_syn. A value of 0 turns the sync
	/// countdown off.
	/// </summary>
	private int						mSynInterval		= 0;

	/// <summary>
	/// Server time moved back to the most recent sync boundary. RefreshTime measures elapsed sync
	/// time from this point.
	/// </summary>
	private System.DateTime			mLastSynTime;

	/// <summary>
	/// Server time of the next settlement, which is counted down on CloseLabel.
	/// </summary>
	private System.DateTime			mSettlementTimes;

	private CampBattleConfig		mConfig				= null;

	private UECampBattleMan.Week_Type_Enum	weekCount;

	/// <summary>
	/// Extra seconds allowed past the sync interval before RefreshTime requests camp info again.
	/// </summary>
	public int	DetaleTime							= 3;

	public override void OnInit()
	{
		base.OnInit();
		
		mCounter = new UECounter();
		mCounter.period = 1000;
		
		if (WaitingRoot != null)
		{
			// The waiting view stays up until ShowContent is called from outside this class.
			WaitingRoot.Show();
		}
		if (ContentRoot != null)
		{
			ContentRoot.Hide();
		}
		
		// The request goes out before the manager check, so it is sent even when the panel returns
		// early below.
		UEC2SCmd.GetCampInfo();
		
		mCampBattleMan = UEGlobal.GetCampBattleMan();
		// Without the manager, the rest of setup is skipped: no texture, name, award grid or
		// button callbacks, and mConfig stays null.
		if (mCampBattleMan == null)
		{
			return;
		}
		
		mConfig = UEDataUtil.GetCampBattleConfig();
		mCamp = UECampBattleMan.GetHostPlayerCamp();

		if (Texture != null)
		{
			// A host in CAMP_NULL loads no texture. OnClose releases by the same camp test, so
			// each load is matched by its release.
			if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_A)
			{
				UEGlobal.GetUIAsset(CampAPath, TextureLoaded);
			}
			else if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_B)
			{
				UEGlobal.GetUIAsset(CampBPath, TextureLoaded);
			}
		}

		if (NameLabel != null)
		{
			NameLabel.text = UECampBattleMan.GetCampName(mCamp);

			if(mCamp != UECampBattleMan.CAMP_ENUM.CAMP_NULL)
			{
				NameLabel.color = UECampBattleMan.GetCampColor(mCamp);
			}
		}

		if (CampADescRoot != null)
		{
			CampADescRoot.Show(mCamp == UECampBattleMan.CAMP_ENUM.CAMP_A);
		}

		if (CampBDescRoot != null)
		{
			CampBDescRoot.Show(mCamp == UECampBattleMan.CAMP_ENUM.CAMP_B);
		}

		if (LvAwardGrid != null)
		{
			LvAwardGrid.Init(mCampBattleMan.GetPVEAwardLvCount(),
				LvAwardCellCreate, null);
			LvAwardGrid.UpdateView(-1);
		}
		
		if (InfoBtn != null)
		{
			InfoBtn.SetOnClickCallback(OnInfoBtnClick);
		}

		if (EnterBtn != null)
		{
			EnterBtn.SetOnClickCallback(OnEnterBtnClick);
		}
		
		if (ExchangeBtn != null)
		{
			ExchangeBtn.SetOnClickCallback(OnExchagneBtnClick);
		}
		
		if (RankBtn != null)
		{
			RankBtn.SetOnClickCallback(OnRankBtnClick);
		}
		
		if (LotteryBtn != null)
		{
			LotteryBtn.SetOnClickCallback(OnLotteryBtnClick);
		}
		
		if (HelpBtn != null)
		{
			HelpBtn.SetOnClickCallback(OnHelpBtnClick);
		}
	}
	
	public override void OnShow()
	{
		base.OnShow();
		
		if (mCampBattleMan == null)
		{
			return;
		}

		if (EnterBtn != null)
		{
			// The enter button is grayed out while the host is already inside the camp battle map.
			if (mCampBattleMan.IsInCampBattleMap())
			{
				EnterBtn.SetGray(true);
			}
			else
			{
				EnterBtn.SetGray(false);
			}
		}

		if (PrivateScroeProgress != null)
		{
			int value = mCampBattleMan.GetPrivateScore();
			int valueMax = mCampBattleMan.GetMaxPrivateScore();
			// A max of 0 shows an empty bar instead of dividing by zero. Otherwise, 30 of 120
			// gives 0.25.
			PrivateScroeProgress.value = (valueMax == 0) ? 0.0f :(float) value / valueMax;
		}
	}

	public void ShowContent()
	{
		if (WaitingRoot != null)
		{
			WaitingRoot.Hide();
		}

		if (ContentRoot != null)
		{
			ContentRoot.Show();
		}
	}

	private void LvAwardCellCreate(DlgGridCell cell, int index)
	{
		DlgCampPVELVAwardCell lvCell = cell as DlgCampPVELVAwardCell;
		if (lvCell != null)
		{
			// Grid indices start at 0 but award levels start at 1, so cell 0 holds level 1.
			lvCell.SetInfo(index + 1, mCamp);
		}
	}

	public void SetAwardState(int level, UECampBattleMan.CAMP_PVE_AWARD_STATE state)
	{
		if (LvAwardGrid != null)
		{
			// Every cell whose level equals the argument is updated, and a level that matches no
			// cell changes nothing.
			for (int i=0; i<LvAwardGrid.GetCellCount(); i++)
			{
				DlgCampPVELVAwardCell cell = LvAwardGrid.GetCell(i) as DlgCampPVELVAwardCell;
				if (cell != null)
				{
					if (cell.GetAwardLv() == level)
					{
						cell.SetAwardState(state);
					}
				}
			}
		}
	}

	public void SetWood(uint campAValue, uint campBValue)
	{
		if (mCampBattleMan == null)
		{
			return;
		}

		float campARatio = 0.0f, campBRatio = 0.0f;
		// Both camps' values become shares of their combined total, and the bar shows only camp
		// B's share.
		ValueToRatio(campAValue, campBValue, ref campARatio, ref campBRatio);
		
		if (WoodProgress != null)
		{
			WoodProgress.value = campBRatio;
		}
		
		// The configured add ratio becomes a percentage and is scaled by each camp's share. A
		// ratio of 0.2 gives 20, so a 0.75 share shows 15 for camp A.
		float add = mCampBattleMan.GetWoodAddRatio() * 100;
		if (WoodCampALabel != null)
		{
			WoodCampALabel.text = string.Format(UEGlobal.GetString("CAMPA_ADD"), campARatio * add);
			
			// When the debug showID flag is set, the raw value is appended after a space.
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				WoodCampALabel.text += " " + campAValue;
			}
		}

		if (WoodCampBLabel != null)
		{
			WoodCampBLabel.text = string.Format(UEGlobal.GetString("CAMPB_ADD"), campBRatio * add);
			
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				WoodCampBLabel.text += " " + campBValue;
			}
		}
	}
	
	public void SetMineral(uint campAValue, uint campBValue)
	{
		if (mCampBattleMan == null)
		{
			return;
		}

		float campARatio = 0.0f, campBRatio = 0.0f;
		ValueToRatio(campAValue, campBValue, ref campARatio, ref campBRatio);
		
		if (MineralProgress != null)
		{
			MineralProgress.value = campBRatio;
		}

		float add = mCampBattleMan.GetMineralAddRatio() * 100;
		if (MineralCampALabel != null)
		{
			MineralCampALabel.text = string.Format(UEGlobal.GetString("CAMPA_ADD"), campARatio * add);
			
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				MineralCampALabel.text += " " + campAValue;
			}
		}
		
		if (MineralCampBLabel != null)
		{
			MineralCampBLabel.text = string.Format(UEGlobal.GetString("CAMPB_ADD"), campBRatio * add);
			
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				MineralCampBLabel.text += " " + campBValue;
			}
		}
	}
	
	public void SetFruit(uint campAValue, uint campBValue)
	{
		if (mCampBattleMan == null)
		{
			return;
		}

		float campARatio = 0.0f, campBRatio = 0.0f;
		ValueToRatio(campAValue, campBValue, ref campARatio, ref campBRatio);
		
		if (FruitProgress != null)
		{
			FruitProgress.value = campBRatio;
		}

		float add = mCampBattleMan.GetFruitAddRatio() * 100;
		if (FruitCampALabel != null)
		{
			FruitCampALabel.text = string.Format(UEGlobal.GetString("CAMPA_ADD"), campARatio * add);
			
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				FruitCampALabel.text += " " + campAValue;
			}
		}
		
		if (FruitCampBLabel != null)
		{
			FruitCampBLabel.text = string.Format(UEGlobal.GetString("CAMPB_ADD"), campBRatio * add);
			
			if (UEGlobal.GetConfig().DebugSet.showID)
			{
				FruitCampBLabel.text += " " + campBValue;
			}
		}
	}
	
	public void SetCampScore(uint campAValue, uint campBValue)
	{
		if (mCampBattleMan == null)
		{
			return;
		}

		float campARatio = 0.0f, campBRatio = 0.0f;
		ValueToRatio(campAValue, campBValue, ref campARatio, ref campBRatio);
		
		if (CampScroeProgress != null)
		{
			CampScroeProgress.value = campBRatio;
		}
	}
	
	private void ValueToRatio(uint campAValue, uint campBValue, ref float campARatio, ref float campBRatio)
	{
		// Equal values, including both being zero, give 0.5 each, which also avoids dividing by a
		// zero total.
		if (campAValue == campBValue)
		{
			campARatio = campBRatio = 0.5f;
		}
		else
		{
			// Otherwise each share is its value over the total, rounded to two places, so 1 and 2
			// give 0.33 and 0.67.
			float totalA = (float)(campAValue + campBValue);
			campARatio = (float)System.Math.Round(campAValue / totalA, 2);
			campBRatio = (float)System.Math.Round(campBValue / totalA, 2);
		}
	}
	
	public void SetPVEAwardState(GNET.Rpcdata.CampRewards campRewards)
	{
		if (mCampBattleMan == null || campRewards == null)
		{
			return;
		}

		if (LvAwardGrid != null)
		{
			// Levels below the host's private score level count as reached. With level 3 and five
			// cells, cells 0 to 2 become CAN_GET or GETTEN, and cells 3 and 4 stay NOT_REACH.
			int hostPlayerLvPower = mCampBattleMan.GetPrivateScoreLv();
			for (int i=0; i<mCampBattleMan.GetPVEAwardLvCount(); i++)
			{
				DlgCampPVELVAwardCell cell = LvAwardGrid.GetCell(i) as DlgCampPVELVAwardCell;
				if (cell != null)
				{
					UECampBattleMan.CAMP_PVE_AWARD_STATE state = UECampBattleMan.CAMP_PVE_AWARD_STATE.NOT_REACH;

					// An index past the end of rewards_state also stays NOT_REACH, even when its
					// level has been reached.
					if (i < hostPlayerLvPower && i < campRewards.rewards_state.Count)
					{
						state = UECampBattleMan.CAMP_PVE_AWARD_STATE.CAN_GET;
						
						GNET.Rpcdata.CampRewardState info = campRewards.rewards_state[i] as GNET.Rpcdata.CampRewardState;
						if (info.reward_state == 1) //1:已领取
						{
							state = UECampBattleMan.CAMP_PVE_AWARD_STATE.GETTEN;
						}
					}
					cell.SetAwardState(state);
				}
			}
		}
	}

	private void OnInfoBtnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgCampReveal>(false);
	}

	private void OnEnterBtnClick()
	{
		// The checks run in the order fighting, parade, open time. The first that fails shows its
		// error, and no enter request is sent.
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer ();
		if (hostPlayer != null && hostPlayer.Fighting)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_ENTER_ERR_FIGHT"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		
		if (hostPlayer != null && hostPlayer.IsInParade())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_ENTER_ERR_PARADE"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		
		UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan ();
		if (! campBattleMan.IsInOpenTime())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_ENTER_ERR_TIME"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		
		UEC2SCmd.EnterCamp();
	}
	
	private void OnExchagneBtnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgExchangeMain>(false);
		
		DlgExchange dlgExchange = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
		
		if (dlgExchange != null)
		{
			// Only camps A and B pick a shop, so for CAMP_NULL the exchange dialog opens with no
			// shop chosen.
			if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_A)
			{
				dlgExchange.SelectShop(9541);//阵营A的商店 id
			}
			else if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_B)
			{
				dlgExchange.SelectShop(9542);//阵营B的商店 id
			}
		}
	}
	
	private void OnRankBtnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgRanksMain>(false);
		
		DlgRanksList dlgRanksList = UEGlobal.GetUIMan().GetDialog<DlgRanksList>();
		if (dlgRanksList != null)
		{
			// Camp A selects list 0 and camp B list 1 of the camp league ranking; CAMP_NULL
			// selects neither.
			if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_A)
			{
				dlgRanksList.SelectRank (DlgRanksList.RankType.CAMP_LEAGUE_RANK, 0);
			}
			else if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_B)
			{
				dlgRanksList.SelectRank (DlgRanksList.RankType.CAMP_LEAGUE_RANK, 1);
			}
		}
	}
	
	private void OnLotteryBtnClick()
	{
		DlgLottery dlgLottery = UEGlobal.GetUIMan().OpenDialog<DlgLottery>(false);
		if (dlgLottery != null)
		{
			dlgLottery.ShowLotteryType(DlgLottery.SHOW_LOTTERY_TYPE.CAMP);
		}
	}

	private void OnHelpBtnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgCampAwardDesc>(false);
	}

	private void TextureLoaded(string str, object obj)
	{
		// A null load result leaves the current texture as it is.
		if(obj == null)
		{
			return;
		}

		Texture.mainTexture = obj as UnityEngine.Texture;
	}

	public override void OnClose()
	{
		base.OnClose();
		
		if (Texture != null)
		{
			// The texture is detached before its asset is released.
			Texture.mainTexture = null;
			
			if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_A)
			{
				UEUITools.ReleaseAsset(CampAPath, TextureLoaded, true);
			}
			else if (mCamp == UECampBattleMan.CAMP_ENUM.CAMP_B)
			{
				UEUITools.ReleaseAsset(CampBPath, TextureLoaded, true);
			}
		}
	}

	public void SetGetCampInfoTime(int week) 
	{
		CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
		UEGame game = UEGlobal.GetGame();
		if (config == null || game == null)
		{
			return;
		}

		//获取同步时间
		mSynInterval = config.time_syn;
		DateTime serverTime = game.GetServLocalTime();
		int daySecond = serverTime.Hour * 3600 + serverTime.Minute * 60 + serverTime.Second;
		// Steps back by the time elapsed since the last sync boundary, counted from
		// time_syn_start. With an interval of 60, a start of 0 and 3725 seconds into the day, the
		// remainder is 5 and sec is -5. If the day's seconds are below time_syn_start, the C#
		// remainder is negative, so sec becomes positive.
		int sec = (config.time_syn > 0) ? -(int)((daySecond - config.time_syn_start) % config.time_syn) : 0;
		//将同步的时间置前一个时间，保证在返回内容后进行时间刷新
		mLastSynTime = serverTime.AddSeconds(sec);
		//获取结算时间
		int seconds = UETimeUtil.GetWeekdayIntervalSeconds(mConfig.statement_time, serverTime);
		if (seconds < 0) { seconds += 7 * 24 * 3600; }

		// A second offset, built from statement_time against fixed weekday and hour constants, and
		// also wrapped into one week.
		int loop1 = (1 - (int)mConfig.statement_time.weekday) * 24 * 3600 + (5 - mConfig.statement_time.hour) * 3600 - mConfig.statement_time.minute * 60 - mConfig.statement_time.second;
		if (loop1 < 0) { loop1 += 7 * 24 * 3600; }

		weekCount = (UECampBattleMan.Week_Type_Enum)week;
		// When the settlement is no sooner than loop1, the given week parity flips between
		// SingleWeek and DoubleWeek. Any other week value stays as given.
		bool isNeedChangeWeekinfo = seconds < loop1;
		if (isNeedChangeWeekinfo == false)
		{
			if (weekCount == UECampBattleMan.Week_Type_Enum.SingleWeek)
			{
				weekCount = UECampBattleMan.Week_Type_Enum.DoubleWeek;
			}
			else if (weekCount == UECampBattleMan.Week_Type_Enum.DoubleWeek)
			{
				weekCount = UECampBattleMan.Week_Type_Enum.SingleWeek;
			}
		}
		 
		// If the settlement week does not match the resulting week type, the settlement is one
		// more week away; 604800 is 7 × 24 × 3600 seconds.
		if ((int)mConfig.statement_week != (int)weekCount)
		{
			mSettlementTimes = serverTime.AddSeconds(seconds + 604800);
		}
		else
		{
			mSettlementTimes = serverTime.AddSeconds(seconds);
		}
		// Updates the labels at once instead of waiting for the next counter period.
		RefreshTime();
	}

	protected override void Tick()
	{
		base.Tick();

		if (mCounter != null)
		{
			uint deltaTime = (uint)(Time.deltaTime * 1000);
			// Each time IncCounter reports true, the counter restarts and both countdowns are
			// redrawn.
			if (mCounter.IncCounter(deltaTime))
			{
				mCounter.Reset(false);
				RefreshTime();
			}
		}
	}

	private void RefreshTime()
	{
		DateTime serverTime = UEGlobal.GetGame().GetServLocalTime();

		// With an interval of 60 and DetaleTime 3: 50 s elapsed shows 10, 62 s shows 0, and 64 s
		// sends GetCampInfo and shows 0. The request repeats on each refresh until
		// SetGetCampInfoTime moves mLastSynTime forward.
		if (mSynInterval > 0)
		{
			//计时3秒时发送时间请求，最后正常显示0
			int diff = (int)(serverTime - mLastSynTime).TotalSeconds;
			if (diff > mSynInterval + DetaleTime)
			{
				UEC2SCmd.GetCampInfo();
				if(SynLabel != null)
				{
					SynLabel.text = UIUtility.TimeLengthToString(0);
				}
			}
			else
			{
				if (mSynInterval < diff)
				{
					if(SynLabel != null)
					{
						SynLabel.text = UIUtility.TimeLengthToString(0);
					}
				}
				else
				{
					if(SynLabel != null)
					{
						SynLabel.text = UIUtility.TimeLengthToString(mSynInterval - diff);
					}
				}
			}
		}

		TimeSpan span = mSettlementTimes - serverTime;
		int seconds = (int)span.TotalSeconds;
		// A settlement time that has already passed shows zero instead of a negative length.
		if (seconds < 0)
		{
			seconds = 0;
		}
		
		if (CloseLabel != null)
		{
			CloseLabel.text = UIUtility.TimeLengthToString(seconds);
		}
	}
}
