public enum TEAMTYPE
{
}
