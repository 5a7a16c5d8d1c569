public class DlgRankMountFightPoint : DlgPanel
{
}
