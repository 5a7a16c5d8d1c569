public class DlgLeagueDonation : DlgPanel
{
}
