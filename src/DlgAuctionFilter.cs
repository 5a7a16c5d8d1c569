public class DlgAuctionFilter : DlgPanel
{
}
