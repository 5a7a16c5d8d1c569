public class DlgExchangeRandom : DlgPanel
{
}
