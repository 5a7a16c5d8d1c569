/// <summary>
/// What an activity opens (the activity row's openType).
/// </summary>
public enum ACTIVITY_TYPE
{
    NONE = 0,
    BOUNTY = 1,
    NORMAL_ACTIVITY = 2,
    LIMIT_ACTIVITY = 3,
    LEAGUE_ACTIVITY = 4,
    FESTIVAL = 5,
    Vision3V3 = 6,
    BATTLE = 7,
    ARENA_OFFLINE = 8,
    ARENA_3V3 = 9,
    CHAOS_BATTLE = 10,
    LEAGUE_WAR = 11,
    CAMP_BATTLE = 12,
}
