public class DlgRankingBase : DlgPanel
{
}
