public class DlgRankCell : DlgGridCell
{
}
