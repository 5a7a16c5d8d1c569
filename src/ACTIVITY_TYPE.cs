public enum ACTIVITY_TYPE
{
}
