public class DlgExchange : DlgPanel
{
}
