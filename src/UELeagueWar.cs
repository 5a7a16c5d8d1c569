public class UELeagueWar
{
}
