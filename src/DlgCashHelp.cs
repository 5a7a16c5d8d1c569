public class DlgCashHelp : DlgPanel
{
}
