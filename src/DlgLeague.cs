/*
 * Shows the host league's info panel: level, camp, name, announcement, ID, reputation toward the
 * next level, member and reserve counts, and buttons gated by permissions. SetData, called from
 * OnInit, fills the panel from the host league and the league config, then requests accuse info.
 * OnAccuseDataRe handles that reply and sets AccuseDeadline. Tick passes it to UpdateTime, which
 * shows a countdown and requests the info again when time runs out. Button handlers check the
 * level cap, reputation and money shortfalls, fighting and war time locally before sending
 * requests or opening other dialogs. Editing the announcement reveals SureBtn, and SetAnnounce
 * hides it again.
 */
using System;
using GNET;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using DashFire;

public class DlgLeague : DlgPanel 
{
    /// <summary>
    /// 24 hours in seconds. It is added to the server's start_time to get the accuse deadline.
    /// </summary>
    private const int AccuseTime = 24 * 3600;
    public UILabel LvLabel;
    public UILabel CampLabel;
    public UILabel NameLabel;
    public UILabel AnnoucementLabel;
    public UILabel LevelProgressLabel;
    public UIProgressBar LevelProgress;
    public DlgButton LevelBtn;
    public UILabel MoneyProgressLabel;
    public UIProgressBar MoneyProgress;
    public DlgButton DonationBtn;
    public DlgButton ChangeNameBtn;
    public UILabel PlayerNumLabel;
    public UILabel PreparatoryNumLabel;
    public UILabel LeagueIDLabel;
    public UILabel LeagueUpgradeNeedMoneyLabel;
    public UILabel LeagueDonationCounterLabel;
    public UIInput AnnounceInput;
    public DlgButton SureBtn;
    public UILabel ReserveMaxLabel;
    public DlgButton AccuseBtn;
    public UILabel AccuseTime_Label;
    /// <summary>
    /// -1 means no countdown is running, so UpdateTime does nothing.
    /// </summary>
    int AccuseDeadline;
    /// <summary>
    /// The last hour and minute written to the label, so the text is rebuilt only when the minute
    /// changes.
    /// </summary>
    int LastHour;
    int LastMin;

