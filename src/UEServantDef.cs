/// <summary>
/// Definitions of the servant (companion) system.
/// </summary>
public class UEServantDef
{
    // Summon slots of the host
    public const int MAX_SUMMON_LOCATION = 5;
    // Star levels a servant can reach
    public const int MAX_STAR = 5;
    // The SERVANT_REFINE_CONFIG record, beside the common (1122) and level (1123) configs
    public const uint SERVANT_REFINE_CONFIG_TID = 1124;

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
