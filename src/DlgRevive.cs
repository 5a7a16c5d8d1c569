/*
 * Runs the death dialog, which offers a free revive after a countdown and a paid revive that costs
 * a pack item or cash, and sends the player's choice to the server. SetTimes fills the panel: it
 * reads resurrect config 2583, picks a cost tier from the death count, decides whether paying is
 * allowed and starts mCounter. Tick then runs that countdown, enables the free button and may
 * press it for the robot. A separate 500-unit poll in Tick closes the panel once the host player
 * is no longer dead. OnHide writes the death count and the remaining seconds back onto the host
 * player.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UE = UnityEngine;
using BelraVex;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;

public class DlgRevive : DlgPanel
{
    /// <summary>
    /// Id of the resurrect time config record read in SetTimes; the record fetched must also report
    /// DT_RESURRECT_TIME_CONFIG or SetTimes stops.
    /// </summary>
    const uint ConfID = 2583;
    /// <summary>
    /// The blue icon is used when bound cash alone covers the price; the gold icon is used
    /// otherwise, or when the price cannot be paid.
    /// </summary>
    const string IconBlueDiamond = "common_ico_diamond_blue";
    const string IconGoldDiamond = "common_ico_diamond_gold";
    public DlgButton FreeBtn;
    public DlgButton PayBtn;
    public UILabel TimeLabel;
    public UILabel HpLabel1;
    public UILabel DiamondLabel;
    public UILabel HpLabel2;
    public UILabel TitleLabel;
    public UISprite GoldSprite;
    public UISprite ItemSprite;
    public GameObject NormalNode;
    public GameObject SpecialNode;
    public UILabel LeftTimes_Label;
    public GameObject FreeNode;
    public GameObject PayNode;
    public GameObject NormalFreeParentNode;
    public GameObject OnlyFreeParentNode;
    private string mTitleName;
    private int mValue;
    /// <summary>
    /// Raw death count before the tier clamp, written back to the host player in OnHide.
    /// </summary>
    private int mTimes;
    private int mDelay;
    /// <summary>
    /// Countdown where 1000 units are one second; it stays null until SetTimes reaches its end.
    /// </summary>
    private UECounter mCounter;
    private UECounter mStateCounter;
    /// <summary>
    /// Pay button state, combined from affordability, battle bans and the instance revive limit.
    /// </summary>
    private bool CanPayUse = true;
    public override void OnInit()
    {
        base.OnInit();
        FreeBtn.SetOnClickCallback(OnFreeBtnClick);
        PayBtn.SetOnClickCallback(OnPayBtnClick);

        // The free button starts disabled; SetTimes enables it at once for a zero delay, otherwise
        // Tick enables it when the countdown runs out.
        FreeBtn.SetEnable(false);

        // Polls the host player's state every 500 counter units, which is half a second on the
        // same scale as mCounter.
        mStateCounter = new UECounter();
        mStateCounter.period = 500;
        mStateCounter.pause = false;
    }
    public void OnFreeBtnClick()
    {
        // CheckCanAutoReborn already returns false when no robot is running, so this changes robot
        // state only when the robot runs but auto-revive is forbidden by league war, camp battle
        // or a listed area; the robot is then stopped with a manual source.
        if (!CheckCanAutoReborn())
        {
            UERobot tRobot = UEGlobal.GetRobot();
            if (tRobot != null && tRobot.IsRunning())
            {
                tRobot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
            }
        }
        // Free revive request; the pay button sends 0 through the same call.
        UEC2SCmd.UEGSC2SRessurect(1);
    }
    public void OnPayBtnClick()
    {
        // Same gate as the free button, but here SetRun is called with true.
        if (!CheckCanAutoReborn())
        {
            UERobot tRobot = UEGlobal.GetRobot();
            if (tRobot != null && tRobot.IsRunning())
            {
                tRobot.SetRun(true, UERobot.RobotSourceType.SOURCE_MANNUAL);
            }
        }
        UEC2SCmd.UEGSC2SRessurect(0);
    }
    public void SetName(string title)
    {
        mTitleName = title;
        // The localised REVIVE_KILLER pattern takes the killer's name as {0}.
        TitleLabel.text = string.Format(UEGlobal.GetString("REVIVE_KILLER"), mTitleName);
    }
    public override void OnHide()
    {
        base.OnHide();
        // Without a host player there is nowhere to store the state, so nothing is saved.
        if (UEGlobal.GetHostPlayer() == null)
            return;

        UEGlobal.GetHostPlayer().Revive_Times = mTimes;

        // Remaining seconds are the period minus the elapsed count, truncated: period 5000 and
        // counter 3200 leave 1800, which is saved as 1. With no counter, or nothing left, 0 is
        // stored.
        int second = 0;
        if (mCounter != null && (int)(mCounter.period - mCounter.counter) > 0)
            second = (int)((mCounter.period - mCounter.counter) / 1000);
        UEGlobal.GetHostPlayer().Revive_Delay = second;
    }
    /// <summary>
    /// Fills every label and button from the death count, the free-revive delay in seconds and, for
    /// instances, the number of revives already used. A count below 1 skips everything after the
    /// node toggle. A missing data manager, config, host player or treasure returns early and
    /// leaves the later labels and the countdown as they were.
    /// </summary>
    public void SetTimes(int count, int delay, int instance_reborn_times = 0)
    {
        // The normal layout is shown when the robot may auto-revive here, and the special one
        // otherwise.
        if (NormalNode != null && SpecialNode != null)
        {
            NormalNode.SetActive(CheckCanAutoReborn());
            SpecialNode.SetActive(!CheckCanAutoReborn());
        }

        if (count < 1)
            return;

        // The generic dead title is used only when SetName has not set a killer name earlier.
        if (null == mTitleName)
            TitleLabel.text = string.Format(UEGlobal.GetString("REVIVE_DEAD"));
        // The unclamped count is kept so that OnHide saves the real value rather than the tier.
        mTimes = count;
        mDelay = delay;

        // ResurrectList is indexed with count-1, so every count of 10 or more uses the tenth
        // entry; for example, count 12 reads index 9.
        if (count >= 10)
            count = 10;

        DataMan dataman = UEGlobal.GetGame() != null ? UEGlobal.GetDataMan() : null;
        if (dataman == null) return;

        DATA_TYPE dataType;
        RESURRECT_TIME_CONFIG resTimeConf = (RESURRECT_TIME_CONFIG)dataman.GetData(ConfID, ID_SPACE.ID_SPACE_CONFIG, out dataType);
        if (dataType != DATA_TYPE.DT_RESURRECT_TIME_CONFIG || resTimeConf == null) return;

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null) return;

        // Shows the full delay before the countdown starts.
        TimeLabel.text = string.Format("({0})", mDelay);

        if (mDelay == 0)
            FreeBtn.SetEnable(true);

        // Free revive HP: MaxHP 8000 with a ratio of 0.3 shows "2400(30%)". Both numbers are
        // truncated to int.
        HpLabel1.text = string.Format("{0}({1}%)", (int)(player.MaxHP * resTimeConf.resurrect_free_hp_recover), (int)(resTimeConf.resurrect_free_hp_recover * 100));

        // When the tier asks for at least one item and the normal pack holds enough, the pay
        // option shows that item and its count instead of a cash price.
        int itemNum = (int)UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(resTimeConf.ResurrectList[count - 1].resurrect_item_tid);

        if (resTimeConf.ResurrectList[count - 1].resurrect_item_num > 0 && itemNum >= resTimeConf.ResurrectList[count - 1].resurrect_item_num)
        {
            string itemName = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetAllItemsByTid(resTimeConf.ResurrectList[count - 1].resurrect_item_tid)[0].Name;
            DiamondLabel.text = string.Format("{0}", resTimeConf.ResurrectList[count - 1].resurrect_item_num);
            DATA_TYPE dt;
            // The icon comes from the item's essence record; if that lookup fails, the sprite
            // keeps its previous image.
            DATA_ESSENCE itemEssence = UEGlobal.GetDataMan().GetData(resTimeConf.ResurrectList[count - 1].resurrect_item_tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE;
            if (itemEssence != null)
                UEUITools.SetSpriteName(ItemSprite, UIUtility.GetIconName(itemEssence.item_prop.icon_path));
            CanPayUse = true;
            ItemSprite.gameObject.SetActive(true);
            GoldSprite.gameObject.SetActive(false);
        }
        else
        {
            ItemSprite.gameObject.SetActive(false);
            GoldSprite.gameObject.SetActive(true);
            // Cash path: without treasure data the method stops here, so the pay button, the
            // second HP label and the countdown are not set.
            UEHostTreasure tHostTreasure = UEGlobal.GetHostTreasure();
            if (tHostTreasure == null)
            {
                return;
            }

            Int64 len = 0;
            // CheckCash decides affordability. If bound cash alone covers the price, the blue icon
            // is picked; otherwise the gold icon is.
            if (tHostTreasure.CheckCash(resTimeConf.ResurrectList[count - 1].resurrect_cash_price, ref len, true, false))
            {
			    CanPayUse= true;
                if (tHostTreasure.BindCash >= resTimeConf.ResurrectList[count - 1].resurrect_cash_price)
                    GoldSprite.spriteName = IconBlueDiamond;
                else
                    GoldSprite.spriteName = IconGoldDiamond;

                DiamondLabel.color = Color.white; 
            }
            else
            {

                // Unaffordable: gold icon, red price, and the pay button is disabled further down.
                GoldSprite.spriteName = IconGoldDiamond;

                DiamondLabel.color = Color.red;
				CanPayUse = false;

            }
            DiamondLabel.text = string.Format("{0}", resTimeConf.ResurrectList[count - 1].resurrect_cash_price);
        }

        // Paid revive is forbidden in battle dungeons on the central server and in camp battle
        // maps. There the pay node is hidden and the free node moves to the single-button slot.
        bool bForbidPay = false;
        if (UEGlobal.IsServerCentral() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            bForbidPay = true;
            CanPayUse = false;
        }
        if (UEGlobal.GetCampBattleMan() != null && UEGlobal.GetCampBattleMan().IsInCampBattleMap())
        {
            bForbidPay = true;
            CanPayUse = false;
        }

        // The layout only moves when all four nodes are assigned.
        if (FreeNode != null && PayNode != null
            && NormalFreeParentNode != null && OnlyFreeParentNode != null)
        {
            PayNode.SetActive(!bForbidPay);
            if (bForbidPay)
            {
                FreeNode.transform.position = OnlyFreeParentNode.transform.position;
            }
            else
            {
                FreeNode.transform.position = NormalFreeParentNode.transform.position;
            }
        }

        // The per-instance revive limit applies only in instances whose dungeon type is NULL or
        // TEAM and whose location type is a task or dynamic instance; elsewhere the limit label is
        // cleared.
        if( UEPlayerUtil.IsHostInInstance() && 
            (UEGlobal.GetDungeon() != null && (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NULL
            || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM)) )
		{
		    UEDungeon tDungeon = UEGlobal.GetDungeon();
            DYNAMIC_INSTANCE_CONFIG tConf = UEDataUtil.GetDungeonConfig(tDungeon.CurTemplID);
            if (tConf != null && (tConf.type == (int)LOCATION_TYPE.LT_TASK_INSTANCE || tConf.type == (int)LOCATION_TYPE.LT_DYNAMIC_INSTANCE))
			{
                // For example, reborn_times_max 3 with 3 already used gives 0. The label shows 0
                // and paying is disabled, while the free button is unaffected.
                int leftTimes = tConf.reborn_times_max - instance_reborn_times;
				if( leftTimes <= 0 )
				{
                    leftTimes = 0;
					CanPayUse = false;
				}
                if (LeftTimes_Label != null)
                    LeftTimes_Label.text = string.Format(UEGlobal.GetString("REVIVE_TIMES"), leftTimes.ToString());
			}
            else if (LeftTimes_Label != null)
            {
                LeftTimes_Label.text = null;
            }
		}
        else if (LeftTimes_Label != null )
        {
            LeftTimes_Label.text = null;
        }

		if(CanPayUse)
		{
        	PayBtn.SetEnable(true, false);
		}
		else
		{
			PayBtn.SetEnable(false);
		}

        // Paid revive HP uses the tier's own ratio, in the same "HP(percent)" form as the free
        // label.
        HpLabel2.text = string.Format("{0}({1}%)", (int)(player.MaxHP * resTimeConf.ResurrectList[count - 1].resurrect_hp_recover), (int)(resTimeConf.ResurrectList[count - 1].resurrect_hp_recover * 100));

        // A new counter replaces any earlier one. Its period is delay × 1000, so a 5-second delay
        // gives 5000, and Tick counts it up with the game tick time.
        mCounter = new UECounter();
        mCounter.period = (uint)(mDelay * 1000);
        mCounter.Reset(false);
    }             
    
    protected override void Tick()
    {
        base.Tick();

        // Every 500 units, this closes the panel if the host player is alive; while the player is
        // still dead, the poll restarts.
        if (mStateCounter != null && mStateCounter.IncCounter(UEGlobal.GetTickTime()))
        {
            UEHostPlayer tPlayer = UEGlobal.GetHostPlayer();
            if (tPlayer != null && !tPlayer.IsDead())
            {
                Close();
            }
            else
            {
                mStateCounter.Reset(false);
            }
        }     

        // There is nothing to count until SetTimes has created the countdown.
        if (mCounter == null) return;
        if (mCounter.IsFull() == false)
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            // Shown seconds are the remaining units divided by 1000 and truncated, so 1999 left
            // shows 1.
            int second = (int)((mCounter.period - mCounter.counter) / 1000);
            TimeLabel.text = string.Format("({0})", second);
            if (second <= -1)
                FreeBtn.SetEnable(true);
        }
        else
        {
            // Countdown done: free revive is allowed and the timer shows 0. This branch runs on
            // every tick for as long as the counter stays full.
            FreeBtn.SetEnable(true);
            TimeLabel.text = string.Format("(0)");
            // With the auto-revive setting on and auto-revive permitted here, the free button is
            // pressed for the player.
            if (UEGlobal.GetConfig().GameSet.autoReborn && CheckCanAutoReborn())
            {
                FreeBtn.SimulateClick();
            }
        }
    }                                                 

    /// <summary>
    /// Returns true only when the robot exists and runs, the special ID config and host player
    /// exist, and no enabled ban matches. The bans are league war state, being in a camp battle
    /// map, and standing closer than an entry's Distance to a point listed for the current
    /// instance. Each ban is active only when its config flag is above 0.
    /// </summary>
    private bool CheckCanAutoReborn()
    {
        UERobot tRobot = UEGlobal.GetRobot();
        if(tRobot == null || !tRobot.IsRunning())
            return false;

        SPECIAL_ID_CONFIG tConfig = UEDataUtil.GetSpecialIDConfig();
        if (tConfig == null)
            return false;

        UEHostPlayer tHostPlayer = UEGlobal.GetHostPlayer();
        if (tHostPlayer == null)
            return false;

        if (tConfig.use_LeagueWar_ForbidAutoreborn > 0 && tHostPlayer.IsInLeagueWarState())
            return false;

        if (tConfig.use_CampBattle_ForbidAutoreborn > 0)
        {
            UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
            if (campBattleMan != null && campBattleMan.IsInCampBattleMap())
                return false;
        }

        if (tConfig.use_SpecialArean_ForbidAutoreborn > 0)
        {
            List<UIDataAutoReBornForbid> lstAutoReborn = UIDataUtil.GetLstAutoReborn();
            if (lstAutoReborn != null)
            {
                for (int i = 0; i < lstAutoReborn.Count; i++)
                {
                    // Only entries for the current world's instance are checked, and the first one
                    // in range forbids auto-revive.
                    if (lstAutoReborn[i].InstanceId == UEGlobal.GetCurWorld().InstanceID)
                    {
                        Vector3 pos = new Vector3(lstAutoReborn[i].x, lstAutoReborn[i].y, lstAutoReborn[i].z);
                        if (UEMathUtil.MagnitudeH(pos - tHostPlayer.GetPos()) < lstAutoReborn[i].Distance)
                            return false;
                    }
                }
            }
        }

        return true;
    }
}
