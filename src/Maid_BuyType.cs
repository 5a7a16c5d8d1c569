// How a maid is paid for (MAID_CONFIG.maid_buy_type), as MAID_CONFIG.BuyType
public enum Maid_BuyType
{
    OnlyHomeCoin = 0,
    OnlyCash = 1,
    HomeCoinFirst = 2,
}

// A maid action kind: greeting the visitor, or resting
public enum Action_Type
{
    Welcom = 0,
    Rest = 1,
}
