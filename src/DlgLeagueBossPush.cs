public class DlgLeagueBossPush : DlgPanel
{
}
