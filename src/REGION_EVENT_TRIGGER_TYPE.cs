// When a region event may fire again (UEWorldEventRecord)
public enum REGION_EVENT_TRIGGER_TYPE
{
    NO_LIMIT = 0,
    LIFE_ONCE = 1,
    WORLD_ONCE = 2,
}
