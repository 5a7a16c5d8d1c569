/*
 * Builds an auction log string by appending the item name and the price to the base log's text.
 */
using System.Text;

/// <summary>
/// Auction log: the item ("id_name") and its price.
/// </summary>
public class UEGrowthyAuctionLog : UEGrowthyLog
{
    public UEGrowthyAuctionLog(GROWTHY_AUCTION_TAG tag)
    {
        mLTag = tag.ToString();
    }

    public string ItemName { get; set; }
    public int ItemPrice { get; set; }

    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_ITEM_NM") + ":" + GetQuotationMark(ItemName) + ",");
        // The price is appended bare, without GetQuotationMark, so a price of 1500 appears as 1500
        // right after the colon.
        sb.Append(GetQuotationMark("L_PRICE") + ":" + ItemPrice);
        return sb.ToString();
    }
}
