public class DlgLeagueBossCell : DlgGridCell
{
}
