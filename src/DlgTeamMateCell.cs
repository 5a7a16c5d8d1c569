public class DlgTeamMateCell : DlgGridCell
{
}
