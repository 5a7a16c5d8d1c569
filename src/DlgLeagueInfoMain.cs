public class DlgLeagueInfoMain : DlgPanel
{
}
