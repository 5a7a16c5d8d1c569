public class DlgExchangeMain : DlgPanel
{
}
