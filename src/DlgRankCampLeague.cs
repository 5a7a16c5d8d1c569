public class DlgRankCampLeague : DlgPanel
{
}
