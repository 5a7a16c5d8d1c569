public class DlgArenaBestRanking : DlgPanel
{
}
