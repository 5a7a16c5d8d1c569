public class DlgRankPlayerlevel : DlgPanel
{
}
