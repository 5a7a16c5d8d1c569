public class DlgAuctionSell : DlgPanel
{
}
