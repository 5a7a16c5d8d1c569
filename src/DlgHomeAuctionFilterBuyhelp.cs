/// <summary>
/// Help panel opened by the buy panel's help button; it adds nothing to DlgPanel.
/// </summary>
public class DlgHomeAuctionFilterBuyhelp : DlgPanel
{
}
