public class DlgRankBadmen : DlgPanel
{
}
