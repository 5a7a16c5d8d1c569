using UnityEngine;

/// <summary>
/// The league dinner's activity panel (time left, task exp); an officer may add to it by donating
/// (UEGSC2SLeagueDinnerDonate).
/// </summary>
public class DlgLeagueDinner : DlgLeagueActivityBase
{
    public DlgButton DonateBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (DonateBtn != null)
        {
            DonateBtn.SetOnClickCallback(OnDonateClick);
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        if (DonateBtn != null)
        {
            DonateBtn.Show(UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_DINNER_APPLY));
        }
    }

    void OnDonateClick()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(new UEGSC2SLeagueDinnerDonate());
        }
    }
}
