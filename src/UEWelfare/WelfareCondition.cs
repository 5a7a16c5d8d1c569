namespace UEWelfare
{
    /// <summary>
    /// What a welfare activity's awards ask. The order matters: the client judges the conditions up
    /// to COND_CHARGE_ONCE itself, the game server those after it (UEWelfareActivity.IsServerDataFormGS).
    /// </summary>
    public enum WelfareCondition
    {
        COND_NULL = 0,
        COND_LEVEL = 1,
        COND_FIGHT_VALUE = 2,
        COND_VIP = 3,
        COND_CHARGE_ONCE = 4,
        COND_SIGN_IN = 5,
        COND_ACC_SIGN_IN = 6,       // days signed in in all
        COND_OPEN_SERVER = 7,       // days since the server opened
        COND_BUY = 8,
        COND_BUY_DAY = 9,
        COND_RAND = 10,             // one award drawn at random
    }
}
