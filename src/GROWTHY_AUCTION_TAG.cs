/// <summary>
/// Kinds of auction analytics events.
/// </summary>
public enum GROWTHY_AUCTION_TAG
{
	SELL,
	BUY,
	CANCEL,
}
