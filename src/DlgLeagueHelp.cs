/// <summary>
/// Help page: How leagues work: ranks, contribution and activities. The text is the string LEAGUE_HELP.
/// </summary>
public class DlgLeagueHelp : DlgPanel
{
    public UILabel ContentLabel;

    public override void OnShow()
    {
        base.OnShow();
        if (ContentLabel != null)
        {
            ContentLabel.text = UEGlobal.GetString("LEAGUE_HELP");
        }
    }
}
