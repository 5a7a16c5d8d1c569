public class DlgLeagueRecord : DlgPanel
{
}
