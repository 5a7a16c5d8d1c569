/// <summary>
/// Guild events sent to the analytics log; the log records the name.
/// </summary>
public enum GROWTHY_GUILD_TAG
{
    GUILD_ACTIVITY,
    MEMORIAL_SERVICE,
    GET_GUILD_BONUS,
    REINFORCE_SKILL,
}
