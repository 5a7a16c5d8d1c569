public enum HPGEN_TYPE
{
}
