/// <summary>
/// Definitions of the servant (companion) system.
/// </summary>
public class UEServantDef
{
    // Summon slots of the host
    public const int MAX_SUMMON_LOCATION = 5;
    // Star levels a servant can reach
    public const int MAX_STAR = 5;

    // Orders of the servant list; the summon dialog's tabs are 1 to 5
    public enum SORT_TYPE
    {
        SORT_NULL = 0,
        SORT_BY_STAR = 1,
        SORT_BY_LEVEL = 2,
        SORT_BY_QUALITY = 3,
        SORT_BY_POWER = 4,
        SORT_BY_HP = 5,
    }
}
