using UnityEngine;

/// <summary>
/// The league dinner prompt: an officer with the dinner right may hold it (donate for it); the
/// others go to the dinner's place, or, while it isn't known yet, go as soon as it is.
/// </summary>
public class DlgLeagueDinnerPush : DlgLeagueActivityPush
{
    protected override bool HasAuthority()
    {
        return UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_DINNER_APPLY);
    }

    // Holding the dinner: the officer's donation starts it.
    protected override void ChooseTarget()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(new UEGSC2SLeagueDinnerDonate());
        }
        Close();
    }

    protected override void ShowNotify()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DINNER_NOT_READY"), DlgTipMan.MessageType.ERROR);
    }

    protected override void ReadyBtnOnClick()
    {
        if (!HasAuthority() && mMapID == 0)
        {
            // the place comes with the next push
            UELeagueDinner.IsWaitingNav = true;
            return;
        }
        base.ReadyBtnOnClick();
    }
}
