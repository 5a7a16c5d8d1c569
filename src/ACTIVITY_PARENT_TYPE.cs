/// <summary>
/// The activity tab an activity sits in (the activity row's parentType).
/// </summary>
public enum ACTIVITY_PARENT_TYPE
{
    NONE = 0,
    NORMAL = 1,
    PVP = 2,
}
