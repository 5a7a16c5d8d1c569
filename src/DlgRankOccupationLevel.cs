public class DlgRankOccupationLevel : DlgPanel
{
}
