using UnityEngine;

/// <summary>
/// The main menu that the HUD's menu button opens: one button for each feature window, and the
/// host's exp bar. The red-point badges mark its buttons.
/// </summary>
public class DlgMainMenu : DlgPanel
{
    public DlgButton _activeButton;         // activity calendar
    public DlgButton _adventureButton;      // adventure and achievements
    public DlgButton _dailyTaskButton;      // tasks
    public DlgButton _minionButton;         // servants, mounts and artifacts
    public DlgButton _skillButton;
    public DlgButton _welfareButton;
    public DlgButton ButtonAuction;
    public DlgButton ButtonExchange;
    public DlgButton ButtonLeague;
    public DlgButton ButtonLottery;
    public DlgButton ButtonPVP;
    public DlgButton ButtonRanks;
    public DlgButton ButtonSkin;
    public DlgButton ButtonTitle;

    public UILabel ExpLabel;
    public UISlider ExpSlider;

    public override void OnInit()
    {
        base.OnInit();
        SetClick(_activeButton, OnActiveClick);
        SetClick(_adventureButton, OnAdventureClick);
        SetClick(_dailyTaskButton, OnDailyTaskClick);
        SetClick(_minionButton, OnMinionClick);
        SetClick(_skillButton, OnSkillClick);
        SetClick(_welfareButton, OnWelfareClick);
        SetClick(ButtonAuction, OnAuctionClick);
        SetClick(ButtonExchange, OnExchangeClick);
        SetClick(ButtonLeague, OnLeagueClick);
        SetClick(ButtonLottery, OnLotteryClick);
        SetClick(ButtonPVP, OnPVPClick);
        SetClick(ButtonRanks, OnRanksClick);
        SetClick(ButtonSkin, OnSkinClick);
        SetClick(ButtonTitle, OnTitleClick);
    }

    static void SetClick(DlgButton btn, DlgButton.ButtonDelegate callback)
    {
        if (btn != null)
        {
            btn.SetOnClickCallback(callback);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        DisplayExp();
    }

    // The host's exp against its level's: "cur/need" and the bar.
    public void DisplayExp()
    {
        long curExp;
        long needExp;
        float ratio = UEPlayerUtil.GetExp(out curExp, out needExp);
        if (ExpLabel != null)
        {
            ExpLabel.text = curExp + "/" + needExp;
        }
        if (ExpSlider != null)
        {
            ExpSlider.value = ratio;
        }
    }

    // A feature window replaces the menu.
    T OpenFeature<T>() where T : DlgPanel
    {
        Close();
        return UEGlobal.GetUIMan().OpenDialog<T>(false);
    }

    void OnActiveClick()
    {
        OpenFeature<DlgActivityMain>();
    }

    void OnAdventureClick()
    {
        DlgAdventureMain dlg = OpenFeature<DlgAdventureMain>();
        if (dlg != null)
        {
            dlg.OpenSubPanel(DlgAdventureMain.TabType.ADVENTURE);
        }
    }

    void OnTitleClick()
    {
        DlgAdventureMain dlg = OpenFeature<DlgAdventureMain>();
        if (dlg != null)
        {
            dlg.OpenSubPanel(DlgAdventureMain.TabType.TITLE);
        }
    }

    void OnDailyTaskClick()
    {
        OpenFeature<DlgTaskMain>();
    }

    void OnMinionClick()
    {
        OpenFeature<DlgMinionMain>();
    }

    void OnSkillClick()
    {
        OpenFeature<DlgSkillMain>();
    }

    void OnWelfareClick()
    {
        DlgChargeMain dlg = OpenFeature<DlgChargeMain>();
        if (dlg != null)
        {
            dlg.ClickTab(DlgChargeMain.ChargeTab.WELFARE);
        }
    }

    void OnAuctionClick()
    {
        OpenFeature<DlgAuctionMain>();
    }

    void OnExchangeClick()
    {
        OpenFeature<DlgExchangeMain>();
    }

    // Without a league the host may join or found one.
    void OnLeagueClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.GetLeague() != null)
        {
            OpenFeature<DlgLeagueMain>();
        }
        else
        {
            OpenFeature<DlgLeagueJoinOrCreate>();
        }
    }

    void OnLotteryClick()
    {
        DlgLottery dlg = OpenFeature<DlgLottery>();
        if (dlg != null)
        {
            dlg.ShowLotteryType(DlgLottery.SHOW_LOTTERY_TYPE.LUCK);
        }
    }

    void OnPVPClick()
    {
        OpenFeature<DlgArenaMain>();
    }

    void OnRanksClick()
    {
        OpenFeature<DlgRanksMain>();
    }

    void OnSkinClick()
    {
        OpenFeature<DlgSkinMain>();
    }
}
