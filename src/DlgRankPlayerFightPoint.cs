public class DlgRankPlayerFightPoint : DlgPanel
{
}
