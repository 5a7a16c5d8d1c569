/// <summary>
/// Kind of a map location (the location row's type).
/// </summary>
public enum LOCATION_TYPE
{
    LT_WORLD = 0,
    LT_TASK_INSTANCE = 1,
    LT_DYNAMIC_INSTANCE = 2,
}
