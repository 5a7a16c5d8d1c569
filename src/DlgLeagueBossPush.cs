using UnityEngine;

/// <summary>
/// The league boss prompt: an officer who may summon bosses picks one (DlgLeagueBoss); the
/// others go to the boss.
/// </summary>
public class DlgLeagueBossPush : DlgLeagueActivityPush
{
    protected override bool HasAuthority()
    {
        return UELeagueActivityMan.HasAuthority();
    }

    protected override void ChooseTarget()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueBoss>(false);
        Close();
    }

    protected override void ShowNotify()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_BOSS_NO_RIGHT"), DlgTipMan.MessageType.ERROR);
    }
}
