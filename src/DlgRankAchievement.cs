public class DlgRankAchievement : DlgPanel
{
}
