public class DlgLeagueChangeName : DlgPanel
{
}
