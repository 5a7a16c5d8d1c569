public class DlgLeagueHelp : DlgPanel
{
}
