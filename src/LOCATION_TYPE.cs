public enum LOCATION_TYPE
{
}
