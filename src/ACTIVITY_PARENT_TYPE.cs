public enum ACTIVITY_PARENT_TYPE
{
}
