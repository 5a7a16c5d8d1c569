public enum ACTIVITY_OPEN_STATE
{
}
