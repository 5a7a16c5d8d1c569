public class DlgRankLeague : DlgPanel
{
}
