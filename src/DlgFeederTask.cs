public class DlgFeederTask : DlgPanel
{
}
