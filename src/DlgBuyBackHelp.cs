public class DlgBuyBackHelp : DlgPanel
{
}
