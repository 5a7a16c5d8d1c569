public class DlgArenaRankings : DlgPanel
{
}
