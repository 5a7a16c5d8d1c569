/// <summary>
/// The currencies an exchange store charges in (EXCHANGE_STORE_CONFIG.token_type).
/// </summary>
public class EXCHANGE_CONFIG
{
	public enum TOKEN_TYPE
	{
		TOKEN_TYPE_CASH = 0,			// bound and unbound cash
		TOKEN_TYPE_CASH_NOBIND,			// unbound cash only
		TOKEN_TYPE_ITEM,				// items
		TOKEN_TYPE_POINT,				// an item counted as points (token_id)
		TOKEN_TYPE_FIRENDSHIP,			// friendship
		TOKEN_TYPE_STORE_EXP,			// stored experience
	}
}
