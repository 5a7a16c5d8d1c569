public enum CAMP_DEFINE
{
}
