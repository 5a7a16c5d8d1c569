public class UEAuctionMan
{
    public class AuctionInfo
    {
    }
    public enum PRIOR_TYPE
    {
    }
    public enum SORT_TYPE
    {
    }
}
