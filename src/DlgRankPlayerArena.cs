public class DlgRankPlayerArena : DlgPanel
{
}
