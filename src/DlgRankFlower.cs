public class DlgRankFlower : DlgPanel
{
}