    UELeague mLeague;
    public override void OnInit()
    {
        base.OnInit();


        if (LevelBtn != null)
        {
            LevelBtn.SetOnClickCallback(this.UpgradeBtnOnClick);
        }

        if (DonationBtn != null)
        {
            DonationBtn.SetOnClickCallback(this.OnClickDonationBtn);
        }

        if (SureBtn != null)
        {
            SureBtn.gameObject.SetActive(false);
            SureBtn.SetOnClickCallback(this.OnAnnouceChangeClicked);
        }

        if (ChangeNameBtn != null)
        {
            ChangeNameBtn.SetOnClickCallback(this.OnNameChangeClicked);
        }        
        if (AnnounceInput != null)
        {
            // Any edit to the input reveals the confirm button.
            AnnounceInput.onChange.Add(new EventDelegate(AnnounceEdit));
        }
        if (AccuseBtn != null)
        {
            AccuseBtn.SetOnClickCallback(OnAccuseBtnClick);
            // The accuse button and timer stay hidden until OnAccuseDataRe decides from the server
            // reply.
            AccuseBtn.Show(false);
        }
        if (AccuseTime_Label != null)
        {
            AccuseTime_Label.gameObject.SetActive(false);
        }
        SetData();
    }
    public void OnAccuseDataRe(LeagueImpeachApply_Re data)
    {
        if (data == null)
        {            
            return;
        }
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {            
            return;
        }
        UELeagueDetail detail = league.GetDetail();
        if (detail == null)
        {            
            return;
        }
        LEAGUE_CASTES myCaste = detail.GetCaste(UEGlobal.GetHostPlayerID());
        // 0 hides the accuse controls and stops the countdown. 1 shows the button. Other values
        // change nothing.
        if (data.can_impeach == 0)
        {
            //do not have right
            if (AccuseBtn != null)
            {
                AccuseBtn.Show(false);
            }
            if (AccuseTime_Label != null)
            {
                AccuseTime_Label.gameObject.SetActive(false);
            }
            AccuseDeadline = -1;
            
            return;
        }
        else if (data.can_impeach == 1)
        {
            // A start_time of 0 or less means no accuse is running, so no countdown is shown.
            if (data.start_time <= 0)
            {
                if (AccuseTime_Label != null)
                {
                    AccuseTime_Label.gameObject.SetActive(false);
                }
                AccuseDeadline = -1;        
            }
            else
            {
                if (AccuseTime_Label != null)
                {
                    AccuseTime_Label.gameObject.SetActive(true);
                }
                // Example: start_time T gives a deadline of T + 86400. LastHour and LastMin are
                // reset so the next UpdateTime always writes the label.
                AccuseDeadline = data.start_time + AccuseTime;
                LastHour = -1;
                LastMin = -1;               
            }
            if (AccuseBtn != null)
            {
                AccuseBtn.Show(true);
                // The button is enabled only when no accuse has been made yet and the host has the
                // accuse right.
                if (data.impeached == 0)
                {
                    if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_ACCUSE))
                    {
                        AccuseBtn.SetEnable(true);
                    }
                    else
                    {
                        AccuseBtn.SetEnable(false);                        
                    }
                }
                else
                {
                    AccuseBtn.SetEnable(false);
                }
            }
        }
    }
    protected override void Tick()
    {
        base.Tick();
        UpdateTime();
    }
    void UpdateTime()
    {
        if (AccuseTime_Label == null)
        {
            return;
        }
        if (AccuseDeadline == -1)
        {
            return;
        }
       
        // Remaining seconds. Example: 5430 gives hour 1 and min (5430 - 3600) / 60 = 30.
        int time = AccuseDeadline - UEGlobal.GetGame().GetCurServStampTime();
        if (time > 0)
        {
            int hour = time / 3600;
            int min = (time - hour * 3600) / 60;
            // 检测当前的时长，如果相同则表示分钟数没有发生改变，直接返回
            if (hour == LastHour && min == LastMin)
            {
                return;
            }
            LastHour = hour;
            LastMin = min;
            if (hour > 0)
            {
                // Picks between two string keys depending on whether the hour count has one or two
                // digits.
                AccuseTime_Label.text = hour >= 10 ? string.Format(UEGlobal.GetString("HOME_LEFT_HOUR2"), hour) : string.Format(UEGlobal.GetString("HOME_LEFT_HOUR1"), hour);
            }
            else if (hour == 0)
            {
                if (min > 0)
                {
                    if (min >= 10)
                    {
                        AccuseTime_Label.text = string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE2"), min);
                    }
                    else
                    {
                        AccuseTime_Label.text = string.Format(UEGlobal.GetString("HOME_LEFT_MINUTE1"), min);
                    }
                }
                else
                {
                    // Reached with zero hours and zero minutes, which means less than a minute is
                    // left.
                    AccuseTime_Label.text = string.Format(UEGlobal.GetString("HOME_LESS_MINUTE"));
                }
            }
        }
        else
        {
            // On expiry the countdown stops and the accuse info is requested again to refresh the
            // state.
            AccuseTime_Label.text = string.Format(UEGlobal.GetString("HOME_LESS_MINUTE"));
            AccuseDeadline = -1;
            UEC2SDlv.GetLeagueAccuseInfo();
        }
    }
    public  void SetData()
    {
        mLeague = UEGlobal.GetHostLeague();
        if (mLeague == null)
        {
            return;
        }
        UELeagueDetail detail = mLeague.GetDetail();
        if (detail == null)
        {
            return;
        }
       LEAGUE_CONFIG config = UEDataUtil.GetLeagueConfig();
        if (config == null)
        {
            return;
        }
        // Without the announce right, the input cannot be edited.
        if (!UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_ANNOUNCE))
        {
            AnnounceInput.enabled = false;
        }

        //等级
        if (LvLabel != null)
        {
            LvLabel.text = mLeague.GetLevel().ToString();
        }

        //阵营
        if (CampLabel != null)
        {
            CampLabel.text = UECampBattleMan.GetCampName(mLeague.GetCamp());
            // NONE_CAMP keeps the label's existing color.
            if (mLeague.GetCamp() != UECampBattleMan.CAMP_ENUM.NONE_CAMP)
            {
                CampLabel.color = UECampBattleMan.GetCampColor(mLeague.GetCamp());
            }
        }

        //名字
        if (NameLabel != null)
        {
            NameLabel.text = mLeague.GetName();
        }

        //公告
        if (AnnoucementLabel != null)
        {
            AnnoucementLabel.text = mLeague.GetAnnounce_Inner();
        }


        // An empty announcement is replaced by the default text.
        if (string.IsNullOrEmpty(mLeague.GetAnnounce_Inner()))
        {
            AnnoucementLabel.text = UEGlobal.GetString("LEAGUE_ANNOUNCE_DEFAULT");
        }

        //仙盟ID
        if (LeagueIDLabel != null)
        {
            LeagueIDLabel.text = mLeague.mID.ToString();
        }

        //升级所需（升级经验）
        if (LevelProgressLabel != null)
        {
            // The level-up row is at index level - 1. require_repus[0] is compared with
            // GetReputation(1), and require_repus[1] is compared with GetReputation(2), as in
            // UpgradeBtnOnClick.
            LevelProgressLabel.text = UIUtility.GetProgressText(mLeague.GetDetail().GetReputation(1), config.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value);
        }

        //升级所需（升级经验）
        if (LevelProgress != null)
        {
            // Example: reputation 300 against a requirement of 1200 gives 0.25.
            LevelProgress.value = (float)mLeague.GetDetail().GetReputation(1) / (float)config.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value;
        }

        //升级所需（升级资金）
        if (LeagueUpgradeNeedMoneyLabel != null)
        {
            LeagueUpgradeNeedMoneyLabel.text = config.league_level_ups[mLeague.GetLevel() - 1].require_repus[1].value.ToString();
        }

        //成员数量
        if (PlayerNumLabel != null && mLeague.GetDetail().GetLeagueMemberList() != null && UEGlobal.GetLeagueMan() != null)
        {
             PlayerNumLabel.text = string.Format("{0}/{1}", mLeague.GetDetail().GetLeagueInfo().full_members_num, UEGlobal.GetLeagueMan().GetMaxMemberNum((uint)mLeague.GetLevel()));
        }

        //预备人数
        if (PreparatoryNumLabel != null && mLeague.GetDetail().GetLeagueMemberList() != null && UEGlobal.GetLeagueMan() != null)
        {
             PreparatoryNumLabel.text = string.Format("{0}/{1}", mLeague.GetDetail().GetLeagueInfo().reserve_members_num, UEGlobal.GetLeagueMan().GetMaxReserveNum((uint)mLeague.GetLevel()));
             // The full-reserve marker is only turned on here. SetData never hides it.
             if (mLeague.GetDetail().GetLeagueInfo().reserve_members_num >= UEGlobal.GetLeagueMan().GetMaxReserveNum((uint)mLeague.GetLevel()))
             {
                 ReserveMaxLabel.gameObject.SetActive(true);
             }
        }

        //捐赠金钱
        if (MoneyProgressLabel != null)
	    {
            MoneyProgressLabel.text = mLeague.GetDetail().GetReputation(2).ToString();
	    }

        if (ChangeNameBtn != null)
        {
            if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CHANGE_NAME))
            {
                ChangeNameBtn.gameObject.SetActive(true);
            }
            else
            {
                ChangeNameBtn.gameObject.SetActive(false);
            }            
        }

        if (LevelBtn != null)
        {
            // At max level the button stays clickable but grayed, so a click reaches the max-level
            // notice in UpgradeBtnOnClick. Without the level-up right, the button is only
            // disabled.
            if (mLeague.GetLevel() == UELeagueUtils.GetLeagueMaxLevel())
            {
                LevelBtn.gameObject.SetActive(true);
                LevelBtn.SetEnable(true);
                LevelBtn.SetGray(true);
            }
            else if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_LVLUP))
            {
                LevelBtn.gameObject.SetActive(true);
                LevelBtn.SetEnable(true);
            }
            else
            {
                LevelBtn.SetEnable(false);
            }            
        }

        // Each SetData call requests the accuse state, and the reply updates the accuse controls.
        UEC2SDlv.GetLeagueAccuseInfo();
    }

    public override void OnShow()
    {
        base.OnShow();
        UEHostTask tasks = UEGlobal.GetHostTaskMan();
        if (tasks == null)
        {
            return;
        }
        // The donation counter shows 1/1 if any one of the three tasks is complete.
        if (tasks.IsTaskComplete(736, 1) || tasks.IsTaskComplete(884, 1) || tasks.IsTaskComplete(885, 1))
        {
            LeagueDonationCounterLabel.text = "1/1";
        }
        else
        {
            LeagueDonationCounterLabel.text = "0/1";
        }
    }
    void UpgradeBtnOnClick()
    {
        mLeague = UEGlobal.GetHostLeague();
        if (mLeague == null)
        {
            return;
        }
        LEAGUE_CONFIG config = UEDataUtil.GetLeagueConfig();
        if (config == null)
        {
            return;
        }

        string content;
        // The confirm text uses the money requirement of the current level row.
        content = string.Format(UEGlobal.GetString("LEAGUE_UPGRADE_CONFIRM"), config.league_level_ups[mLeague.GetLevel() - 1].require_repus[1].value);
        
        if (mLeague.GetLevel() == UELeagueUtils.GetLeagueMaxLevel())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_LEVEL_UP_MAX"), DlgTipMan.MessageType.ERROR);
            return;
        }
    
        // A positive value is a shortfall. Example: need 1000 with 800 gives DiffExp 200, and
        // money need 500 with 600 gives -100. Only NEED_EXP is then shown, with 200.
        int DiffExp = config.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value - mLeague.GetDetail().GetReputation(1);
        int DiffMoney = config.league_level_ups[mLeague.GetLevel() - 1].require_repus[1].value - mLeague.GetDetail().GetReputation(2);
        if (DiffExp > 0 && DiffMoney > 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_LEVEL_UP_NEED_ALL"), DiffExp, DiffMoney), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (DiffExp > 0 && DiffMoney <= 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_LEVEL_UP_NEED_EXP"), DiffExp), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (DiffExp <= 0 && DiffMoney > 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_LEVEL_UP_NEED_MONEY"), DiffMoney), DlgTipMan.MessageType.ERROR);
            return;
        }
        // The level-up request is sent only when the player confirms with OK.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, content, string.Empty, (witchbth, info1, info2, info3) =>
        {
            if (witchbth == DlgMsgBox.MB_BUTTON.OK)
            {
                if (UEGlobal.GetLeagueMan() != null)
                {
                    UEGlobal.GetLeagueMan().RequestLeagueLevelUp();
                }                
            }
        });
    }

    /// <summary>
    /// Opens the donation dialog, then closes this panel and the main league dialog.
    /// </summary>
    void OnClickDonationBtn()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueDonation>(false);
        Close();
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();
    }
    public void SetName(string newName)
    {
        if (NameLabel != null)
        {
            NameLabel.text = newName;
        }
    }
    public void SetAnnounce(String content)
    {
        // Both controls are needed. SureBtn is hidden because the input now shows the saved text.
        if (AnnounceInput != null && SureBtn != null)
        {
            AnnounceInput.value = content;
            SureBtn.gameObject.SetActive(false);
        }
    }
    public void OnAnnouceChangeClicked()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }
        // The request is sent only when the edited text differs from the current announcement.
        if ((league.GetAnnounce_Inner() != this.AnnounceInput.value) && UEGlobal.GetLeagueMan() != null)
        {            
            UEGlobal.GetLeagueMan().RequestLeagueAnnouce(this.AnnounceInput.value);

        }
    }

    public void OnNameChangeClicked()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }
        UELeagueActivityMan man = UEGlobal.GetLeagueActivityMan();
        if (man == null)
        {
            return;

        }
        // Renaming is refused while fighting or during the league war activity. Otherwise the
        // rename dialog opens and this panel hides.
        if (player.Fighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_OP_RENAME_IN_FIGHTING"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (man.IsInActivityTime(UELeagueActivityMan.LeagueActivityType.War))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_OP_RENAME_IN_WAR"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueChangeName>(false);
        Hide();
    }
    public void AnnounceEdit()
    {
        SureBtn.gameObject.SetActive(true);
    }

    public void OnAccuseBtnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("LEAGUE_ACCUSE_SURE")), string.Empty, AccuseSureCallBack);
    }
    /// <summary>
    /// Only the OK button sends the accuse application.
    /// </summary>
    void AccuseSureCallBack(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SDlv.ApplyLeagueAccuse();
        }     
    }
}
