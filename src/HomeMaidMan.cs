/// <summary>
/// The maid buy types as the maid dialog names them; the same numbers as Maid_BuyType.
/// </summary>
public class HomeMaidMan
{
    public enum maid_buy_type_enum
    {
        COIN = 0,           // home coins only
        CASH = 1,           // diamonds only
        COMPLEMENT = 2,     // home coins, the rest in diamonds
    }
}
