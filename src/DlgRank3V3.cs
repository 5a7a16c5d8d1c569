public class DlgRank3V3 : DlgPanel
{
}
